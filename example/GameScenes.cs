using System.Reflection;
using UnityEngine;

namespace Example
{
    // The build settings: each scene that the code loads, by build index and name, with the builder that
    // creates its objects. Shared helpers for the builders are here too.
    public static class GameScenes
    {
        public static void Setup()
        {
            Host.AddResetAssembly(typeof(ApplicationScene).Assembly);
            Host.RegisterScene((int)Scenes.CalneNorIntro, "CalneNorIntro", LaunchScene.Build);
            Host.RegisterScene((int)Scenes.Game, "Game", RoomScene.Build);
            Host.RegisterScene((int)Scenes.Jumper, "Jumper", JumperScene.Build);
            Host.RegisterScene((int)Scenes.Basketball, "Basketball", BasketballScene.Build);
            Host.RegisterScene((int)Scenes.Drawing, "Drawing", DrawingScene.Build);
            Host.RegisterScene((int)Scenes.PostCard, "PostCard", PostcardScene.Build);
            Host.RegisterScene(6, "Sequence", SequenceScene.Build);
            Host.RegisterScene(7, "PrototypeMenu", PrototypeMenuScene.Build);
            Host.RegisterScene(8, "DancingPrototype", DancingScene.Build);
            Host.RegisterScene(9, "FlyingPrototype", FlyingScene.Build);
            Host.RegisterScene(10, "Runner", RunnerScene.Build);
        }

        public static GameObject Make(string name, Transform parent = null)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            return go;
        }

        public static GameObject MakePrefab(string name)
        {
            return Host.Prefab(new GameObject(name));
        }

        public static AudioSource MakeSource(string name, Transform parent)
        {
            return Make(name, parent).AddComponent<AudioSource>();
        }

        // Sets a private [SerializeField] field, as the scene file does in Unity.
        public static void SetField(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(target, value);
        }

        public static AudioClip[] Clips(string name, int count)
        {
            AudioClip[] clips = new AudioClip[count];
            for (int i = 0; i < count; i++)
            {
                clips[i] = AudioClip.Blank(name + i);
            }
            return clips;
        }
    }
}
