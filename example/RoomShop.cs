using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Spine.Unity;

namespace Example
{
    // Scene 1, the room's shop part: the shop panel and its eggs, the new-item badge's button, the
    // games list, the store pack (HUAWEI), the watch-ad box and popups, the breeding machine prefab
    // with its hint, the combination chart and the demasking machine.
    public static partial class RoomScene
    {
        // Designer values, plain: the shop's eggs (name, price; price 0 is the store pack's, not for
        // coins), the games and the adult that unlocks each, the breeding combinations.
        static readonly (UnicornTypes type, int price)[] ShopEggs =
        {
            (UnicornTypes.SmallPinky, 40),
            (UnicornTypes.SmallMint, 80),
            (UnicornTypes.TallPinky, 120),
            (UnicornTypes.PegasieAmethyst, 0),
            (UnicornTypes.TallWavy, 0),
        };
        static readonly (GamesList game, UnicornTypes lockItem, UnityAction<World> play)[] Games =
        {
            (GamesList.Jumper, UnicornTypes.SmallBlue, w => w.PlayJumperV2()),
            (GamesList.Drawing, UnicornTypes.SmallPinky, w => w.PlayDrawing()),
            (GamesList.Basketball, UnicornTypes.SmallMint, w => w.PlayBasketball()),
            (GamesList.Postcard, UnicornTypes.TallPinky, w => w.PlayPostcard()),
        };
        static readonly (UnicornTypes type1, UnicornTypes type2, UnicornTypes result)[] Combinations =
        {
            (UnicornTypes.SmallBlue, UnicornTypes.SmallPinky, UnicornTypes.SmallRainbow),
            (UnicornTypes.SmallMint, UnicornTypes.TallPinky, UnicornTypes.PegasieAngel),
            (UnicornTypes.SmallRainbow, UnicornTypes.PegasieAngel, UnicornTypes.PegasieSparky),
        };
        const float ItemSpacing = 200f;
        const float DemaskingMachineX = -4.5f;
        static readonly Vector2 ClosePosition = new Vector2(450f, 250f);

        static void BuildShop(World world, Transform canvas)
        {
            BuildShopPanel(world, canvas);
            BuildGamesList(world, canvas);
            BuildStore(world, canvas);
            BuildWatchAd(world, canvas);
            BuildMatching(world, canvas);
            BuildDemaskingMachine(world);
        }

        static Sprite Picture(string name)
        {
            return Sprite.Blank(64, 64, name);
        }

        static Text Label(string name, Transform parent)
        {
            return Panel(name, parent).AddComponent<Text>();
        }

        // Each egg: its picture (the image named as the animal, inside the first child) and, last, its
        // price button with the price as the button's last child.
        static void BuildShopPanel(World world, Transform canvas)
        {
            world.uiShopButton = MakeButton("ShopButton", world.uiNoDecorate.transform, new Vector2(-350f, 250f), world.Shop).transform;
            Badge(world.shopController.newItemNotification, world.uiShopButton);
            PopupController panel = world.uiShop.AddComponent<PopupController>();
            panel.popupType = Popups.Shop;
            MakeButton("Close", world.uiShop.transform, ClosePosition, panel.Close);

            world.unicornShopItems = new ShopItemData[ShopEggs.Length];
            for (int i = 0; i < ShopEggs.Length; i++)
            {
                string name = ShopEggs[i].type.ToString();
                GameObject ui = Panel(name, world.uiShop.transform);
                ((RectTransform)ui.transform).anchoredPosition = new Vector2((i - 2) * ItemSpacing, 0f);
                Panel(name, Panel("Picture", ui.transform).transform).AddComponent<Image>();
                Button price = MakeButton("Price", ui.transform, new Vector2(0f, -150f), () => world.shopController.Buy(name));
                price.gameObject.AddComponent<LerpScale>();
                Label("Text", price.transform);

                UnicornCategory category = AnimalData.GetUnicornTypeFromAnimalType((int)ShopEggs[i].type);
                world.unicornShopItems[i] = new ShopItemData
                {
                    name = name,
                    price = ShopEggs[i].price,
                    uiGO = ui,
                    canPurchase = ShopEggs[i].price > 0,
                    iapPurchase = ShopEggs[i].price == 0,
                    egg = Picture("egg_" + name),
                    grownUp = Picture("adult_" + name),
                    spawnData = new SpawnData
                    {
                        animalType = (int)ShopEggs[i].type,
                        spawnType = SpawnType.Animal,
                        prefab = category == UnicornCategory.Tall ? world.prefabTallUnicornBaby
                            : category == UnicornCategory.Flying ? world.prefabFlyingUnicornBaby : world.prefabSmallUnicornBaby,
                    },
                };
            }
        }

