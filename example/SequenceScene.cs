/*
 * Builds the memory game's scene in code. A SequenceController is created first, and every other
 * piece made here is stored on it or on the game-over popup prefab. Levels come from three
 * parallel per-level arrays, and each of the four animals carries a tappable SequenceButton keyed
 * by its index. The canvas holds the start prompt, score, coins bar, gift progress, back button
 * and fade. The fourth animal and its button are made but left inactive, and the button is kept as
 * newButton.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    // The memory game's scene, "Sequence": SequenceController with its camera, sky, the row of animals
    // (each with a SequenceButton collider; the fourth waits to join), the score, coins and gift progress,
    // the back button, the fade and the game-over popup.
    public static class SequenceScene
    {
        // Designer values, plain: one entry a level.
        static readonly int[] AnimalCounts = { 3, 3, 3, 3, 3, 3, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4 };
        /// <summary>
        /// JumpCounts and Coins are read at the same index as AnimalCounts, so all three must hold
        /// 20 entries, one per level.
        /// </summary>
        static readonly int[] JumpCounts = { 2, 2, 3, 3, 3, 4, 4, 4, 5, 5, 5, 6, 6, 6, 7, 7, 7, 8, 8, 8 };
        static readonly int[] Coins = { 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3, 4, 4, 4, 4, 5, 5, 5, 5, 5 };
        static readonly int[] GiftLevels = { 3, 7, 12, 18, 20 };
        /// <summary>
        /// One x per animal slot; the fourth shares x 4 with the third.
        /// </summary>
        static readonly float[] AnimalX = { -4f, 0f, 4f, 4f };
        static readonly string[] IdleFlourishes = { "Happy", "LookAround" };
        static readonly Vector2 ProgressSize = new Vector2(40f, 400f);

        public static void Build()
        {
            RoomScene.BuildSound();
            GameObject go = GameScenes.Make("SequenceController");
            SequenceController game = go.AddComponent<SequenceController>();

            GameObject cam = GameScenes.Make("Main Camera");
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0f, 3f, -10f);
            game.gameCamera = cam.AddComponent<Camera>();
            game.gameCamera.orthographicSize = 5f;
            game.transformSky = GameScenes.Make("Sky").transform;

            // The level count comes from AnimalCounts.Length. For example, level index 6 gets 4
            // animals, 4 jumps and 2 coins.
            game.levels = new SequenceLevel[AnimalCounts.Length];
            for (int i = 0; i < AnimalCounts.Length; i++)
            {
                game.levels[i] = new SequenceLevel { animalCount = AnimalCounts[i], jumpCount = JumpCounts[i], coins = Coins[i] };
            }
            game.giftLevels = GiftLevels;
            game.animalAnimations = IdleFlourishes;
            // Four slots, matching AnimalX and the largest animal count of 4.
            game.animals = new Transform[4];
            game.animalsSpine = new SkeletonAnimation[4];
            for (int i = 0; i < 4; i++)
            {
                GameObject animal = GameScenes.Make("Animal" + i);
                animal.transform.position = new Vector3(AnimalX[i], 0f, 0f);
                game.animals[i] = animal.transform;
                SkeletonAnimation spine = animal.AddComponent<SkeletonAnimation>();
                spine.loop = true;
                spine.AnimationName = "Idle";
                animal.AddComponent<MeshRenderer>();
                game.animalsSpine[i] = spine;

                GameObject button = GameScenes.Make("Button", animal.transform);
                button.transform.localPosition = new Vector3(0f, 1f, 0f);
                // The 2 by 2 tap box sits one unit above the animal's origin.
                button.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
                // index ties the tap to the animal's slot in animals and animalsSpine.
                button.AddComponent<SequenceButton>().index = i;
                if (i == 3)
                {
                    animal.SetActive(false);
                    // The button is also deactivated on its own, so activating the animal alone
                    // does not bring its button back.
                    button.SetActive(false);
                    game.newButton = button;
                }
            }

            GameObject canvas = RoomScene.BuildCanvas();
            game.canvas = canvas;
            game.tapToStart = RoomScene.Panel("TapToStart", canvas.transform);
            game.tapToStart.AddComponent<Text>().text = "Tap to start";
            game.textScore = RoomScene.Panel("Score", canvas.transform).AddComponent<Text>();

            GameObject bar = RoomScene.Panel("CoinsBar", canvas.transform);
            game.coinsBar = bar.AddComponent<CoinsBar>();
            game.coinsBar.text = RoomScene.Panel("Coins", bar.transform).AddComponent<Text>();

            GameObject progress = RoomScene.Panel("Progress", canvas.transform);
            game.rectProgress = (RectTransform)progress.transform;
            game.rectProgress.sizeDelta = ProgressSize;
            game.imgProgress = progress.AddComponent<Image>();
            // With raycastTarget off, the progress bar does not catch pointer hits meant for other
            // UI.
            game.imgProgress.raycastTarget = false;
            game.rectAnimal = (RectTransform)RoomScene.Panel("ProgressAnimal", progress.transform).transform;

            game.backButton = RoomScene.MakeButton("Back", canvas.transform, new Vector2(-350f, 250f), game.Back).gameObject;

            // The fade is made after the other panels, so as the later sibling it draws over them.
            // Its raycastTarget is turned off so taps still reach the back button underneath.
            GameObject fade = RoomScene.Panel("Fade", canvas.transform);
            game.imgFade = fade.AddComponent<Image>();
            game.imgFade.raycastTarget = false;

            game.prefabGameOverPopup = Popup();
        }

        // The game-over popup: coins, score, best score, the gift shown when one was won, and its buttons.
        static GameObject Popup()
        {
            GameObject popup = Host.Prefab(new GameObject("GameOverPopup", typeof(RectTransform)));
            SequenceGameOver gameOver = popup.AddComponent<SequenceGameOver>();
            gameOver.textCoins = RoomScene.Panel("Coins", popup.transform).AddComponent<Text>();
            gameOver.textScore = RoomScene.Panel("Score", popup.transform).AddComponent<Text>();
            gameOver.textBestScore = RoomScene.Panel("Best", popup.transform).AddComponent<Text>();
            gameOver.purpleLight = RoomScene.Panel("PurpleLight", popup.transform).transform;
            gameOver.purpleLightSpeed = 30f;
            gameOver.giftGO = RoomScene.Panel("Gift", popup.transform);
            PopupButton("Back", popup.transform, new Vector2(-100f, -150f)).onClick.AddPersistentListener(gameOver.Back);
            PopupButton("Retry", popup.transform, new Vector2(100f, -150f)).onClick.AddPersistentListener(gameOver.Retry);
            return popup;
        }

        static Button PopupButton(string name, Transform parent, Vector2 position)
        {
            GameObject go = RoomScene.Panel(name, parent);
            ((RectTransform)go.transform).anchoredPosition = position;
            // The Image gives the button a graphic that pointer raycasts can hit; without one the
            // Button would receive no clicks.
            go.AddComponent<Image>();
            return go.AddComponent<Button>();
        }
    }
}
