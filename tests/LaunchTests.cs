/*
 * Covers start-up. Scene 0 must play the title music, start the SDK with the channel's package
 * name, show a bar part-way after 2 seconds and hand over to the "Game" scene by 4 seconds,
 * setting first- and second-launch flags on the right loads. A second test builds an intro scene
 * in code around a Loader and checks that its bar appears after a delay and that the game scene
 * opens only once the bar reaches 1.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LaunchTests : GameTest
    {
        [Fact]
        public void LaunchStartsTheSdkDrivesTheBarAndOpensTheRoom()
        {
            Host.LoadScene(0);
            AudioSource title = Find<AudioSource>("Application");
            Assert.Equal("title", title.clip.name);
            Assert.True(title.isPlaying);
            // The package started must be the one CommonTemplate gives for the current channel
            // name.
            Assert.Equal(CommonTemplate.Tem(WJUtils.GetChannelName()).PACKAGE_NAME, WJUtils.startedPackage);

            Host.Run(2f);
            // The range excludes both 0 and 1, so the bar must be moving but not yet full.
            Assert.InRange(Find<LaunchSceneScript>("Canvas").progress, 0.01f, 0.99f);
            Assert.Equal(0, Host.ActiveSceneIndex);

            Host.Run(2f);
            Assert.Equal("Game", Host.ActiveSceneName);
            Assert.Equal(1, PlayerPrefs.GetInt("FirstLaunched"));
            // Only the first launch is flagged here; "SecondLaunched" is set when scene 0 loads
            // again below.
            Assert.False(PlayerPrefs.HasKey("SecondLaunched"));

            Host.LoadScene(0);
            Assert.Equal(1, PlayerPrefs.GetInt("SecondLaunched"));
        }

        [Fact]
        public void LoaderShowsItsBarAfterTheIntroAndOpensTheRoomOnceTheBarIsFull()
        {
            // Registers scene 100 named "Intro", whose builder creates the bar holder, bar and
            // Loader, wires the fields and starts the animator on "owl_full_4".
            Host.RegisterScene(100, "Intro", () =>
            {
                GameObject holder = new GameObject("BarHolder");
                ProgressBar bar = new GameObject("Bar").AddComponent<ProgressBar>();
                bar.transform.SetParent(holder.transform);
                Loader loader = new GameObject("Loader").AddComponent<Loader>();
                loader.progressBarHolder = holder;
                loader.progressBar = bar;
                loader.animator = loader.gameObject.AddComponent<Animator>();
                loader.animator.Play("owl_full_4");
            });
            Host.LoadScene("Intro");
            Loader intro = Find<Loader>("Loader");
            GameObject barHolder = intro.progressBarHolder;
            // The bar holder starts hidden, is still hidden at 0.5 seconds, and must appear by 1.5
            // seconds.
            Assert.False(barHolder.activeSelf);

            Host.Run(0.5f);
            Assert.False(barHolder.activeSelf);
            Assert.True(Host.RunUntil(() => barHolder.activeSelf, 1f));

            float lastValue = 0f;
            // Steps one frame at a time while the intro is active, keeping the bar value from
            // before each step, so lastValue ends as the value on the intro's last frame.
            while (Host.ActiveSceneIndex == 100)
            {
                lastValue = intro.progressBar.Value;
                Host.Step();
                // Fails the test once 10 seconds of game time pass, so a Loader that never
                // finishes cannot hang the loop.
                Assert.True(Time.time < 10f);
            }
            // The bar must be full before the switch, and the next scene must be the Game scene.
            Assert.Equal(1f, lastValue);
            Assert.Equal((int)Scenes.Game, Host.ActiveSceneIndex);
        }
    }
}
