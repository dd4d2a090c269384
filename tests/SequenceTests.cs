/*
 * Plays the Sequence memory game through the host as a player would. It starts a round with a tap
 * at the screen centre and records which of the four animals jump while the sequence is shown. It
 * then taps the animals back in that order by projecting each one through the game camera to
 * screen space. The tests check the score, saved level and coins after a correct round, the
 * game-over popup and retry after a wrong answer, and the gift given after three rounds.
 */
using System.Collections.Generic;
using CalneNor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class SequenceTests : GameTest
    {
        static SequenceController Game
        {
            get { return SequenceController.instance; }
        }

        static void StartGame()
        {
            Host.LoadScene("Sequence");
            // One step after loading lets the scene run a frame before the starting tap.
            Host.Step();
            Host.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
        }

        // Watches the animals jump, as the player does, until the game waits for the taps.
        static List<int> WatchSequence()
        {
            List<int> shown = new List<int>();
            // Keeps the last seen height of each animal, so a jump is counted only when y crosses
            // from at or below 0 to above 0, and a single jump adds the animal once.
            float[] lastY = new float[4];
            for (int i = 0; i < 4; i++)
            {
                lastY[i] = Game.animals[i].position.y;
            }
            // The jump sampling sits inside the predicate, so it runs each time the host checks
            // the condition; the assert fails if the game does not reach WaitingForInput within 20
            // seconds.
            Assert.True(Host.RunUntil(() =>
            {
                for (int i = 0; i < 4; i++)
                {
                    float y = Game.animals[i].position.y;
                    if (lastY[i] <= 0f && y > 0f)
                    {
                        shown.Add(i);
                    }
                    lastY[i] = y;
                }
                return Game.state == SequenceState.WaitingForInput;
            }, 20f));
            return shown;
        }

        static void TapAnimal(int index)
        {
            // Aims one world unit above the animal's position and converts it through the game
            // camera into the screen point to tap.
            Vector3 p = Game.gameCamera.WorldToScreenPoint(Game.animals[index].position + Vector3.up);
            Host.Tap(new Vector2(p.x, p.y));
        }

        static void Repeat(List<int> shown)
        {
            foreach (int i in shown)
            {
                TapAnimal(i);
            }
            // One step after the last tap lets the game handle the answer before the caller checks
            // the results.
            Host.Step();
        }

        [Fact]
        public void RepeatingTheShownSequenceScoresAndLevelsUp()
        {
            StartGame();
            List<int> shown = WatchSequence();
            // The first round shows two animals.
            Assert.Equal(2, shown.Count);
            Repeat(shown);

            // One correct round gives score 1, level 1 and one coin, and the game moves straight
            // on to play the next sequence.
            Assert.Equal("1", Game.textScore.text);
            Assert.Equal(1, SavedData.GetInt("SequenceLevel"));
            Assert.Equal(1, SavedData.GetInt("Coins"));
            Assert.Equal("1", Game.coinsBar.text.text);
            Assert.Equal(SequenceState.PlayingSequence, Game.state);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AWrongTapShowsTheGameOverPopupAndRetryPlaysAgain()
        {
            StartGame();
            Repeat(WatchSequence());
            List<int> shown = WatchSequence();
            // Both indices always differ from shown[0]; for example shown[0] = 1 gives taps on 2
            // and then 0, and shown[0] = 3 gives 1 and 2, so the first tap is already wrong.
            TapAnimal((shown[0] + 1) % 3);
            TapAnimal((shown[0] + 2) % 3);
            Host.Run(1f);

            SequenceGameOver popup = Object.FindObjectOfType<SequenceGameOver>();
            Assert.NotNull(popup);
            Assert.Equal("1", popup.textCoins.text);
            Assert.Equal("1", popup.textScore.text);
            // The popup's best line reads 0 while the saved highscore is already 1, so the text
            // shows the best score from before this run.
            Assert.Equal("Best: 0", popup.textBestScore.text);
            Assert.Equal(1, SavedData.GetInt("SequenceHighscore"));
            Assert.False(popup.giftGO.activeSelf);

            Host.Tap(UIRaycast.ScreenCenter(popup.transform.Find("Retry")));
            // Retry is confirmed by waiting for a fresh round: the controller exists, is playing,
            // its score is back to 0 and its retry flag is cleared.
            Assert.True(Host.RunUntil(() => Game != null && Game.state == SequenceState.PlayingSequence && Game.score == 0 && !Game.retry, 3f));
            Assert.Equal("Sequence", Host.ActiveSceneName);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheFirstGiftLevelGivesOneGiftAndMovesToTheNext()
        {
            // Starts from an empty saved gift list, so a single entry after three rounds shows
            // that exactly one gift was added.
            SavedData.SetJSON("GiftList", JsonUtility.ToJson(new GiftList()));
            StartGame();
            for (int round = 0; round < 3; round++)
            {
                Repeat(WatchSequence());
            }
            Host.Run(1f);

            Assert.True(Object.FindObjectOfType<SequenceGameOver>().giftGO.activeSelf);
            Assert.Single(JsonUtility.FromJson<GiftList>(SavedData.GetJSON("GiftList")).list);
            // The gift also sets the saved minigame level and the toy gift index to 1.
            Assert.Equal(1, SavedData.GetInt("MinigameLevel"));
            Assert.Equal(1, SavedData.GetInt("ToyGiftIndex"));
            Assert.Empty(Host.Exceptions);
        }
    }
}
