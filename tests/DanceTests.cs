/*
 * Plays the dancing prototype from its menu through the test host. WatchDance records the order in
 * which the opponent's arrows show their pressed sprite until every arrow is lit for the player's
 * turn. Dance taps the given arrows in order and waits until all of them are dark again. The facts
 * check level locking in the menu, a won level of two rounds with its coins and unlock, and three
 * wrong rounds that lose the match.
 */
using System.Collections.Generic;
using System.Linq;
using CalneNor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class DanceTests : GameTest
    {
        static void TapUI(string name)
        {
            Host.Tap(UIRaycast.ScreenCenter(GameObject.Find(name).transform));
        }

        static void TapWorld(Vector3 position)
        {
            Vector3 p = Camera.main.WorldToScreenPoint(position);
            Host.Tap(new Vector2(p.x, p.y));
        }

        static TouchableDanceArrow[] Arrows
        {
            get { return DanceGameManager.instance.arrows; }
        }

        static Sprite SpriteOf(TouchableDanceArrow arrow)
        {
            return arrow.GetComponent<SpriteRenderer>().sprite;
        }

        static bool Lit(TouchableDanceArrow arrow)
        {
            // An arrow is lit only when it shows neither its disabled nor its pressed sprite.
            return SpriteOf(arrow) != arrow.disabledSprite && SpriteOf(arrow) != arrow.pressedSprite;
        }

        // Watches the opponent press the pads, as the player does, until the arrows light up for the
        // player's turn.
        static List<TouchableDanceArrow> WatchDance()
        {
            List<TouchableDanceArrow> shown = new List<TouchableDanceArrow>();
            // Each arrow's last pressed state is kept, so a press is recorded once when it starts
            // even if it lasts several frames.
            Dictionary<TouchableDanceArrow, bool> pressed = Arrows.ToDictionary(a => a, a => false);
            Assert.True(Host.RunUntil(() =>
            {
                foreach (TouchableDanceArrow a in Arrows)
                {
                    bool now = SpriteOf(a) == a.pressedSprite;
                    if (now && !pressed[a])
                    {
                        shown.Add(a);
                    }
                    pressed[a] = now;
                }
                // The predicate samples the sprites and records presses each time it is evaluated,
                // then ends the wait once every arrow is lit.
                return Arrows.All(Lit);
            }, 30f));
            return shown;
        }

        // Taps the arrows and waits until the player's turn is over (the arrows go dark).
        static void Dance(IEnumerable<TouchableDanceArrow> arrows)
        {
            foreach (TouchableDanceArrow a in arrows)
            {
                TapWorld(a.transform.position);
            }
            // No lit arrow is left once the player's turn is over; 30 s allows for a full round.
            Assert.True(Host.RunUntil(() => !Arrows.Any(Lit), 30f));
        }

        static void StartLevel0()
        {
            Host.LoadScene("PrototypeMenu");
            Host.Step();
            TapUI("Level0");
            Host.Step();
        }

        [Fact]
        public void WithLevel0ReachedLevel1IsLockedAndLevel0LoadsTheMatch()
        {
            Host.LoadScene("PrototypeMenu");
            Host.Step();
            TapUI("Level1");
            Host.Step();
            // A tap on the locked Level1 button leaves the menu scene open.
            Assert.Equal("PrototypeMenu", Host.ActiveSceneName);
            Assert.False(GameObject.Find("Level1").GetComponent<Button>().interactable);
            Assert.True(GameObject.Find("Level0").GetComponent<Button>().interactable);

            TapUI("Level0");
            Host.Step();
            Assert.Equal("DancingPrototype", Host.ActiveSceneName);
            Assert.Equal(0, PersistantDataLoad.instance.data.level);
            // Level 0 starts with a sequence length of 2.
            Assert.Equal("length: 2", DanceGameManager.instance.lengthText.text);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void RepeatingEachRoundWinsTheLevelAndUnlocksTheNext()
        {
            StartLevel0();
            List<TouchableDanceArrow> shown = WatchDance();
            Assert.Equal(2, shown.Count);
            Dance(shown);
            shown = WatchDance();
            // The second round is one arrow longer than the first; two rounds complete level 0.
            Assert.Equal(3, shown.Count);
            Dance(shown);
            Host.Run(0.5f);

            Assert.Equal("YOU WIN!", DanceGameManager.instance.gameEndText.text);
            Assert.Equal(10, SavedData.GetInt("Coins"));
            Assert.Equal(1, SavedData.GetInt("CurrentDancingLevel"));
            // Winning keeps all three hearts, pays 10 coins and saves level 1 as reached.
            Assert.Equal(3, DanceGameManager.instance.hearts.Count(h => h.activeSelf));

            TapUI("Back");
            Host.Run(0.5f);
            Assert.Equal("PrototypeMenu", Host.ActiveSceneName);
            Assert.True(GameObject.Find("Level1").GetComponent<Button>().interactable);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void EachWrongArrowCostsAHeartAndTheLastOneLoses()
        {
            StartLevel0();
            // Three wrong rounds take the hearts from 3 down to 0, one per round.
            for (int hearts = 2; hearts >= 0; hearts--)
            {
                TouchableDanceArrow first = WatchDance()[0];
                // Tapping any arrow other than the first one shown makes the opening move wrong.
                Dance(new[] { Arrows.First(a => a != first) });
                Assert.Equal(hearts, DanceGameManager.instance.hearts.Count(h => h.activeSelf));
                // A failed round does not lengthen the sequence.
                Assert.Equal("length: 2", DanceGameManager.instance.lengthText.text);
            }
            Host.Run(0.5f);

            Assert.Equal("YOU LOOSE", DanceGameManager.instance.gameEndText.text);
            Assert.Equal(0, SavedData.GetInt("Coins"));
            Assert.Equal(0, SavedData.GetInt("CurrentDancingLevel"));
            TapUI("Retry");
            Host.Run(0.5f);
            Assert.Equal("DancingPrototype", Host.ActiveSceneName);
            // Retry reloads the match with all hearts restored.
            Assert.Equal(3, DanceGameManager.instance.hearts.Count(h => h.activeSelf));
            Assert.Empty(Host.Exceptions);
        }
    }
}