        // Each game: its background, animal, egg and play button, each in its own group, and on top the
        // locked cover whose tap pulses it.
        static void BuildGamesList(World world, Transform canvas)
        {
            Badge(world.gamesManager.gamesNotification, MakeButton("GamesButton", world.uiGames.transform, new Vector2(-230f, 250f), world.GamesOpen).transform);
            PopupController panel = world.uiGamesList.AddComponent<PopupController>();
            panel.popupType = Popups.Games;
            MakeButton("Close", world.uiGamesList.transform, ClosePosition, panel.Close);

            GamesManager manager = world.gamesManager;
            manager.lockData = new LockedGames[Games.Length];
            for (int i = 0; i < Games.Length; i++)
            {
                var (game, lockItem, play) = Games[i];
                GameObject ui = Panel(game.ToString(), world.uiGamesList.transform);
                ((RectTransform)ui.transform).anchoredPosition = new Vector2((i - 1.5f) * ItemSpacing, 0f);
                GameListGame entry = ui.AddComponent<GameListGame>();
                entry.background = Group("Background", ui.transform);
                entry.animal = Group("Animal", ui.transform);
                entry.animalEgg = Group("Egg", ui.transform);
                entry.play = MakeButton("Play", ui.transform, Vector2.zero, () => play(world)).gameObject.AddComponent<CanvasGroup>();
                entry.inactiveClickHandler = MakeButton("Locked", ui.transform, Vector2.zero, entry.OnClickInactive).gameObject.AddComponent<CanvasGroup>();
                entry.inactiveScaleFeedback = ui.AddComponent<LerpScale>();
                entry.inactiveColorFeedback = entry.background.gameObject.AddComponent<LerpColor>();
                entry.inactiveColorFeedback.graphic = entry.background.GetComponent<Image>();
                manager.lockData[i] = new LockedGames
                {
                    game = game,
                    lockItem = lockItem,
                    displayObject = ui,
                    displaySprite = Picture("game_" + game),
                    canBePlayed = true,
                };
            }
        }

        // A new-item badge sits on the corner of its button.
        static void Badge(NewItemNotification badge, Transform button)
        {
            badge.transform.SetParent(button, false);
            badge.transform.localPosition = new Vector3(40f, 40f, 0f);
        }

        static CanvasGroup Group(string name, Transform parent)
        {
            GameObject go = Panel(name, parent);
            go.AddComponent<Image>();
            return go.AddComponent<CanvasGroup>();
        }

        // The two-unicorn pack: the store button opens its popup, whose button buys it and shows the price.
        static void BuildStore(World world, Transform canvas)
        {
            ((RectTransform)world.storeButton.transform).anchoredPosition = new Vector2(240f, 250f);
            world.storeButton.AddComponent<Image>();
            world.storeButton.AddComponent<Button>().onClick.AddListener(world.OnStoreButtonClicked);
            GameObject popup = Panel("StorePopup", canvas);
            world.StorePopup = popup.AddComponent<PopupController>();
            world.StorePopup.popupType = Popups.Store;
            world.StorePopup.animateIn = false;
            Button buy = MakeButton("Buy", popup.transform, Vector2.zero, world.StorePopup.ButtonPress);
            world.storePrice = Label("Price", buy.transform);
            MakeButton("Close", popup.transform, ClosePosition, world.StorePopup.Close);
            popup.SetActive(false);
        }

