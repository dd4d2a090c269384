/*
 * Setup registers eleven scenes with Host, each by build index, name and builder, after adding the
 * assembly that holds ApplicationScene. The first six indices come from the Scenes enum and the
 * last five are the literal numbers 6 to 10. The remaining methods are shared helpers the scene
 * builders call: plain and prefab objects, audio sources, the hearts row and end panel, reflective
 * field setting and numbered clip arrays.
 */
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
            // From here the build indices are literal numbers, not Scenes values.
            Host.RegisterScene(6, "Sequence", SequenceScene.Build);
            Host.RegisterScene(7, "PrototypeMenu", PrototypeMenuScene.Build);
            Host.RegisterScene(8, "DancingPrototype", DancingScene.Build);
            Host.RegisterScene(9, "FlyingPrototype", FlyingScene.Build);
            Host.RegisterScene(10, "Runner", RunnerScene.Build);
        }

        /// <summary>
        /// A new GameObject starts at the world origin. With worldPositionStays false it keeps a
        /// zero local offset, so a parented object lands on its parent's position.
        /// </summary>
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

        // The three hearts of a round and the end panel with its back and retry buttons.
        public static GameObject[] Hearts(Transform canvas)
        {
            // There are always exactly three hearts, each an Image that ignores raycasts.
            GameObject[] hearts = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                hearts[i] = RoomScene.Panel("Heart" + i, canvas);
                hearts[i].AddComponent<UnityEngine.UI.Image>().raycastTarget = false;
            }
            return hearts;
        }

        public static GameObject EndPanel(Transform canvas, UnityEngine.Events.UnityAction back, UnityEngine.Events.UnityAction retry)
        {
            GameObject panel = RoomScene.Panel("EndPanel", canvas);
            // Back sits at x = -100 and Retry at x = 100, both 150 units below the panel's centre.
            RoomScene.MakeButton("Back", panel.transform, new Vector2(-100f, -150f), back);
            RoomScene.MakeButton("Retry", panel.transform, new Vector2(100f, -150f), retry);
            return panel;
        }

        // Sets a private [SerializeField] field, as the scene file does in Unity.
        public static void SetField(object target, string field, object value)
        {
            // The field is looked up as public or non-public instance. If no field by that name is
            // declared on the runtime type or is visible to it, GetField returns null and SetValue
            // throws a NullReferenceException.
            target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(target, value);
        }

        public static AudioClip[] Clips(string name, int count)
        {
            // Clips are named with their index appended: for "step" and 3 they are step0, step1
            // and step2. A count of 0 gives an empty array.
            AudioClip[] clips = new AudioClip[count];
            for (int i = 0; i < count; i++)
            {
                clips[i] = AudioClip.Blank(name + i);
            }
            return clips;
        }
    }
}
