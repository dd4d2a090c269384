/*
 * Drives the Runner scene through the host: it lets the game run, checks the runner stands on
 * ground, then holds a touch to lift it off and releases it to check that the displayed score
 * keeps rising.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RunnerTests : GameTest
    {
        static bool OnTheGround(PlayerController runner)
        {
            // Casts a circle of radius 0.9 just below the runner's position against layer mask 1,
            // so only colliders on the first layer count as ground.
            return Physics2D.OverlapCircle(runner.transform.position + Vector3.down * 0.01f, 0.9f, 1) != null;
        }

        static int Score()
        {
            // Reads the score from the on-screen text, so a non-integer text fails the test with a
            // parse exception.
            return int.Parse(MountainGenerator.instance.textScore.text);
        }

        [Fact]
        public void HoldingTheMouseOnTheGroundJumpsAndTheScoreGrowsAsItRuns()
        {
            Host.LoadScene("Runner");
            Host.Run(2f);
            PlayerController runner = Object.FindObjectOfType<PlayerController>();
            Assert.True(OnTheGround(runner));
            int score = Score();
            Assert.True(score > 0);

            Host.Touch(new Vector2(100f, 100f), TouchPhase.Began);
            Host.Run(0.25f);
            // A quarter second after the touch begins, the runner must already be airborne, while
            // the touch is still held.
            Assert.False(OnTheGround(runner));

            Host.Touch(new Vector2(100f, 100f), TouchPhase.Ended);
            Host.Run(1f);
            Assert.True(Score() > score);
            Assert.Empty(Host.Exceptions);
        }
    }
}
