/*
 * Plays the basketball minigame end to end through the test host. Play launches scene 4 from the
 * room; Loaded says when play is on and the cannon is equipped; Score and Miss wait for that, then
 * fire a simulated swipe at an angle that reaches the basket or falls short. AngleTo picks the
 * scoring angle by scanning the cannon's range against a drag-free parabola. The facts check the
 * intro layout, coin and progress rewards, the first trophy win, the ad and lose popups, leaving
 * for the room, and endless mode once every trophy is saved as owned.
 */
using CalneNor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class BasketballTests : GameTest
    {
        // The room's games list launches the game (World.PlayBasketball) and scene 4 loads.
        static BasketballGameController Play()
        {
            Host.LoadScene(1);
            Host.Step();
            World.instance.StartGame();
            Host.Run(1f);
            World.instance.PlayBasketball();
            // Waiting on both the scene index and the controller instance means the returned
            // controller is never null when the wait succeeds.
            Assert.True(Host.RunUntil(() => Host.ActiveSceneIndex == 4 && BasketballGameController.instance != null, 5f));
            return BasketballGameController.instance;
        }

        static bool Loaded(BasketballGameController game)
        {
            // Score and Miss wait on this before every swipe, so no shot is fired while the cannon
            // is still being reloaded or the game is outside play.
            return game.state == BasketballGameState.Gameplay && game.cannon.state == ToyState.Equipped;
        }

        // The player drags from the cannon to a point along the wanted angle and lets go.
        static void Fire(BasketballGameController game, float angle)
        {
            Transform barrel = game.cannon.barrel;
            // The aim point lies 3 units from the barrel along the angle; for example, angle 0
            // gives barrel plus (3, 0, 0).
            Vector3 aim = barrel.position + Quaternion.Euler(0, 0, angle) * Vector3.right * 3f;
            // Both ends go through the main camera, so the swipe starts where the barrel shows on
            // screen; assigning to Vector2 drops the depth.
            Vector2 from = Camera.main.WorldToScreenPoint(barrel.position);
            Vector2 to = Camera.main.WorldToScreenPoint(aim);
            Swipe(from, to);
        }

        // The angle whose arc from the cannon's mouth passes closest to the point.
        static float AngleTo(BasketballGameController game, Vector3 target)
        {
            Vector3 pivot = game.cannon.barrel.position;
            // The snap position's local x serves as the distance from pivot to mouth, so the
            // modelled shot starts at the mouth rather than the pivot.
            float length = game.cannon.toySnapPosition.localPosition.x;
            float v = game.cannon.shotSpeed, g = -Physics.gravity.y;
            // If no angle gives a positive flight time, minAngle is returned.
            float best = game.cannon.minAngle, bestError = float.MaxValue;
            // The scan steps 0.05 degrees across the cannon's whole range and keeps the angle
            // whose arc misses the target's height by the least.
            for (float a = game.cannon.minAngle; a <= game.cannon.maxAngle; a += 0.05f)
            {
                float cos = Mathf.Cos(a * Mathf.Deg2Rad), sin = Mathf.Sin(a * Mathf.Deg2Rad);
                // Flight time is the horizontal gap from the mouth to the target divided by the
                // horizontal speed. At exactly 90 degrees the cosine is zero, the time becomes
                // infinite or NaN, and the comparison below rejects it.
                float t = (target.x - pivot.x - length * cos) / (v * cos);
                // Vertical miss at that time. For example, at 45 degrees with v = 10, g = 9.81,
                // length 0 and the target 10 units right at pivot height: t = 10 / 7.07 ≈ 1.414
                // and the height is 7.07 × 1.414 − 9.81 × 2 / 2 ≈ 0.19, so that angle passes 0.19
                // above the target.
                float error = Mathf.Abs(pivot.y + length * sin + v * sin * t - g * t * t / 2f - target.y);
                // A non-positive time would put the target behind the mouth, so such angles are
                // skipped however small their error.
                if (t > 0 && error < bestError)
                {
                    best = a;
                    bestError = error;
                }
            }
            return best;
        }

        static void Score(BasketballGameController game)
        {
            Assert.True(Host.RunUntil(() => Loaded(game), 10f));
            // Aims at the reward object's position, which the tests treat as the scoring target in
            // the basket.
            Fire(game, AngleTo(game, game.reward.transform.position));
        }

        static void Miss(BasketballGameController game)
        {
            Assert.True(Host.RunUntil(() => Loaded(game), 10f));
            int balls = game.gameplayBalls.Count;
            // The lowest angle is used as a shot that does not reach the basket; the wait below
            // requires exactly one ball to leave play within 6 s.
            Fire(game, game.cannon.minAngle);
            Assert.True(Host.RunUntil(() => game.gameplayBalls.Count == balls - 1, 6f));
        }

        static void TapButton(PopupController popup, string name)
        {
            // One second of play runs before each tap, so the popup is given time to appear before
            // its button is hit.
            Host.Run(1f);
            Host.Tap(UIRaycast.ScreenCenter(popup.transform.Find(name)));
        }

        static void WinFirstTrophy(BasketballGameController game)
        {
            // Each score must raise the level to the next value before the next shot; the win test
            // then expects a score of 3 on the popup.
            for (int i = 0; i < game.trophieSteps[0]; i++)
            {
                Score(game);
                Assert.True(Host.RunUntil(() => game.currentLevel == i + 1, 3f));
            }
        }

        [Fact]
        public void TheIntroSendsTheBallsToTheirSpotsAndTheBasketToItsLevelThenTheFirstBallMounts()
        {
            BasketballGameController game = Play();
            foreach (BasketballBall ball in game.balls)
            {
                // Before the intro plays, every ball starts left of the left wall.
                Assert.True(ball.transform.position.x < game.leftWall.position.x);
            }
            Assert.True(Host.RunUntil(() => Loaded(game), 10f));

            Assert.Equal(game.balls[0].gameObject, game.cannon.animalGameObject);
            Assert.Equal(game.cannon.toySnapPosition.position, game.balls[0].transform.position);
            for (int i = 1; i < game.balls.Count; i++)
            {
                // Ball i waits at the spot with the same index; spot 0 is not checked here because
                // ball 0 is in the cannon.
                Assert.Equal(game.waitingSpots[i].position, game.balls[i].transform.position);
            }
            Assert.Equal(BasketPosition.Top, game.levelData[0].basketPosition);
            // Level 0's Top position puts the basket frame at local y 1, while Middle puts it at
            // zero.
            Assert.Equal(new Vector3(0, 1f, 0), game.basketFrame.transform.localPosition);
            Assert.True(game.reward.gameObject.activeSelf);
            // An alpha of zero or below means the fade overlay is fully clear once the intro ends.
            Assert.True(game.imgFade.color.a <= 0f);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AShotInTheStillBasketScoresAndOneAimedAwayLosesTheBall()
        {
            BasketballGameController game = Play();
            // Coins are read first, so the reward is checked as a difference rather than an
            // absolute amount.
            int coins = SavedData.GetInt("Coins", 0);
            Assert.Equal(BasketMovement.None, game.levelData[0].basketMovement);
            float marker = game.progress.animalImage.rectTransform.localPosition.x;

            Score(game);
            Assert.True(Host.RunUntil(() => game.currentLevel == 1, 3f));
            Assert.NotNull(GameObject.Find("Coin(Clone)"));
            Assert.Equal(coins + game.levelData[0].coinValue, SavedData.GetInt("Coins", 0));
            Assert.Equal((coins + game.levelData[0].coinValue).ToString(), game.coinsBar.text.text);
            Assert.True(Host.RunUntil(() => Loaded(game), 5f));
            // One level moves the marker by the bar's width divided by the first trophy's step
            // count.
            Assert.Equal(marker + BasketballProgress.progressBarWidth / game.trophieSteps[0], game.progress.animalImage.rectTransform.localPosition.x, 3);
            Assert.Equal(BasketPosition.Middle, game.levelData[1].basketPosition);
            Assert.Equal(Vector3.zero, game.basketFrame.transform.localPosition);

            Miss(game);
            // A miss leaves 3 of the 4 balls a fresh round starts with, and the level stays where
            // the score put it.
            Assert.Equal(3, game.gameplayBalls.Count);
            Assert.Equal(1, game.currentLevel);
            Assert.True(Host.RunUntil(() => Loaded(game), 5f));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ScoringUpToTheFirstTrophyStepWinsItAndRestartGoesBackToLevelZero()
        {
            BasketballGameController game = Play();
            WinFirstTrophy(game);

            Assert.True(game.popupWin.gameObject.activeSelf);
            Assert.Equal("3", game.popupWin.score.text);
            Assert.Equal("3", game.popupWin.highscore.text);
            Assert.Equal(1, SavedData.GetInt("trophieLevel", 0));
            Assert.Equal(1, SavedData.GetInt("trophie1owned", 0));
            Assert.Equal(1, SavedData.GetInt("scrollToTrophy", 0));
            Assert.Equal(3, SavedData.GetInt("BasketballHighscore", 0));

            TapButton(game.popupWin, "Restart");
            Assert.False(game.popupWin.gameObject.activeSelf);
            Assert.Equal(0, game.currentLevel);
            // After the first trophy is won, the progress bar shows the next trophy's sprite.
            Assert.Same(game.progress.trophies[1], game.progress.trophyImage.sprite);
            Assert.True(Host.RunUntil(() => Loaded(game), 10f));
            Assert.Equal(4, game.gameplayBalls.Count);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void MissingWithEveryBallAndRefusingTheAdShowsTheLosePopup()
        {
            BasketballGameController game = Play();
            // One miss per ball empties the cannon's supply, which brings up the ad offer rather
            // than the lose popup straight away.
            for (int i = 0; i < game.balls.Count; i++)
            {
                Miss(game);
            }
            Assert.True(game.popupWatchAd.gameObject.activeSelf);

            TapButton(game.popupWatchAd, "No");
            Assert.False(game.popupWatchAd.gameObject.activeSelf);
            Assert.True(game.popupLose.gameObject.activeSelf);
            Assert.Equal(BasketballGameState.Lose, game.state);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void WithNoVideoTheToastShowsAndAWatchedVideoReturnsEveryBallAtTheSameLevel()
        {
            BasketballGameController game = Play();
            Score(game);
            Assert.True(Host.RunUntil(() => game.currentLevel == 1, 3f));
            for (int i = 0; i < game.balls.Count; i++)
            {
                Miss(game);
            }

            TapButton(game.popupWatchAd, "Watch");
            // With no reward video ready, Watch only raises the global message and the ad popup
            // stays open.
            Assert.True(GlobalMessage.IsActive());
            Assert.True(game.popupWatchAd.gameObject.activeSelf);

            // Marks a reward video as ready, so the second Watch tap goes through.
            WJUtils.rewardVideoReady = true;
            TapButton(game.popupWatchAd, "Watch");
            Assert.True(Host.RunUntil(() => Loaded(game), 10f));
            Assert.False(game.popupWatchAd.gameObject.activeSelf);
            Assert.Equal(4, game.gameplayBalls.Count);
            // The watched video restores all four balls but keeps level 1 that the earlier score
            // reached.
            Assert.Equal(1, game.currentLevel);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void HomeAfterTheWinLoadsTheRoom()
        {
            BasketballGameController game = Play();
            WinFirstTrophy(game);

            TapButton(game.popupWin, "Home");
            Assert.True(Host.RunUntil(() => Host.ActiveSceneIndex == 1, 3f));
            Assert.NotNull(World.instance);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheBackButtonLeavesForTheRoom()
        {
            BasketballGameController game = Play();
            Assert.True(Host.RunUntil(() => Loaded(game), 10f));

            Host.Tap(UIRaycast.ScreenCenter(GameObject.Find("Back").transform));
            Assert.True(Host.RunUntil(() => Host.ActiveSceneIndex == 1, 3f));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void WithEveryTrophyWonTheGameRunsEndlessOverTheWholeLevelTable()
        {
            // Seeded so that the first endless pick is the same each run (a moving basket).
            Random.InitState(1);
            // Trophy level 3 plus all three trophies saved as owned is the saved state under which
            // the game is expected to start in endless mode.
            SavedData.SetInt("trophieLevel", 3);
            for (int i = 1; i <= 3; i++)
            {
                SavedData.SetInt("trophie" + i + "owned", 1);
            }
            BasketballGameController game = Play();
            Assert.True(game.endlessMode);
            // In endless mode the progress bar is hidden and a score raises endlessLevelCount
            // without opening the win popup.
            Assert.False(game.progress.gameObject.activeSelf);

            Score(game);
            Assert.True(Host.RunUntil(() => game.endlessLevelCount == 1, 3f));
            Assert.False(game.popupWin.gameObject.activeSelf);

            // The next level is picked at random; its basket moves as that level says.
            Assert.True(Host.RunUntil(() => game.state == BasketballGameState.Gameplay, 3f));
            Vector3 before = game.reward.transform.position;
            Host.Run(0.5f);
            // Whether the reward moved in 0.5 s must match whether the current level has a basket
            // movement, so the check holds for moving and still levels alike.
            Assert.Equal(game.levelData[game.currentLevel].basketMovement != BasketMovement.None, game.reward.transform.position != before);

            // Endless levels are picked from the whole table, the last one too.
            bool last = false;
            // Calling IncreaseLevel 200 times without play samples enough endless picks to expect
            // the last table entry at least once.
            for (int i = 0; i < 200; i++)
            {
                game.IncreaseLevel();
                last |= game.currentLevel == game.levelData.Length - 1;
            }
            Assert.True(last);
            Assert.Empty(Host.Exceptions);
        }
    }
}
