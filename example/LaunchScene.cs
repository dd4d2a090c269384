using UnityEngine;

namespace Example
{
    // Scene 0, CalneNorIntro: the launch screen. ApplicationScene starts the SDK, plays the title sound,
    // drives the launch bar and loads the room.
    public static class LaunchScene
    {
        public static void Build()
        {
            GameObject app = GameScenes.Make("Application");
            app.AddComponent<AudioSource>();
            app.AddComponent<AudioListener>();
            app.AddComponent<WJSound2D>();
            app.AddComponent<ApplicationScene>().titleSound = AudioClip.Blank("title");

            GameScenes.Make("Canvas").AddComponent<LaunchSceneScript>();
        }
    }
}
