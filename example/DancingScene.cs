/*
 * Builds the dance match scene: sound and a camera, an input manager, then a DanceGameManager that
 * gets two unicorns, two effect prefabs, four arrow pads and its UI. Directions and PadPositions
 * are parallel arrays read at the same index. Unicorn is public, and FlyingScene builds its flyer
 * with it.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    // "DancingPrototype": the dance match. DanceGameManager with the player and the opponent unicorns,
    // the four arrow pads (touched through DancingInputManager), the hearts, the round length and the
    // end panel with its back and retry buttons.
    public static class DancingScene
    {
        // Designer values, plain: where the pads and the two dancers stand.
        static readonly ArrowDirection[] Directions = { ArrowDirection.Up, ArrowDirection.Down, ArrowDirection.Left, ArrowDirection.Right };
        /// <summary>
        /// Entry i is the pad for Directions[i]: up at (0, 1), down at (0, -3), left and right at x
        /// = -2 and 2 on y = -1, forming a cross around (0, -1).
        /// </summary>
        static readonly Vector3[] PadPositions = { new Vector3(0f, 1f, 0f), new Vector3(0f, -3f, 0f), new Vector3(-2f, -1f, 0f), new Vector3(2f, -1f, 0f) };
        static readonly Vector3 PlayerPosition = new Vector3(-5f, -2f, 0f);
        static readonly Vector3 OpponentPosition = new Vector3(5f, -2f, 0f);

        public static void Build()
        {
            RoomScene.BuildSound();
            GameObject cam = GameScenes.Make("Main Camera");
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0f, 0f, -10f);
            cam.AddComponent<Camera>().orthographicSize = 5f;
            // The input manager gets no references here.
            GameScenes.Make("DancingInputManager").AddComponent<DancingInputManager>();

            DanceGameManager game = GameScenes.Make("DanceGameManager").AddComponent<DanceGameManager>();
            game.player = Unicorn("Player", PlayerPosition);
            game.opponent = Unicorn("Opponent", OpponentPosition);
            game.starEffectsPrefab = RoomScene.Fx("StarEffects");
            game.smokeEffectsPrefab = RoomScene.Fx("SmokeEffects");
            // The array is sized from Directions, so the loop fills every slot.
            game.arrows = new TouchableDanceArrow[Directions.Length];
            for (int i = 0; i < Directions.Length; i++)
            {
                GameObject pad = GameScenes.Make("Arrow" + Directions[i]);
                pad.transform.position = PadPositions[i];
                pad.AddComponent<SpriteRenderer>().sprite = Sprite.Blank(64, 64);
                pad.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
                TouchableDanceArrow arrow = pad.AddComponent<TouchableDanceArrow>();
                // Each pad keeps its direction, plus separate disabled and pressed sprites beside
                // its normal one.
                arrow.dir = Directions[i];
                arrow.disabledSprite = Sprite.Blank(64, 64);
                arrow.pressedSprite = Sprite.Blank(64, 64);
                game.arrows[i] = arrow;
            }

            GameObject canvas = RoomScene.BuildCanvas();
            game.lengthText = RoomScene.Panel("Length", canvas.transform).AddComponent<TMPro.TextMeshProUGUI>();
            game.hearts = GameScenes.Hearts(canvas.transform);
            // The panel's back and retry buttons call GoBackPress and TryAgainPress. The end text
            // is made a child of the panel, so it shows and hides with it.
            GameObject panel = GameScenes.EndPanel(canvas.transform, game.GoBackPress, game.TryAgainPress);
            game.uiPanel = (RectTransform)panel.transform;
            game.gameEndText = RoomScene.Panel("EndText", panel.transform).AddComponent<TMPro.TextMeshProUGUI>();
        }

        // A dancing unicorn: JumpingUnicorn with its animation list and Spine body.
        public static JumpingUnicorn Unicorn(string name, Vector3 position)
        {
            GameObject go = GameScenes.Make(name);
            go.transform.position = position;
            JumpingUnicorn unicorn = go.AddComponent<JumpingUnicorn>();
            UnicornDancingAnimationList list = go.AddComponent<UnicornDancingAnimationList>();
            // The four animation lists are each built from one name: squat, dance, in_the_air and
            // idle.
            list.BodySquatRefs = RoomScene.Refs("squat");
            list.BodyDanceRefs = RoomScene.Refs("dance");
            list.BodyInTheAirRefs = RoomScene.Refs("in_the_air");
            list.BodyIdleRefs = RoomScene.Refs("idle");
            unicorn.animList = list;
            // The Spine body sits on its own child, apart from the JumpingUnicorn root.
            GameObject body = GameScenes.Make("Spine", go.transform);
            unicorn.skeletonAnimation = body.AddComponent<SkeletonAnimation>();
            body.AddComponent<MeshRenderer>();
            // Returns the JumpingUnicorn, and callers reach the root object through it.
            return unicorn;
        }
    }
}