        // The video box beside the coins (the toast that no video is ready is the room's, RoomRoom.cs), and the popups that World
        // makes, in the order of Popups.
        static void BuildWatchAd(World world, Transform canvas)
        {
            GameObject box = Panel("VideoBox", world._coinsBar.transform);
            ((RectTransform)box.transform).anchoredPosition = new Vector2(120f, 0f);
            box.AddComponent<SkeletonGraphic>();
            VideoBox videoBox = box.AddComponent<VideoBox>();
            videoBox.Tip = Panel("Tip", box.transform);
            world._coinsBar.addCoinsButton = box;

            world.prefabsPopup = new GameObject[Enum.GetNames(typeof(Popups)).Length];
            world.prefabsPopup[(int)Popups.AdToSkipMatching] = Popup(Popups.AdToSkipMatching);

            PopupController egg = Popup(Popups.AdSkipEggHatching).GetComponent<PopupController>();
            egg.speedUp = Panel("SpeedUp", egg.transform).AddComponent<SpeedUpTimer>();
            ((RectTransform)egg.speedUp.transform).anchoredPosition = new Vector2(0f, 150f);
            egg.speedUp.timer = TimerCanvas("Now", egg.speedUp.transform);
            egg.speedUp.timerSpeedUp = TimerCanvas("After", egg.speedUp.transform);
            egg.discount = Panel("Discount", egg.transform);
            world.prefabsPopup[(int)Popups.AdSkipEggHatching] = egg.gameObject;

            GameObject bonus = Popup(Popups.BonusCoins);
            Label("Coins", Panel("Panel", bonus.transform).transform).transform.parent.SetAsFirstSibling();
            world.prefabsPopup[(int)Popups.BonusCoins] = bonus;

            PopupController coins = Popup(Popups.WatchAdGetCoins).GetComponent<PopupController>();
            coins.doubleTips = Panel("DoubleTips", coins.transform);
            coins.doubleIcon = Panel("DoubleIcon", coins.transform);
            world.prefabsPopup[(int)Popups.WatchAdGetCoins] = coins.gameObject;
        }

        static GameObject Popup(Popups type)
        {
            GameObject go = Host.Prefab(new GameObject(type.ToString(), typeof(RectTransform)));
            PopupController popup = go.AddComponent<PopupController>();
            popup.popupType = type;
            MakeButton("Button", go.transform, Vector2.zero, popup.ButtonPress, true);
            MakeButton("Close", go.transform, ClosePosition, popup.Close, true);
            return go;
        }

        static TimerCanvas TimerCanvas(string name, Transform parent)
        {
            TimerCanvas timer = Panel(name, parent).AddComponent<TimerCanvas>();
            timer.timeLeft = Label("TimeLeft", timer.transform);
            timer.maskedProgress = Panel("Progress", timer.transform).transform;
            return timer;
        }

