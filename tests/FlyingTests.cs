/*
 * Exercises the flying prototype through the test host. Play loads the scene and lets the unicorn
 * settle on the floor. SendAhead spawns an obstacle, coin or power-up prefab 1.5 units ahead of
 * the unicorn, starts its scrolling and, for obstacles, runs their setup, so each pickup or hit
 * happens within half a second. The facts check heart loss and recovery, coin counting, lifting by
 * holding a touch, the star power-up's protection, and the end of a round.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class FlyingTests : GameTest
    {
        static FlyingGameManager Game
        {
            get { return FlyingGameManager.instance; }
        }

        static int Hearts
        {
            // Hearts counts the active heart objects, so it falls as hearts are hidden.
            get { return System.Array.FindAll(Game.hearts, h => h.activeSelf).Length; }
        }

        // Starts the game and lets the unicorn come down onto the floor.
        static void Play()
        {
            Host.LoadScene("FlyingPrototype");
            Host.Run(1.5f);
        }

        // Sends one of the scene's prefabs across, just ahead of the unicorn, as the manager's spawns do.
        static GameObject SendAhead(GameObject prefab)
        {
            // The object appears 1.5 units to the right at the unicorn's height, in its path.
            Vector3 at = Game.flyer.transform.position + new Vector3(1.5f, 0f, 0f);
            GameObject go = Object.Instantiate(prefab, at, Quaternion.identity, Game.transform);
            go.GetComponent<ScrollAcrossScript>().Init(1f, 10f);
            ObstacleInitialization obstacle = go.GetComponent<ObstacleInitialization>();
            // Only obstacles carry ObstacleInitialization; coins and power-ups skip that setup.
            if (obstacle != null)
            {
                obstacle.Init();
            }
            return go;
        }

        [Fact]
        public void AnObstacleTakesAHeartACoinCountsAndALifePowerUpGivesItBack()
        {
            Play();
            SendAhead(Game.obstacles[0]);
            Host.Run(0.5f);
            Assert.Equal(2, Hearts);
            // After a hit the unicorn's skeleton is drawn at half alpha.
            Assert.Equal(0.5f, Game.flyer.GetComponent<JumpingUnicorn>().skeletonAnimation.Skeleton.A);

            SendAhead(Game.coinPrefab);
            Host.Run(0.5f);
            Assert.Equal("1", Game.coinText.text);

            SendAhead(Game.powerUps[0].prefab);
            Host.Run(0.5f);
            // The first power-up restores the lost heart, bringing the count back to 3.
            Assert.Equal(3, Hearts);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void HoldingTheTouchLiftsTheUnicornAndLettingGoDropsIt()
        {
            Play();
            Vector2 screen = new Vector2(Screen.width / 2f, Screen.height / 2f);
            Host.Touch(screen, TouchPhase.Began);
            Host.Run(0.2f);
            // Height is sampled after 0.2 s of holding and again 0.5 s later; it must rise by more
            // than 0.5 units.
            float low = Game.flyer.transform.position.y;
            Host.Run(0.5f);
            float high = Game.flyer.transform.position.y;
            Assert.True(high > low + 0.5f);

            Host.Touch(screen, TouchPhase.Ended);
            Host.Run(1.5f);
            // 1.5 s after release the unicorn must be more than 0.5 units below its highest
            // sample.
            Assert.True(Game.flyer.transform.position.y < high - 0.5f);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AStarSmashesObstaclesForItsTimeWithoutCostingAHeart()
        {
            Play();
            SendAhead(Game.powerUps[2].prefab);
            Host.Run(0.5f);
            GameObject obstacle = SendAhead(Game.obstacles[0]);
            Host.Run(0.5f);
            // Unity's null check shows the obstacle was destroyed on contact while the star was
            // active.
            Assert.True(obstacle == null);
            Assert.Equal(3, Hearts);

            Host.Run(5f);
            Assert.Null(Game.flyer.onObstacleHit);
            // Five seconds later the star's effect is gone: no hit handler is set and the base
            // scrolling multiplier is 3.
            Assert.Equal(3f, Game.baseScrollingSpeedMultiplier, 3);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void LosingTheLastHeartEndsTheRoundAndBackLoadsTheMenu()
        {
            Play();
            while (Hearts > 0)
            {
                // Each new obstacle is sent only once Physics2D no longer ignores collisions
                // between layers 8 and 9, so it can actually land a hit.
                Assert.True(Host.RunUntil(() => !Physics2D.GetIgnoreLayerCollision(8, 9), 4f));
                int before = Hearts;
                SendAhead(Game.obstacles[0]);
                Assert.True(Host.RunUntil(() => Hearts < before, 1f));
            }
            Host.Run(0.5f);
            // At game over time is stopped and the UI panel is at full scale.
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(Vector3.one, Game.uiPanel.localScale);

            Host.Tap(UIRaycast.ScreenCenter(GameObject.Find("Back").transform));
            Host.Run(0.5f);
            Assert.Equal("PrototypeMenu", Host.ActiveSceneName);
            // Going back to the menu resets the time scale to 1.
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(Host.Exceptions);
        }
    }
}
