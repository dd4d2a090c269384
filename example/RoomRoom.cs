/*
 * Builds the room around World and the canvas. BuildRoom adds the input manager, hint manager, nav
 * and back buttons, banner and toast, then runs BuildMenu, BuildTrophies, BuildGift and
 * BuildPrivacyPolicy, and finally adds the IAP fade. Several World objects are expected to exist
 * already and are only placed and equipped here: the coin bar, toggles, more-games button, debug
 * exit and trophies holder. Graphic and Panel are the shared UI helpers, and buttons are wired
 * straight to World's methods.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    // Scene 1's room around the animals: touch input and the camera's nav buttons, the back button,
    // trophies, gifts and their hints, the banner and the "no ad" toast,
    // the settings, links and parents' corner, the no-ads purchase and the debug panel.
    public static partial class RoomScene
    {
        // Designer values, plain.
        static readonly float[] TrophyPositions = { 9f, 10.5f, 12f };
        const float NavSpeed = 10f;
        const float GiftGrowTime = 0.2f;
        const float HintWait = 5f;
        const float HintRepeat = 10f;

        static void BuildRoom(World world, Transform canvas)
        {
            // The EventSystem sits on the canvas object itself.
            canvas.gameObject.AddComponent<EventSystem>();
            InputManager input = GameScenes.Make("InputManager").AddComponent<InputManager>();
            input.canvas = canvas.gameObject;
            input.gameCamera = world.gameCamera;
            input.gameType = GameType.MainMap;
            GameScenes.Make("HintManager").AddComponent<HintManager>();

            Transform game = world.uiNoDecorate.transform;
            Transform back = MakeButton("Back", world.uiGame.transform, new Vector2(-470f, 250f), world.Back).transform;
            ((RectTransform)world._coinsBar.transform).anchoredPosition = new Vector2(0f, 250f);
            // The nav buttons share one component and differ only in the sign of speed: -10 on the
            // left, +10 on the right.
            Graphic("NavLeft", game, new Vector2(-480f, 0f)).AddComponent<NavBtn>().speed = -NavSpeed;
            Graphic("NavRight", game, new Vector2(480f, 0f)).AddComponent<NavBtn>().speed = NavSpeed;

            BannerLogic banner = GameScenes.Make("BannerLogic").AddComponent<BannerLogic>();
            // The banner is at the top, and the coin bar and back button are registered with it
            // after they are placed.
            banner.adPos = Common.AdsPosition.Top;
            banner.moveObjs.Add((RectTransform)world._coinsBar.transform);
            banner.moveObjs.Add((RectTransform)back);
            BuildGlobalMessage();

            BuildMenu(world, world.uiMenu.transform);
            BuildTrophies(world.trophies);
            BuildGift(world);
            BuildPrivacyPolicy(world, canvas);

            // The fade is created last under the canvas, transparent and ignoring raycasts until
            // its colour changes.
            world.IapFade = Panel("IapFade", canvas).AddComponent<Image>();
            world.IapFade.raycastTarget = false;
            world.IapFade.color = new Color(0f, 0f, 0f, 0f);
        }

        // The menu's settings, links, parents' corner and no-ads purchase.
        static void BuildMenu(World world, Transform menu)
        {
            // The toggles already exist on World and only get an Image and a position here.
            world.toggleMusic.gameObject.AddComponent<Image>();
            world.toggleSFX.gameObject.AddComponent<Image>();
            ((RectTransform)world.toggleMusic.transform).anchoredPosition = new Vector2(-450f, -230f);
            ((RectTransform)world.toggleSFX.transform).anchoredPosition = new Vector2(-330f, -230f);
            MakeButton("Youtube", menu, new Vector2(-210f, -230f), world.Youtube);
            MakeButton("PrivacyPolicy", menu, new Vector2(-90f, -230f), world.PrivacyPolicy);

            ContactUs contact = Graphic("ContactUs", menu, new Vector2(30f, -230f)).AddComponent<ContactUs>();
            // The button and ContactUs share a GameObject. Terms of Use is a child button 110
            // above it.
            contact.gameObject.AddComponent<Button>().onClick.AddListener(contact.OnClick);
            MakeButton("TermsOfUse", contact.transform, new Vector2(0f, 110f), contact.OnTermsofUseClick);
            ForParents parents = Graphic("ForParents", menu, new Vector2(150f, -230f)).AddComponent<ForParents>();
            parents.gameObject.AddComponent<Button>().onClick.AddListener(parents.OnClick);
            // The rate prompt of the SDK; it reports the finished rating to SetFiveStar.
            GameObject rate = Graphic("RateUs", menu, new Vector2(270f, -230f));
            // One GameObject holds both the rate script and SetFiveStar, and SetFiveStar keeps a
            // reference to it.
            rate.AddComponent<SetFiveStar>().fiveStar = rate.AddComponent<FiveStarRateScript>();

            ((RectTransform)world.moreGameButton.transform).anchoredPosition = new Vector2(390f, -230f);
            world.moreGameButton.AddComponent<Image>();
            MoreExciting more = world.moreGameButton.AddComponent<MoreExciting>();
            // The click goes to MoreExciting on the same object.
            world.moreGameButton.AddComponent<Button>().onClick.AddListener(more.OnClicked);

            world.noAdsButton = MakeButton("NoAds", menu, new Vector2(-450f, 230f), world.BuyNoAds).gameObject;
            GameObject price = Panel("Price", world.noAdsButton.transform);
            // The price text ignores raycasts, so taps reach the NoAds button under it.
            // NoAdsPriceSetter sits on the same object.
            world.noAdsPriceText = price.AddComponent<TMPro.TextMeshProUGUI>();
            world.noAdsPriceText.raycastTarget = false;
            price.AddComponent<NoAdsPriceSetter>();
            world.restorePurchase = MakeButton("RestorePurchase", menu, new Vector2(-330f, 230f), world.RestoreNoAds).gameObject;

            // The debug panel, under the exit button that debug builds show.
            Transform debug = world.emergencyDebugExit.transform;
            ((RectTransform)debug).anchoredPosition = new Vector2(470f, 250f);
            // The debug exit calls DebugExit. The password field and its check button are its
            // children.
            world.emergencyDebugExit.AddComponent<Image>();
            world.emergencyDebugExit.AddComponent<Button>().onClick.AddListener(world.DebugExit);
            world.debugPass = Graphic("DebugPass", debug, new Vector2(-110f, 0f)).AddComponent<InputField>();
            MakeButton("DebugCheck", world.debugPass.transform, new Vector2(0f, -110f), world.DebugCheckPass);
            // The debug panel starts hidden.
            world.debugObj = Panel("DebugPanel", debug);
            world.debugObj.SetActive(false);
        }

        static void BuildTrophies(Trophies trophies)
        {
            // There is one trophy for each entry of TrophyPositions, three in all. Each is placed
            // by world position under the trophies holder.
            trophies.trophies = new GameObject[TrophyPositions.Length];
            for (int i = 0; i < TrophyPositions.Length; i++)
            {
                trophies.trophies[i] = GameScenes.Make("Trophy" + i, trophies.transform);
                trophies.trophies[i].transform.position = new Vector3(TrophyPositions[i], 1.5f, 5f);
                trophies.trophies[i].AddComponent<SpriteRenderer>();
            }
        }

        // A gift box: its visuals (coins, two toy boxes, the machine, the clothes rack) and its tap hint.
        static void BuildGift(World world)
        {
            GameObject gift = GameScenes.MakePrefab("Gift");
            gift.AddComponent<BoxCollider2D>();
            // The gift scales with a smooth time of 0.2.
            gift.AddComponent<Giftbox>().scaleSmoothTime = GiftGrowTime;
            Transform boxes = GameScenes.Make("Boxes", gift.transform).transform;
            foreach (string box in new[] { "Coins", "Toy1", "Toy2", "Machine", "ClothesRack" })
            {
                GameObject visual = GameScenes.Make(box, boxes);
                visual.AddComponent<SpriteRenderer>();
                // All five visuals start hidden.
                visual.SetActive(false);
            }

            Hint hint = GameScenes.Make("TapHint", gift.transform).AddComponent<Hint>();
            hint.type = HintType.HintTapGift;
            // The tap hint is enabled, waits 5 before showing and repeats every 10.
            hint.state = HintState.Enable;
            hint.waitTime = HintWait;
            hint.repeatInterval = HintRepeat;
            hint.animator = hint.gameObject.AddComponent<Animator>();
            hint.animationClip = new AnimationClip { name = "hint_tap" };
            // The gift prefab is stored as World's prefabGiftCoins.
            world.prefabGiftCoins = gift;
        }

        static void BuildPrivacyPolicy(World world, Transform canvas)
        {
            GameObject privacy = Graphic("PrivacyPolicyPopup", canvas, Vector2.zero);
            world.privacyPolicy = privacy.AddComponent<PopupController>();
            world.privacyPolicy.popupType = Popups.PrivacyPolicy;
            HandlePrivacyPolicy link = Graphic("Link", privacy.transform, Vector2.zero).AddComponent<HandlePrivacyPolicy>();
            link.gameObject.AddComponent<Button>().onClick.AddListener(link.ShowPrivacyPolicy);
            MakeButton("Close", privacy.transform, new Vector2(0f, -120f), world.privacyPolicy.Close);
            // The popup is hidden only after its link and Close button are wired.
            privacy.SetActive(false);
        }

        static GameObject Graphic(string name, Transform parent, Vector2 position)
        {
            GameObject go = Panel(name, parent);
            ((RectTransform)go.transform).anchoredPosition = position;
            // Graphic gives Panel a position and an Image, so the result can take raycasts.
            go.AddComponent<Image>();
            return go;
        }

        // The "no ad" toast: its own canvas, kept across scene loads, under a top banner.
        static void BuildGlobalMessage()
        {
            GameObject root = new GameObject("GlobalMessage", typeof(RectTransform));
            root.AddComponent<Canvas>();
            // The raycaster lets the message panel's button receive clicks on this separate
            // canvas.
            root.AddComponent<CanvasScaler>();
            root.AddComponent<GraphicRaycaster>();
            GlobalMessage message = root.AddComponent<GlobalMessage>();
            GameObject panel = Panel("Message", root.transform);
            ((RectTransform)panel.transform).anchoredPosition = new Vector2(0f, 200f);
            panel.AddComponent<Image>();
            // Tapping the message calls HideOnClick. GlobalMessageAdapt sits on the same panel.
            panel.AddComponent<Button>().onClick.AddListener(message.HideOnClick);
            panel.AddComponent<GlobalMessageAdapt>();
        }
    }
}
