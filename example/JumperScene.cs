/*
 * Builds the Jumper scene by creating one JumperControllerV2 and filling its fields with the
 * designer constants, a camera, the sky, the animal's skeleton, the prefabs and a UI canvas. Build
 * is the only public entry. It sets the controller's own values first and then runs BuildPrefabs,
 * BuildUI and BuildToast in turn, each writing into the same controller. The UI helpers stack on
 * Panel, which makes a RectTransform child at an anchored position. Label, MakeButton, Popup and
 * Side then add a Text, an Image with a Button, a hidden PopupController, or a tagged Image on top
 * of it. Buttons are wired straight to the controller's Back, Restart, ShowAd and
 * UserHideWatchAddPopUp.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Spine.Unity;

namespace Example
{
    // Scene 2, Jumper: JumperControllerV2 with what it looks up: the camera, the animal and its skeleton,
    // the sky, the platform, coin, gift, checkpoint and effect prefabs, and its UI (coin bar, progress bar,
    // score, start text, fade, the side buttons tagged "Left"/"Right", the back button, the win, lose,
    // watch-ad and no-ads popups) with the event system and raycaster; and the toast that says no video
    // is ready. The sound and music controllers come from the room.
    public static class JumperScene
    {
        // Designer values, plain.
        const float CameraSize = 10f;
        const int GridHeight = 10;
        const float PlatformSpacing = 5f;
        /// <summary>
        /// Derived from the two values above: 10 rows × 5 units gives 50 world units, the full
        /// height of the platform grid.
        /// </summary>
        const float RepositionDistance = GridHeight * PlatformSpacing;
        const float JumpHeight = 3f;
        const float CollapseTime = 2f;
        const int CollapseParts = 4;
        const float ProgressHeight = 400f;
        /// <summary>
        /// There are 17 entries, rising by 5 from 10 to 90. The array instance itself is handed to
        /// the controller, not a copy.
        /// </summary>
        static readonly int[] LevelDistances = { 10, 15, 20, 25, 30, 35, 40, 45, 50, 55, 60, 65, 70, 75, 80, 85, 90 };

        public static void Build()
        {
            GameObject go = GameScenes.Make("JumperController");
            JumperControllerV2 jc = go.AddComponent<JumperControllerV2>();
            jc.gridHeight = GridHeight;
            jc.platformSpacing = PlatformSpacing;
            jc.repositionDistance = RepositionDistance;
            jc.jumpHeight = JumpHeight;
            jc.levelDistances = LevelDistances;
            // A blank gradient and a blank material, so the controller's sky fields are never
            // unset.
            jc.skyGradient = new Gradient();
            jc.matSky = new Material();
            jc.clipGift = AudioClip.Blank("gift");
            // Two jump clips, requested under the name "jump".
            jc.clipJump = GameScenes.Clips("jump", 2);

            GameObject cam = GameScenes.Make("Main Camera");
            cam.tag = "MainCamera";
            // jumperCamOffset is read from the controller before Build sets it, so the camera
            // starts at the component's own initial value. z = -6 keeps the camera in front of the
            // scene's z = 0 objects.
            cam.transform.position = new Vector3(0f, jc.jumperCamOffset, -6f);
            jc.gameCamera = cam.AddComponent<Camera>();
            // An orthographic size of 10 shows 20 world units vertically, which is four platform
            // spacings (20 / 5).
            jc.gameCamera.orthographicSize = CameraSize;

            jc.transformSky = GameScenes.Make("Sky").transform;
            // The sky renders with the very instance stored in jc.matSky, so changes made through
            // the controller show on the sky.
            jc.transformSky.gameObject.AddComponent<MeshRenderer>().material = jc.matSky;

            jc.animal = GameScenes.Make("Animal").transform;
            GameObject body = GameScenes.Make("Spine", jc.animal);
            jc.skelAnim = body.AddComponent<SkeletonAnimation>();
            // Spine's SkeletonAnimation draws through a MeshRenderer on the same object, so both
            // are added together.
            body.AddComponent<MeshRenderer>();

            // The prefabs and UI come after the controller and its scene objects exist, because
            // both helpers write into the controller.
            BuildPrefabs(jc);
            BuildUI(jc);
            BuildToast();
        }

        static void BuildPrefabs(JumperControllerV2 jc)
        {
            // Plain, collapsing, plain and fake: later kinds are unlocked as "JumperPlatforms" rises;
            // the last one never lies on the path.
            jc.prefabsPlatform = new GameObject[4];
            // Platform0 to Platform3 differ only by index here. The array length of 4 is required,
            // because index 3 is set up below.
            for (int i = 0; i < jc.prefabsPlatform.Length; i++)
            {
                GameObject p = GameScenes.MakePrefab("Platform" + i);
                JumperPlatformV2 platform = p.AddComponent<JumperPlatformV2>();
                platform.spriteRend = p.AddComponent<SpriteRenderer>();
                jc.prefabsPlatform[i] = p;
            }
            // Index 1 is the collapsing kind. Its parts are made as children of the prefab itself.
            JumperPlatformV2 collapsing = jc.prefabsPlatform[1].GetComponent<JumperPlatformV2>();
            collapsing.isCollapsing = true;
            collapsing.collapseTime = CollapseTime;
            collapsing.brokenParts = new Rigidbody2D[CollapseParts];
            for (int i = 0; i < CollapseParts; i++)
            {
                GameObject part = GameScenes.Make("Part" + i, collapsing.transform);
                // Parts sit 0.75 apart, centred on the platform. i = 0..3 gives x = -1.125,
                // -0.375, 0.375, 1.125. The 1.5 offset centres the parts only while CollapseParts
                // is 4.
                part.transform.localPosition = new Vector3((i - 1.5f) * 0.75f, 0f, 0f);
                part.AddComponent<SpriteRenderer>();
                collapsing.brokenParts[i] = part.AddComponent<Rigidbody2D>();
                // The parts are kinematic, so they hold their place until something switches them
                // to dynamic.
                collapsing.brokenParts[i].isKinematic = true;
            }
            // Index 3 is flagged fake. Index 2 keeps the default settings, as index 0 does.
            jc.prefabsPlatform[3].GetComponent<JumperPlatformV2>().isFake = true;

            jc.prefabCoin = GameScenes.MakePrefab("Coin");
            jc.prefabCoin.AddComponent<SpriteRenderer>();
            jc.prefabCoin.AddComponent<JumperCoinV2>();
            // The gift box and its effect are built through Moving, so they carry JumperEffectV2.
            // The coin is not built that way.
            jc.prefabGiftBox = Moving("GiftBox");
            jc.prefabGiftBox.AddComponent<SpriteRenderer>();
            jc.prefabFXGiftBox = Moving("FXGiftBox");
            jc.prefabFXGiftBox.AddComponent<ParticleSystem>();
            // The effect prefab carries DestroySelf alongside its particles.
            jc.prefabFXGiftBox.AddComponent<DestroySelf>();

            jc.prefabCheckpoint = GameScenes.MakePrefab("Checkpoint");
            // The checkpoint's label is a world-space TextMesh child, not a UI Text.
            GameScenes.Make("Label", jc.prefabCheckpoint.transform).AddComponent<TextMesh>();
        }

        // A prefab that moves down with the world when it is recentred.
        static GameObject Moving(string name)
        {
            GameObject go = GameScenes.MakePrefab(name);
            go.AddComponent<JumperEffectV2>();
            return go;
        }

        static void BuildUI(JumperControllerV2 jc)
        {
            // The canvas is made with a RectTransform from the start, like every Panel, so that
            // its children can be cast to RectTransform.
            GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
            canvas.AddComponent<Canvas>();
            jc.uiRaycaster = canvas.AddComponent<GraphicRaycaster>();
            jc.uiEventSystem = GameScenes.Make("EventSystem").AddComponent<EventSystem>();
            Transform t = canvas.transform;

            // The coin bar sits top left (-760, 460) and the score panel top centre (0, 460).
            GameObject bar = Panel("CoinsBar", t, new Vector2(-760f, 460f));
            jc.coinsBar = bar.AddComponent<CoinsBar>();
            jc.coinsBar.text = Label("Coins", bar.transform);
            jc.textScore = Label("Score", Panel("ScorePanel", t, new Vector2(0f, 460f)).transform);
            // Only the label's GameObject is stored, so the controller can toggle it but not set
            // its text through this field.
            jc.textStartGame = Label("TapToStart", t).gameObject;

            jc.uiProgress = Panel("Progress", t, new Vector2(880f, 0f));
            jc.rectProgress = (RectTransform)jc.uiProgress.transform;
            // The progress bar is a 40 × 400 strip at the right edge (x = 880).
            jc.rectProgress.sizeDelta = new Vector2(40f, ProgressHeight);
            jc.rectAnimal = (RectTransform)Panel("ProgressAnimal", jc.uiProgress.transform, Vector2.zero).transform;
            // The animal and gift markers are children of the bar at its centre. The gift marker
            // is 40 × 40, matching the bar's width.
            jc.rectGiftBox = (RectTransform)Panel("ProgressGift", jc.uiProgress.transform, Vector2.zero).transform;
            jc.rectGiftBox.sizeDelta = new Vector2(40f, 40f);

            // The side areas are tagged Images with no Button, so any response to them is outside
            // these listeners.
            jc.btnLeft = Side("Left", t, new Vector2(-760f, -380f));
            jc.btnRight = Side("Right", t, new Vector2(760f, -380f));
            jc.backButton = MakeButton("Back", t, new Vector2(-860f, 300f), jc.Back).gameObject;

            // Both end popups get the same Home (Back) and Retry (Restart) listeners.
            jc.winPopUp = EndPopup("WinPopup", Popups.Win, jc, t);
            jc.losePopUp = EndPopup("LosePopup", Popups.Lose, jc, t);
            jc.watchAdPopUp = Popup("WatchAdPopup", Popups.WatchAdToContinue, t);
            MakeButton("Watch", jc.watchAdPopUp.transform, new Vector2(150f, -100f), jc.ShowAd);
            // "No" closes the watch-ad popup through the controller, not through the popup's own
            // methods.
            MakeButton("No", jc.watchAdPopUp.transform, new Vector2(-150f, -100f), jc.UserHideWatchAddPopUp);
            // This popup is built with the same popup type as the watch-ad popup, and no buttons
            // are added to it.
            jc.noAdsPopUp = Popup("NoAdsPopup", Popups.WatchAdToContinue, t);

            // The fade is created last, so as the final sibling it draws over every earlier UI
            // element.
            GameObject fade = Panel("Fade", t, Vector2.zero);
            ((RectTransform)fade.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
            // Its size is taken from Screen once, at build time, and nothing here resizes it
            // later.
            jc.imgFade = fade.AddComponent<Image>();
            // The fade ignores raycasts, so it never blocks taps on the UI beneath it.
            jc.imgFade.raycastTarget = false;
        }

        // The win and lose popups: score, best and coins, and the home and retry buttons.
        static PopupController EndPopup(string name, Popups type, JumperControllerV2 jc, Transform parent)
        {
            // The popup arrives hidden from Popup. Its labels and buttons are added to the
            // inactive object.
            PopupController popup = Popup(name, type, parent);
            popup.score = Label("Score", popup.transform);
            popup.highscore = Label("Best", popup.transform);
            popup.coinsCollected = Label("CoinsCollected", popup.transform);
            MakeButton("Home", popup.transform, new Vector2(-150f, -150f), jc.Back);
            MakeButton("Retry", popup.transform, new Vector2(150f, -150f), jc.Restart);
            return popup;
        }

        static PopupController Popup(string name, Popups type, Transform parent)
        {
            // Every popup is an 800 × 600 panel centred on its parent.
            GameObject go = Panel(name, parent, Vector2.zero);
            ((RectTransform)go.transform).sizeDelta = new Vector2(800f, 600f);
            go.AddComponent<Image>();
            PopupController popup = go.AddComponent<PopupController>();
            popup.popupType = type;
            // Deactivated only after its components are set, so the popup starts hidden until
            // shown.
            go.SetActive(false);
            return popup;
        }

        static GameObject Side(string tag, Transform parent, Vector2 position)
        {
            GameObject go = Panel(tag, parent, position);
            ((RectTransform)go.transform).sizeDelta = new Vector2(300f, 300f);
            // The tag equals the name, so callers pass exactly "Left" or "Right". Unity requires a
            // tag to be defined before it can be assigned.
            go.tag = tag;
            go.AddComponent<Image>();
            return go;
        }

        // The toast: one kept across scenes, later copies remove themselves.
        static void BuildToast()
        {
            // The toast has its own root canvas, kept apart from the scene canvas.
            GameObject toast = new GameObject("GlobalMessage", typeof(RectTransform));
            toast.AddComponent<Canvas>();
            Label("Message", toast.transform);
            toast.AddComponent<GlobalMessage>();
        }

        static GameObject Panel(string name, Transform parent, Vector2 position)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            // With false, SetParent keeps local values rather than the world position, so the
            // anchored position below is relative to the parent.
            go.transform.SetParent(parent, false);
            ((RectTransform)go.transform).anchoredPosition = position;
            return go;
        }

        static Text Label(string name, Transform parent)
        {
            Text text = Panel(name, parent, Vector2.zero).AddComponent<Text>();
            // Labels take no raycasts, so text placed over a button does not swallow its clicks.
            text.raycastTarget = false;
            return text;
        }

        static Button MakeButton(string name, Transform parent, Vector2 position, UnityEngine.Events.UnityAction onClick)
        {
            GameObject go = Panel(name, parent, position);
            go.AddComponent<Image>();
            Button button = go.AddComponent<Button>();
            // The listener is added, not replacing earlier ones, so the click runs the given
            // controller method.
            button.onClick.AddListener(onClick);
            return button;
        }
    }
}