        // The combination table, the chart of it (opened by its button) and the breeding machine that
        // the gift places: its pods, timer, hint popup with a hint for each combination.
        static void BuildMatching(World world, Transform canvas)
        {
            MatchingScheme scheme = GameScenes.Make("MatchingScheme").AddComponent<MatchingScheme>();
            scheme.combinations = new AnimalCombination[Combinations.Length];
            HintData[] hints = new HintData[Combinations.Length];

            GameObject chart = Panel("MatchingSchemePopup", canvas);
            world.machineSchemePopup = chart.AddComponent<PopupMatchingScheme>();
            world.machineSchemePopup.items = new DisplayMatchingSchemeListItem[Combinations.Length];
            MakeButton("Close", chart.transform, ClosePosition, world.machineSchemePopup.Hide);
            Button open = MakeButton("ChartButton", world.uiNoDecorate.transform, new Vector2(-110f, 250f), world.machineSchemePopup.Init);
            open.onClick.AddListener(world.machineSchemePopup.Show);

            for (int i = 0; i < Combinations.Length; i++)
            {
                var (type1, type2, result) = Combinations[i];
                scheme.combinations[i] = new AnimalCombination { name = result.ToString(), type1 = type1, type2 = type2, resultType = result };
                hints[i] = new HintData
                {
                    type1 = type1,
                    type2 = type2,
                    result = result,
                    animal1Visual = Picture("adult_" + type1),
                    animal2Visual = Picture("adult_" + type2),
                    animal1EggVisual = Picture("egg_" + type1),
                    animal2EggVisual = Picture("egg_" + type2),
                    resultVisual = Picture("adult_" + result),
                };
                DisplayMatchingSchemeListItem item = Panel(result.ToString(), chart.transform).AddComponent<DisplayMatchingSchemeListItem>();
                item.type1 = type1;
                item.type2 = type2;
                item.result = result;
                item.spineObject1 = Panel("Animal1", item.transform).AddComponent<SkeletonGraphic>();
                item.spineObject2 = Panel("Animal2", item.transform).AddComponent<SkeletonGraphic>();
                item.spineResult = Panel("Result", item.transform).AddComponent<SkeletonGraphic>();
                world.machineSchemePopup.items[i] = item;
            }

            GameObject machineObject = GameScenes.MakePrefab("MatchingMachine");
            Machine machine = machineObject.AddComponent<Machine>();
            machine.pod1Snap = Pod("pod1_snap", machineObject.transform, -1f);
            machine.pod2Snap = Pod("pod2_snap", machineObject.transform, 1f);
            machine.transformClouds = GameScenes.Make("Clouds", machineObject.transform).transform;
            GameObject body = GameScenes.Make("Spine", machineObject.transform);
            body.AddComponent<MeshRenderer>();
            machine.machineSpineObj = body.AddComponent<SkeletonAnimation>();
            machine.machineIdle = new AnimationReferenceAsset("idle");
            machine.machineIdleQuestionMark = new AnimationReferenceAsset("idle_question_mark");
            machine.machineCorrect = new AnimationReferenceAsset("correct");
            machine.machineWrong = new AnimationReferenceAsset("wrong");
            machine.machineProcessing = new AnimationReferenceAsset("processing");

            machine.timer = MakeTimer(machineObject.transform);
            machine.timer.matchingTimer = true;

            GameObject tap = GameScenes.Make("TapHint", machineObject.transform);
            machine.tapHint = tap.AddComponent<Hint>();
            machine.tapHint.animator = tap.AddComponent<Animator>();

            GameObject hint = GameScenes.Make("MatchingHint", machineObject.transform);
            hint.transform.localPosition = new Vector3(0f, 3f, 0f);
            machine.matchingHint = hint.AddComponent<PopupMatchingHint>();
            machine.matchingHint.hintData = hints;
            MatchingHintObject hintObject = hint.AddComponent<MatchingHintObject>();
            hintObject.animal1 = GameScenes.Make("Animal1", hint.transform).AddComponent<SpriteRenderer>();
            hintObject.animal2 = GameScenes.Make("Animal2", hint.transform).AddComponent<SpriteRenderer>();
            hintObject.result = GameScenes.Make("Result", hint.transform).AddComponent<SpriteRenderer>();
            machine.matchingHint.hintObject = hintObject;
            world.prefabMatchingMachine = machineObject;
        }

        static Transform Pod(string name, Transform parent, float x)
        {
            GameObject pod = GameScenes.Make(name, parent);
            pod.tag = "MachinePod";
            pod.transform.localPosition = new Vector3(x, 1f, 0f);
            pod.AddComponent<BoxCollider2D>();
            return pod.transform;
        }

        // The demasking machine stands in the room: an adult with a hat dropped in its pod leaves it.
        static void BuildDemaskingMachine(World world)
        {
            GameObject go = GameScenes.Make("DemaskingMachine", world.gameParent);
            go.transform.position = new Vector3(DemaskingMachineX, World.GetYFromZ(1f), 1f);
            GameObject hat = GameScenes.Make("Hat", go.transform);
            hat.transform.localPosition = new Vector3(0f, 2f, 0f);
            hat.SetActive(false);
            DemaskingMachine machine = go.AddComponent<DemaskingMachine>();
            machine.hat = hat.AddComponent<MeshRenderer>();
            machine.poofFx = world.poofFX;
            machine.smokeFx = GameScenes.MakePrefab("Smoke").AddComponent<ParticleSystem>();
            machine.podSnap = Pod("pod_snap", go.transform, 0f);
            machine.initialLocalCoinPosition = new Vector3(1.5f, 0.5f, 0f);
            machine.finalMaskPosition = new Vector3(0f, 4f, 0f);
            machine.interpolationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            DemaskingMachineAnimationsList list = go.AddComponent<DemaskingMachineAnimationsList>();
            GameObject body = GameScenes.Make("Spine", go.transform);
            body.AddComponent<MeshRenderer>();
            list.skeleton = body.AddComponent<SkeletonAnimation>();
            list.IdleRef = new AnimationReferenceAsset("idle");
            list.ActiveRef = new AnimationReferenceAsset("active");
            world.demaskingMachine = machine;
        }
    }
}
