/*
 * Builds the Basketball scene in code: a camera, a UI canvas, an input manager pointed at both,
 * and a BasketballGameController whose public fields are filled one at a time. Build creates the
 * controller first and then hands it to BuildBasket, BuildCannon, BuildBalls and BuildHeader, each
 * of which makes its objects and stores them on the controller. The four popups take controller
 * methods as their button callbacks. The designer constants at the top feed the positions, counts
 * and level tables, and Panel, Graphic and Button create sized RectTransform children for the UI.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    // Scene 4, Basketball: what BasketballGameController looks up (walls, header with the progress bar,
    // its trophies and steps and the coin bar, fade image, basket and frame with the reward, cannon,
    // balls and waiting spots, level table, trophy levels and steps, the four popups), the input
    // manager that hands touches to the cannon, the back button and the "no video" toast.
    public static class BasketballScene
    {
        // Designer values, plain.
        const float CameraSize = 5f;
        /// <summary>
        /// BuildBalls makes one ball and one waiting spot per pass, so this count sets both.
        /// </summary>
        const int BallCount = 4;
        const float BottomY = -6f;
        const float ShotSpeed = 13f;
        static readonly Vector3 CannonPosition = new Vector3(-4f, -3f, 0f);
        static readonly Vector3 MouthOffset = new Vector3(1.2f, 0f, 0f);
        static readonly Vector3 BasketPlace = new Vector3(6.5f, 0f, 0f);
        /// <summary>
        /// Waiting spots run leftward from here, one unit apart: spot 3 sits at x = -5.2 - 3 =
        /// -8.2.
        /// </summary>
        static readonly Vector3 FirstWaitingSpot = new Vector3(-5.2f, -4.2f, 0f);
        const float WaitingSpotSpacing = 1f;
        /// <summary>
        /// Both arrays have three entries, as does the trophy sprite array in BuildHeader; they
        /// reach the controller unchanged.
        /// </summary>
        static readonly int[] TrophieLevels = { 1, 2, 3 };
        static readonly int[] TrophieSteps = { 3, 6, 10 };

        /// <summary>
        /// Returns a new array on each call with ten levels in array order; the two gift levels
        /// carry a coin value of 0.
        /// </summary>
        static LevelData[] Levels()
        {
            return new[]
            {
                Level(BasketMovement.None, BasketPosition.Top, RewardType.Coin, 5),
                Level(BasketMovement.None, BasketPosition.Middle, RewardType.Coin, 5),
                Level(BasketMovement.None, BasketPosition.Bottom, RewardType.Coin, 10),
                Level(BasketMovement.VerticalSlow, BasketPosition.Top, RewardType.Coin, 10),
                Level(BasketMovement.HorizontalSlow, BasketPosition.Middle, RewardType.Gift, 0),
                Level(BasketMovement.None, BasketPosition.Bottom, RewardType.Coin, 15),
                Level(BasketMovement.VerticalFast, BasketPosition.Top, RewardType.Coin, 15),
                Level(BasketMovement.HorizontalFast, BasketPosition.Middle, RewardType.Coin, 20),
                Level(BasketMovement.VerticalSlow, BasketPosition.Bottom, RewardType.Gift, 0),
                Level(BasketMovement.HorizontalFast, BasketPosition.Top, RewardType.Coin, 25),
            };
        }

        /// <summary>
        /// Packs the four arguments into a LevelData through an object initializer.
        /// </summary>
        static LevelData Level(BasketMovement movement, BasketPosition position, RewardType reward, int coins)
        {
            return new LevelData { basketMovement = movement, basketPosition = position, rewardType = reward, coinValue = coins };
        }

        public static void Build()
        {
            GameObject cam = GameScenes.Make("Main Camera");
            // The MainCamera tag is what Camera.main looks for.
            cam.tag = "MainCamera";
            // The camera sits at z = -10, in front of the z = 0 plane where scene objects are
            // placed. orthographicSize is half the visible height in world units when the camera
            // is orthographic.
            cam.transform.position = new Vector3(0f, 0f, -10f);
            Camera camera = cam.AddComponent<Camera>();
            camera.orthographicSize = CameraSize;

            // The RectTransform is added at creation so the UI children keep rect layout.
            // GraphicRaycaster lets the buttons on this canvas receive clicks.
            GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<CanvasScaler>();
            canvas.AddComponent<GraphicRaycaster>();

            // The input manager gets the same canvas and camera as the game, and its game type is
            // set to Basketball.
            InputManager input = GameScenes.Make("InputManager").AddComponent<InputManager>();
            input.canvas = canvas;
            input.gameType = GameType.Basketball;
            input.gameCamera = camera;

            BasketballGameController game = GameScenes.Make("BasketballGameController").AddComponent<BasketballGameController>();
            // The controller stores the Canvas component, while the input manager above holds the
            // canvas GameObject.
            game.canvas = canvas.GetComponent<Canvas>();
            game.leftWall = GameScenes.Make("LeftWall").transform;
            // Only the left wall gets a position. The right wall stays at the world origin, where
            // a new GameObject starts.
            game.leftWall.position = new Vector3(0f, BottomY, 0f);
            game.rightWall = GameScenes.Make("RightWall").transform;
            game.levelData = Levels();
            game.trophieLevels = TrophieLevels;
            game.trophieSteps = TrophieSteps;
            game.coinHitFX = Fx("CoinHitFX");
            game.cannonShotFX = Fx("CannonShotFX");
            // The coin prefab gets only a SpriteRenderer here.
            game.prefabCoin = GameScenes.MakePrefab("Coin");
            game.prefabCoin.AddComponent<SpriteRenderer>();

            // These four steps need the controller to exist first, because each one writes its
            // objects into the controller's fields.
            BuildBasket(game);
            BuildCannon(game);
            BuildBalls(game);
            BuildHeader(game, canvas.transform);
            // Each popup wires two controller methods to its buttons; these must be parameterless
            // void methods to convert to UnityAction. Win and Lose share Restart and Home, and
            // both ad popups share the same cancel callback.
            game.popupWin = Popup("PopupWin", Popups.Win, canvas.transform, "Restart", game.Restart, "Home", game.LoadHome);
            game.popupLose = Popup("PopupLose", Popups.Lose, canvas.transform, "Restart", game.Restart, "Home", game.LoadHome);
            game.popupWatchAd = Popup("PopupWatchAd", Popups.WatchAdToContinue, canvas.transform, "Watch", game.ShowAd, "No", game.UserCancelWatchAdPopUp);
            // This popup also uses the WatchAdToContinue type, but its first button calls
            // PartialRestart instead of ShowAd.
            game.popupNoAdsContinue = Popup("PopupNoAdsContinue", Popups.WatchAdToContinue, canvas.transform, "Continue", game.PartialRestart, "No", game.UserCancelWatchAdPopUp);

            // The full 1920x1080 fade panel is created after the header and popups, so as a later
            // sibling it draws over them. With raycastTarget off, clicks still reach the buttons
            // beneath it.
            GameObject fade = Panel("Fade", canvas.transform, Vector2.zero, new Vector2(1920f, 1080f));
            game.imgFade = fade.AddComponent<Image>();
            game.imgFade.raycastTarget = false;

            // The message gets its own Canvas, apart from the game canvas, and no
            // GraphicRaycaster.
            GameObject message = new GameObject("GlobalMessage", typeof(RectTransform));
            message.AddComponent<Canvas>();
            message.AddComponent<GlobalMessage>();
            Panel("Text", message.transform, Vector2.zero, new Vector2(600f, 100f)).AddComponent<Text>().text = "No video available";
        }

        // The basket: the frame moves up and down to the level's position, the large basket inside it
        // slides sideways, and its first child is the reward that a ball scores in.
        static void BuildBasket(BasketballGameController game)
        {
            // Only the root is placed in world space; the frame, basket and reward keep their
            // local offsets beneath it.
            GameObject root = GameScenes.Make("Basket");
            root.transform.position = BasketPlace;
            game.basketFrame = GameScenes.Make("BasketFrame", root.transform);
            game.basketFrame.AddComponent<SpriteRenderer>();
            game.basketLarge = GameScenes.Make("BasketLarge", game.basketFrame.transform);
            GameObject reward = GameScenes.Make("Reward", game.basketLarge.transform);
            // A 1.2 by 0.6 trigger box lets balls pass through while still raising trigger events.
            // Like the balls' SphereCollider and Rigidbody, it uses 3D physics.
            BoxCollider hoop = reward.AddComponent<BoxCollider>();
            hoop.size = new Vector3(1.2f, 0.6f, 1f);
            hoop.isTrigger = true;
            game.reward = reward.AddComponent<BasketballReward>();
            // The reward draws with its own SpriteRenderer, and the coin and gift sprites are both
            // 64x64.
            game.reward.spriteRenderer = reward.AddComponent<SpriteRenderer>();
            game.reward.coinSprite = Sprite.Blank(64, 64);
            game.reward.giftSprite = Sprite.Blank(64, 64);
            // The Net is created after Reward, which keeps Reward as the basket's first child.
            GameScenes.Make("Net", game.basketLarge.transform).AddComponent<SpriteRenderer>();
        }

        static void BuildCannon(BasketballGameController game)
        {
            // The cannon uses a 2D box collider, unlike the 3D physics on the balls and hoop.
            GameObject go = GameScenes.Make("Cannon");
            go.transform.position = CannonPosition;
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
            BasketballCannon cannon = go.AddComponent<BasketballCannon>();
            cannon.controllType = ControllType.UserRotateCannon;
            cannon.shotSpeed = ShotSpeed;
            cannon.barrel = GameScenes.Make("Barrel", go.transform).transform;
            cannon.barrel.gameObject.AddComponent<SpriteRenderer>();
            // The snap point is a child of the barrel, so it follows the barrel's rotation and
            // stays 1.2 units along the barrel's local x axis.
            cannon.toySnapPosition = GameScenes.Make("Mouth", cannon.barrel).transform;
            cannon.toySnapPosition.localPosition = MouthOffset;
            game.cannon = cannon;
        }

        static void BuildBalls(BasketballGameController game)
        {
            for (int i = 0; i < BallCount; i++)
            {
                GameObject ball = GameScenes.Make("Ball" + i);
                ball.AddComponent<SpriteRenderer>();
                ball.AddComponent<SphereCollider>().radius = 0.4f;
                // A kinematic rigidbody is moved only by code, not by gravity or forces.
                ball.AddComponent<Rigidbody>().isKinematic = true;
                // Each ball and its waiting spot are added at the same index of their two lists.
                game.balls.Add(ball.AddComponent<BasketballBall>());

                Transform spot = GameScenes.Make("WaitingSpot" + i).transform;
                // For i = 2 the spot lands at (-5.2 - 2, -4.2) = (-7.2, -4.2).
                spot.position = FirstWaitingSpot + Vector3.left * WaitingSpotSpacing * i;
                game.waitingSpots.Add(spot);
            }
        }

        // The header: back button, progress bar (animal marker, trophy, step dividers) and coin bar.
        static void BuildHeader(BasketballGameController game, Transform canvas)
        {
            // The header is a 1920 by 120 strip placed 480 units above the canvas centre.
            GameObject header = Panel("Header", canvas, new Vector2(0f, 480f), new Vector2(1920f, 120f));
            Button(header.transform, "Back", new Vector2(-880f, 0f), game.ExitGame);

            // The bar width comes from a constant on BasketballProgress. The step holder, animal
            // and trophy all start at the bar's left end, x = -width / 2.
            GameObject bar = Panel("ProgressBar", header.transform, Vector2.zero, new Vector2(BasketballProgress.progressBarWidth, 40f));
            BasketballProgress progress = bar.AddComponent<BasketballProgress>();
            progress.stepPlaceholder = Panel("Steps", bar.transform, new Vector2(-BasketballProgress.progressBarWidth / 2f, 0f), Vector2.zero).transform;
            // The step divider is a prefab that holds only an Image which ignores raycasts.
            progress.step = Host.Prefab(new GameObject("Step", typeof(RectTransform)));
            progress.step.AddComponent<Image>().raycastTarget = false;
            // Three trophy sprites, all 83 wide and growing taller: 83, 100, then 120.
            progress.trophies = new[] { Sprite.Blank(83, 83), Sprite.Blank(83, 100), Sprite.Blank(83, 120) };
            progress.animalImage = Graphic("Animal", bar.transform, new Vector2(-BasketballProgress.progressBarWidth / 2f, 0f));
            progress.trophyImage = Graphic("Trophy", bar.transform, new Vector2(-BasketballProgress.progressBarWidth / 2f, 0f));
            game.progress = progress;

            // The coin bar sits at the right of the header, 760 units from the centre.
            GameObject coins = Panel("CoinsBar", header.transform, new Vector2(760f, 0f), new Vector2(200f, 80f));
            game.coinsBar = coins.AddComponent<CoinsBar>();
            game.coinsBar.text = Panel("Coins", coins.transform, Vector2.zero, new Vector2(200f, 80f)).AddComponent<Text>();
        }

        // A game-ending popup, hidden until the controller opens it; its two buttons call the
        // controller, as the scene wires them.
        static PopupController Popup(string name, Popups type, Transform canvas, string yes, UnityAction onYes, string no, UnityAction onNo)
        {
            // The popup is an 800 by 600 panel. Score, highscore and coins text are stacked at y =
            // 150, 75 and 0, and the two buttons sit at y = -200, 150 units left and right of
            // centre.
            GameObject go = Panel(name, canvas, Vector2.zero, new Vector2(800f, 600f));
            go.AddComponent<Image>();
            PopupController popup = go.AddComponent<PopupController>();
            popup.popupType = type;
            popup.score = Panel("Score", go.transform, new Vector2(0f, 150f), new Vector2(300f, 60f)).AddComponent<Text>();
            popup.highscore = Panel("Highscore", go.transform, new Vector2(0f, 75f), new Vector2(300f, 60f)).AddComponent<Text>();
            popup.coinsCollected = Panel("CoinsCollected", go.transform, Vector2.zero, new Vector2(300f, 60f)).AddComponent<Text>();
            Button(go.transform, yes, new Vector2(-150f, -200f), onYes);
            Button(go.transform, no, new Vector2(150f, -200f), onNo);
            // It is deactivated after its children are built, so the whole popup is hidden with
            // it.
            go.SetActive(false);
            return popup;
        }

        /// <summary>
        /// SetParent with worldPositionStays false keeps the local layout. With the default centred
        /// anchors, anchoredPosition is measured from the parent's centre and sizeDelta equals the
        /// full size.
        /// </summary>
        static GameObject Panel(string name, Transform parent, Vector2 position, Vector2 size)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            RectTransform rt = (RectTransform)go.transform;
            rt.anchoredPosition = position;
            rt.sizeDelta = size;
            return go;
        }

        /// <summary>
        /// An 80 by 80 image that ignores raycasts, so it never blocks a button beneath it.
        /// </summary>
        static Image Graphic(string name, Transform parent, Vector2 position)
        {
            Image image = Panel(name, parent, position, new Vector2(80f, 80f)).AddComponent<Image>();
            image.raycastTarget = false;
            return image;
        }

        /// <summary>
        /// Every button here is 200 by 100. Its Image gives the Button a graphic to be clicked on,
        /// and the listener is added without a null check.
        /// </summary>
        static void Button(Transform parent, string name, Vector2 position, UnityAction onClick)
        {
            GameObject go = Panel(name, parent, position, new Vector2(200f, 100f));
            go.AddComponent<Image>();
            go.AddComponent<Button>().onClick.AddListener(onClick);
        }

        // An effect: a particle system that removes itself.
        static GameObject Fx(string name)
        {
            // Made as a prefab holding a ParticleSystem and DestroySelf.
            GameObject fx = GameScenes.MakePrefab(name);
            fx.AddComponent<ParticleSystem>();
            fx.AddComponent<DestroySelf>();
            return fx;
        }
    }
}
