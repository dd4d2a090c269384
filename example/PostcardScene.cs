/*
 * Builds the hat decoration scene from DrawingScene's helpers: the toast, a camera at z = -10, a
 * canvas with its event system, and the PostcardController. The controller and its watch-ad popup
 * point at each other. The popup pays into the controller, and the controller keeps the popup. The
 * coin bar's AddCoins button opens that popup. A MenuSceneManager serves the back button, and the
 * InputManager is set to hat decoration mode with the camera and canvas.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    // Scene 5, PostCard: the hat decoration game. PostcardController with its coin bar, the hats list
    // (a ScrollRect), the watch-ad popup that pays into that bar, InputManager in its hat decoration mode,
    // and the back button: a MenuSceneManager that loads "Game".
    public static class PostcardScene
    {
        public static void Build()
        {
            // The toast is built before anything else in the scene.
            DrawingScene.BuildToast();
            GameObject cam = GameScenes.Make("Main Camera");
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0f, 0f, -10f);
            Camera camera = cam.AddComponent<Camera>();

            Transform canvas = DrawingScene.MakeCanvas("Canvas");
            // The EventSystem sits on the canvas object itself.
            canvas.gameObject.AddComponent<EventSystem>();
            PostcardController postcard = GameScenes.Make("PostcardController").AddComponent<PostcardController>();
            postcard.scrollRect = DrawingScene.Panel("Hats", canvas).AddComponent<ScrollRect>();

            GameObject bar = DrawingScene.Panel("CoinsBar", canvas);
            ((RectTransform)bar.transform).anchoredPosition = new Vector2(700f, 450f);
            postcard.coinsBar = bar.AddComponent<CoinsBar>();
            postcard.coinsBar.text = DrawingScene.Panel("Coins", bar.transform).AddComponent<Text>();

            GameObject popup = DrawingScene.Panel("WatchAdGetCoins", canvas);
            // The popup is made inactive before its controller is added, so it starts hidden.
            popup.SetActive(false);
            PopupController p = popup.AddComponent<PopupController>();
            p.popupType = Popups.WatchAdGetCoins;
            p.postcardGame = postcard;
            p.doubleTips = DrawingScene.Panel("DoubleTips", popup.transform);
            p.doubleIcon = DrawingScene.Panel("DoubleIcon", popup.transform);
            DrawingScene.MakeButton("Watch", popup.transform, Vector2.zero, p.ButtonPress);
            DrawingScene.MakeButton("Close", popup.transform, new Vector2(300f, 250f), p.Close);
            postcard.watchAdPopup = p;
            // The lambda captures the local popup and activates it directly, without going through
            // PopupController.
            postcard.coinsBar.addCoinsButton = DrawingScene.MakeButton("AddCoins", bar.transform, new Vector2(-150f, 0f), () => popup.SetActive(true)).gameObject;

            MenuSceneManager menu = GameScenes.Make("MenuSceneManager").AddComponent<MenuSceneManager>();
            // The back button's lambda captures menu and loads "Game" by name.
            DrawingScene.MakeButton("Back", canvas, new Vector2(-800f, 450f), () => menu.LoadScene("Game"));

            InputManager input = GameScenes.Make("InputManager").AddComponent<InputManager>();
            input.canvas = canvas.gameObject;
            input.gameType = GameType.HatDecoration;
            // The input manager reads the same camera and canvas built above.
            input.gameCamera = camera;
        }
    }
}
