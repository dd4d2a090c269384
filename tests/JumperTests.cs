/*
 * Drives the jumper minigame end to end through the game host. EnterJumper saves a level and a
 * fixed random seed, goes from the room into scene 2 and returns the live controller. Row, Cell
 * and PathIsRight read the controller's wrapping platform grid to decide which side to tap. Hop,
 * Fall and Win turn those choices into taps, and Hop waits for each landing so the next read sees
 * the new position. Every test then checks score, coins, saved gift data, highscore, popups or
 * scene changes, and ends by requiring that the host recorded no exceptions.
 */
using CalneNor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class JumperTests : GameTest
    {
        /// <summary>
        /// The same value is saved as "MinigameLevel" and used to index levelDistances, so the win
        /// test expects that level's distance as score and highscore, and expects the saved level
        /// to become 5.
        /// </summary>
        const int Level = 4;

        // From the room, as the games list launches it, a few levels in: the gift is 30 rows up.
        static JumperControllerV2 EnterJumper()
        {
            // Written before the scene loads, so the jumper reads this level when it builds its
            // path.
            SavedData.SetInt("MinigameLevel", Level);
            // A fixed seed makes the generated path, gaps and coins the same on every run, which
            // the hop helpers and expected counts rely on.
            Random.InitState(7);
            // Step lets the room scene finish starting before the play button is tapped.
            Host.LoadScene(1);
            Host.Step();
            Host.Tap(UIRaycast.ScreenCenter(World.instance.transformPlayButton));
            Host.Run(1f);
            World.instance.PlayJumperV2();
            // RunUntil returns false on timeout, so the test fails if scene 2 is not active within
            // 5 seconds.
            Assert.True(Host.RunUntil(() => Host.ActiveSceneIndex == 2, 5f));
            Host.Run(0.5f);
            // The extra half second lets the jumper settle before the instance is handed to a
            // test.
            return JumperControllerV2.instance;
        }

        static int Row(JumperControllerV2 jc, int y)
        {
            // The double modulo maps any row, including negative ones, into 0..gridHeight-1. With
            // gridHeight 10: y 23 gives 3, and y -3 gives ((-3 % 10) + 10) % 10 = 7.
            return ((y % jc.gridHeight) + jc.gridHeight) % jc.gridHeight;
        }

        static Transform Cell(JumperControllerV2 jc, int y, int x)
        {
            // A column outside 0..gridWidth-1 returns null, the same as an empty cell, so callers
            // treat the grid edge as a gap.
            return x < 0 || x >= jc.gridWidth ? null : jc.gridPlatforms[Row(jc, y)][x];
        }

        // Which way the path goes from the animal's column to the next row.
        static bool PathIsRight(JumperControllerV2 jc)
        {
            // Only the right diagonal is checked: if it is missing or off the path, this returns
            // false and callers hop left.
            Transform right = Cell(jc, jc.animalY + 1, jc.animalX + 1);
            return right != null && right.GetComponent<JumperPlatformV2>().isCorrectPath;
        }

        // A tap on the side button, then the hop lands.
        static void Hop(JumperControllerV2 jc, bool right)
        {
            Host.Tap(UIRaycast.ScreenCenter(right ? jc.btnRight.transform : jc.btnLeft.transform));
            // The hop must finish within 2 seconds; waiting for jumping to clear keeps animalX and
            // animalY current for the next call.
            Assert.True(Host.RunUntil(() => !jc.jumping, 2f));
        }

        // Follows the path until the next row has an empty cell beside the animal, and hops into it.
        static void Fall(JumperControllerV2 jc)
        {
            // The loop keeps hopping along the path while both diagonals of the next row hold
            // platforms and the game is still running.
            while (jc.jumperState == JumperState.GAMEPLAY && Cell(jc, jc.animalY + 1, jc.animalX - 1) != null && Cell(jc, jc.animalY + 1, jc.animalX + 1) != null)
            {
                Hop(jc, PathIsRight(jc));
            }
            // If the right diagonal is empty the hop goes right, otherwise left, so the animal
            // always jumps into the gap found by the loop.
            Hop(jc, Cell(jc, jc.animalY + 1, jc.animalX + 1) == null);
            // A fall opens the watch-ad popup, not the lose popup; the half second after it lets
            // the popup settle before its buttons are tapped.
            Assert.True(Host.RunUntil(() => jc.watchAdPopUp.gameObject.activeSelf, 3f));
            Host.Run(0.5f);
        }

        // Follows the path up to the gift, and the win popup opens.
        static void Win(JumperControllerV2 jc)
        {
            // The 100-hop cap stops the loop if the state never leaves GAMEPLAY; with the gift 30
            // rows up it leaves a wide margin.
            for (int i = 0; i < 100 && jc.jumperState == JumperState.GAMEPLAY; i++)
            {
                Hop(jc, PathIsRight(jc));
            }
            // Reaching the gift must change the state and open the win popup within 3 seconds.
            Assert.True(Host.RunUntil(() => jc.winPopUp.gameObject.activeSelf, 3f));
            Host.Run(0.5f);
        }

        [Fact]
        public void TapsAlongThePathRaiseTheScoreAndPickUpACoin()
        {
            JumperControllerV2 jc = EnterJumper();
            // The start text is visible before the first hop and must be hidden after it.
            Assert.True(jc.textStartGame.activeSelf);
            // Coins are read before play so the test can check that exactly one coin was added.
            int coins = SavedData.GetInt("Coins");
            bool coinTaken = false;
            // Hop number n must show score n, and the loop ends on the first hop that lands on a
            // platform holding a coin.
            for (int score = 1; !coinTaken; score++)
            {
                bool right = PathIsRight(jc);
                JumperPlatformV2 next = Cell(jc, jc.animalY + 1, jc.animalX + (right ? 1 : -1)).GetComponent<JumperPlatformV2>();
                // The coin is checked before the hop, while the platform still holds it.
                coinTaken = next.coin != null;
                // This taps a world point two units beside the animal, converted through the game
                // camera, instead of the side buttons used by Hop.
                Vector3 side = jc.animal.position + (right ? Vector3.right : Vector3.left) * 2f;
                Host.Tap(jc.gameCamera.WorldToScreenPoint(side));
                Assert.True(Host.RunUntil(() => !jc.jumping, 2f));
                Assert.False(jc.textStartGame.activeSelf);
                // Assert.Same requires that the landing platform is the exact object picked from
                // the grid.
                Assert.Same(next, jc.currentPlatform);
                Assert.Equal(score.ToString(), jc.textScore.text);
            }
            Assert.Equal(coins + 1, SavedData.GetInt("Coins"));
            // The coin bar text must match the saved coin count.
            Assert.Equal((coins + 1).ToString(), jc.coinsBar.text.text);
            Assert.Equal(JumperState.GAMEPLAY, jc.jumperState);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ReachingTheGiftAddsItToTheRoomAndShowsTheWinPopup()
        {
            // The room has saved its gift list (a gift is only added to a stored list).
            SavedData.SetJSON("GiftList", JsonUtility.ToJson(new GiftList()));
            JumperControllerV2 jc = EnterJumper();
            Win(jc);

            // The gift list is read back from SavedData, so this checks what was stored, not only
            // what is in the scene.
            GiftList list = JsonUtility.FromJson<GiftList>(SavedData.GetJSON("GiftList"));
            GiftData gift = Assert.Single(list.list);
            // The single gift carries toy index 0 while "ToyGiftIndex" now reads 1.
            Assert.Equal(0, gift.giftIndex);
            Assert.Equal(1, SavedData.GetInt("ToyGiftIndex"));
            Assert.Equal(Level + 1, SavedData.GetInt("MinigameLevel"));
            Assert.Equal(JumperState.WIN, jc.jumperState);
            // Score, highscore text and the saved highscore must all equal the distance configured
            // for Level.
            Assert.Equal(jc.levelDistances[Level].ToString(), jc.winPopUp.score.text);
            Assert.Equal(jc.levelDistances[Level].ToString(), jc.winPopUp.highscore.text);
            Assert.Equal(jc.levelDistances[Level], SavedData.GetInt("JumperHighscoreV2"));
            // The rows made past the gift hold no platforms.
            for (int y = jc.animalY + 1; y < jc.animalY + jc.gridHeight - 3; y++)
            {
                Assert.All(jc.gridPlatforms[Row(jc, y)], cell => Assert.Null(cell));
            }
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void HomeOnTheWinPopupLoadsTheRoom()
        {
            JumperControllerV2 jc = EnterJumper();
            Win(jc);
            // The Home button is found by child name under the win popup and tapped at its screen
            // centre.
            Host.Tap(UIRaycast.ScreenCenter(jc.winPopUp.transform.Find("Home")));
            Assert.True(Host.RunUntil(() => Host.ActiveSceneIndex == 1, 3f));
            // After the room scene loads again, its World singleton must exist.
            Assert.NotNull(World.instance);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AFallWithNoVideoShowsTheToastAndRefusingShowsTheLosePopup()
        {
            JumperControllerV2 jc = EnterJumper();
            Fall(jc);
            // No rewarded video is ready, so Watch shows the global message and leaves the
            // watch-ad popup open.
            Host.Tap(UIRaycast.ScreenCenter(jc.watchAdPopUp.transform.Find("Watch")));
            Assert.True(GlobalMessage.IsActive());
            Assert.True(jc.watchAdPopUp.gameObject.activeSelf);

            // Refusing closes the watch-ad popup, opens the lose popup, sets GAMEOVER and copies
            // the shown score.
            Host.Tap(UIRaycast.ScreenCenter(jc.watchAdPopUp.transform.Find("No")));
            Assert.False(jc.watchAdPopUp.gameObject.activeSelf);
            Assert.True(jc.losePopUp.gameObject.activeSelf);
            Assert.Equal(JumperState.GAMEOVER, jc.jumperState);
            Assert.Equal(jc.textScore.text, jc.losePopUp.score.text);

            Host.Run(0.5f);
            // Retry reloads scene 2; a different controller instance shows the reload happened.
            Host.Tap(UIRaycast.ScreenCenter(jc.losePopUp.transform.Find("Retry")));
            Assert.True(Host.RunUntil(() => JumperControllerV2.instance != jc, 3f));
            Assert.Equal(2, Host.ActiveSceneIndex);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void WatchingAVideoAfterAFallPutsTheAnimalBackOnTheFallRow()
        {
            JumperControllerV2 jc = EnterJumper();
            Fall(jc);
            int row = jc.animalY;
            // Marks a rewarded video as ready so Watch succeeds this time.
            WJUtils.rewardVideoReady = true;
            Host.Tap(UIRaycast.ScreenCenter(jc.watchAdPopUp.transform.Find("Watch")));
            // The revive must bring the game back to GAMEPLAY, not mid-jump, within 3 seconds.
            Assert.True(Host.RunUntil(() => jc.jumperState == JumperState.GAMEPLAY && !jc.jumping, 3f));

            Assert.False(jc.watchAdPopUp.gameObject.activeSelf);
            // The animal returns to the row it fell from, standing on a path platform in its
            // current column.
            Assert.Equal(row, jc.animalY);
            Assert.Same(Cell(jc, row, jc.animalX).GetComponent<JumperPlatformV2>(), jc.currentPlatform);
            Assert.True(jc.currentPlatform.isCorrectPath);
            // The score is kept through the revive: one more hop adds exactly one to it.
            string score = jc.textScore.text;
            Hop(jc, PathIsRight(jc));
            Assert.Equal((int.Parse(score) + 1).ToString(), jc.textScore.text);
            Assert.Empty(Host.Exceptions);
        }
    }
}
