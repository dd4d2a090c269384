/*
 * Runs the main room scene: it moves between the start menu, the room and the mini-game scenes
 * through a black fade driven each frame by Update, and rebuilds the room from saved data when
 * play begins. GameStarted loads trophies, then LoadData restores trash, gifts, shop state, coins,
 * animals and the matching machine, adds trash for time spent away, and only then are the reward
 * gift, paintings and tutorial egg set up. Room width is recomputed from where every item, trophy,
 * painting, gift and baby stands, and the walls, the camera clamps and random animal destinations
 * all use it. Static state (instance, inGame, gameStarted, the interaction countdown) is shared
 * with other scripts and outlives scene loads, and animals dropped by touch are routed to
 * machines, toys or beds here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Spine.Unity;
using TMPro;
using CalneNor;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class World : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts and this class's static helpers reach the one live room;
    /// static methods such as AddNewAnimal and NewDestinationForAnimal fail with a null reference
    /// if called before Awake has run.
    /// </summary>
    public static World instance;
    public GameObject draggingObject;
    /// <summary>
    /// Global rate limit shared by all animals: Update counts it down each frame and
    /// AnimalsCanInteract resets it to timeBetweenAnimalInteraction when it grants a turn.
    /// </summary>
    private static float animalInteractionCountdown;
    private static float timeBetweenAnimalInteraction;
    public AnimationCurve[] animationCurves;
    public GameObject emergencyDebugExit;
    public Transform transformPlayButton;

    public ToyBall ball;

    public Material matPostcard;

    public GameObject prefabFXStars;
    public Painting[] paintings;

    public GameObject uiGamesList;

    public GameObject prefabSmallUnicorn;
    public GameObject prefabTallUnicorn;
    public GameObject prefabFlyingUnicorn;

    public GameObject prefabSmallUnicornBaby;
    public GameObject prefabTallUnicornBaby;
    public GameObject prefabFlyingUnicornBaby;

    public GameObject moreGameButton;

    public GameObject prefabStarExplode;

    public GameObject uiGames;

    public MusicController musicController;
    public Transform uiShopButton;
    public GameObject[] prefabsPopup;

    public Transform leftWall;
    public Transform rightWall;

    public GameObject prefabMatchingMachine;

    public AudioSource sourceSFX;
    public AudioMixer mixer;
    public Canvas canvas;
    public Foreground foreground;

    public static bool tutorialMode = false;

    public Toggle toggleSFX;
    public Toggle toggleMusic;
    public static bool inGame;
    public static bool gameStarted;

    /// <summary>
    /// Starts at 1 (fully black) so the scene opens behind the fade image; Update lowers it while
    /// idle, and FadeOut raises it toward 1 before any scene change.
    /// </summary>
    private float fade = 1f;
    public bool goBack;
    public int animalId;
    public GameObject uiMenu;
    public GameObject uiGame;

    public ShopItemData[] unicornShopItems;
    public ShopItemData[] selectedShopItems;

    public static int toyCount = 19;

    /// <summary>
    /// Index into paintings of a painting to show off on the next room load, or -1 for none;
    /// InitializePaintings consumes it and resets it to -1.
    /// </summary>
    public static int newPainting = -1;
    /// <summary>
    /// Animal type whose adult should get the camera and a hat effect when loaded; -1 means none,
    /// and LoadAdult resets it after use.
    /// </summary>
    public static int recipientAnimal = -1;

    private bool matchingMachineUnlocked;

    public CanvasGroup matchingMachineShopGroup;
    public GameObject matchingMachineShopButton;

    /// <summary>
    /// Positive distances from x = 0 to the left and right edges of the room; ExtendRoom recomputes
    /// both and moves the walls to match.
    /// </summary>
    public float roomWidthLeft = 20f;
    public float roomWidthRight = 20f;

    public Image imgFade;

    public bool isDraggingObject;

    public List<GameObject> toys = new List<GameObject>();
    public static GameObject uiContainer;

    public TrashList listTrash = new TrashList();

    public GiftList listGifts = new GiftList();

    public List<GameObject> beds = new List<GameObject>();
    public List<BaseAnimalBehaviour> animals = new List<BaseAnimalBehaviour>();
    public List<BaseBabyBehaviour> newborns = new List<BaseBabyBehaviour>();
    public List<BaseBabyBehaviour> newbornsHatched = new List<BaseBabyBehaviour>();
    public List<BaseBabyBehaviour> babyAnimals = new List<BaseBabyBehaviour>();

    public float _timeBetweenAnimalInteraction = 1f;

    public LayerMask groundMask;

    public ItemBehaviour uiFoodBox;
    public ItemBehaviour uiMilkBottle;

    public int[] animalIds;

    /// <summary>
    /// Slot x positions where new eggs may be placed; GetEggXPos picks the first free one.
    /// </summary>
    public float[] timersEggHatch;
    public int[] coinsAfterSleep;

    public static float sceneDepth;
    public static float sceneLength;

    public static float sideWallAngleTan;
    public static float sideWallAngleRads;

    public static CoinsBar coinsBar;

    public Transform gameParent;

    public GameObject prefabGiftCoins;

    public float[] eggPositions;

    public Camera gameCamera;

    public CameraMovement camMovement;

    public Machine machine;

    public DemaskingMachine demaskingMachine;


    public CoinsBar _coinsBar;

    public GameObject _uiContainer;
    public GameObject uiShop;
    public CanvasGroup uiNoDecorateGroup;
    public CanvasGroup uiCoinsBar;

    public GameObject[] prefabsTrash;
    public GameObject prefabCoin;

    /// <summary>
    /// Build index of a mini-game scene to open after the fade; -1 means none, and Update only acts
    /// on values above 0.
    /// </summary>
    private int playScene = -1;

    public PopupMatchingScheme machineSchemePopup;

    public GameObject uiNoDecorate;
    public GameObject uiDecorate;

    public bool popupActive;
    [HideInInspector] public PopupController watchAdGetCoinsPopup;
    [HideInInspector] public PopupController watchAdToSpeedupPopup;
    /// <summary>
    /// Seconds the app must stay closed before TryCreateCoinRewardGift places a coin gift.
    /// </summary>
    private const int COIN_REWARD_AFTER_TIME = 3600; //1h
    public ShopController shopController;

    /// <summary>
    /// Counts down one second between writes of LastTime, so the saved time is at most about a
    /// second behind when the app stops.
    /// </summary>
    private float saveTimeTimer = 1f;

    public GamesManager gamesManager;

    public Trophies trophies;

    public PopupController privacyPolicy;
    public bool unlockAll;
    public GameObject restorePurchase;

    public static bool firstRun = true;

    public GameObject iapShopParticles;

    public InputField debugPass;
    public GameObject debugObj;

    public GameObject poofFX;

    public GameObject toyInteractFX;
    /// <summary>
    /// Zones over ranges of x that cap how far forward (z) something may be placed; applied by
    /// ApplyPosRestrictions.
    /// </summary>
    [SerializeField] private List<SpawnClampPositionZ> spawnRestrictions;
    public Image IapFade;

    public bool noAds;
    public GameObject noAdsButton;
    public TextMeshProUGUI noAdsPriceText;

    public bool devMenu;
    public float devOptionsTime;
    public GameObject LogoHUAWEI;
    public GameObject HealthNotice;
    public PopupController StorePopup;
    public GameObject storeButton;
    public Text storePrice;
    /// <summary>
    /// Upper limit for the height of a restored gift; a gift above it is lowered and its z
    /// recomputed to stay on the floor line.
    /// </summary>
    [SerializeField] private float maxGiftY;
    private bool isDevOptionsOn;

    /// <summary>
    /// True until the end of Start, so if the toggle handlers run while saved sound states are
    /// applied they play no click.
    /// </summary>
    private bool skipSound = true;

    /// <summary>
    /// Each Play method only marks the game as played and sets playScene; Update sees playScene
    /// above 0, fades to black and then loads that scene.
    /// </summary>
    public void PlayPostcard()
    {
        playScene = (int)Scenes.PostCard;
        SavedData.SetInt(GamesList.Postcard + "_isPlayed", 1);
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        AnalyticsWrapper.TrackEventOnce("PlayedGame", "Played Game", "Postcard");
    }

    public void PlayJumperV2()
    {
        // Jumper and Basketball also stop the main music track before leaving, unlike Postcard and
        // Drawing.
        playScene = (int)Scenes.Jumper;
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        MusicController.instance.DisableMainTrack();
        SavedData.SetInt(GamesList.Jumper + "_isPlayed", 1);
        AnalyticsWrapper.TrackEventOnce("PlayedGame", "Played Game", "Jumper");
    }

    public void PlayDrawing()
    {
        playScene = (int)Scenes.Drawing;
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        SavedData.SetInt(GamesList.Drawing + "_isPlayed", 1);
        AnalyticsWrapper.TrackEventOnce("PlayedGame", "Played Game", "Coloring");
    }

    public void PlayBasketball()
    {
        playScene = (int)Scenes.Basketball;
        SavedData.SetInt(GamesList.Basketball + "_isPlayed", 1);
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        MusicController.instance.DisableMainTrack();
        AnalyticsWrapper.TrackEventOnce("PlayedGame", "Played Game", "Basketball");
    }

    public void GamesOpen()
    {
        uiGamesList.SetActive(true);
        gamesManager.ActivateGameList();
        DeactivateNoDecorateGroup();
        SoundController.instance.PlaySound(Sounds.ButtonClick);
    }

    public void GamesClose()
    {
        uiGamesList.SetActive(false);
        ActivateNoDecorateGroup();
        popupActive = false;
    }

    /// <summary>
    /// Returns the given slot's x without checking it is free when an index is passed; otherwise it
    /// scans the slots in order and returns the first one with no newborn within 1 unit
    /// horizontally, or 0 if every slot is taken. Example: slots 2 and 4 with a newborn at x 2.3
    /// gives 4.
    /// </summary>
    public float GetEggXPos(int _index = -1)
    {
        if (_index != -1)
        {
            return eggPositions[_index];
        }

        for (int i = 0, l = eggPositions.Length; i < l; i++)
        {
            bool ok = true;
            for (int j = 0, len = newborns.Count; j < len; j++)
            {
                // One close newborn is enough to reject the slot, so the inner loop stops at the
                // first match.
                if (Mathf.Abs(eggPositions[i] - newborns[j].transform.position.x) < 1f)
                {
                    ok = false;
                }

                if (ok == false)
                {
                    break;
                }
            }

            if (ok)
            {
                return eggPositions[i];
            }
        }

        return 0f;
    }

    public void Youtube()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        Application.OpenURL("https://www.youtube.com/c/CalneNorOfficial");
    }

    public void PrivacyPolicy()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        privacyPolicy.gameObject.SetActive(true);
    }

    /// <summary>
    /// On the very first run the policy stays open and cannot be closed from here.
    /// </summary>
    public void ClosePrivacyPolicy()
    {
        if (SavedData.first_run)
        {
            return;
        }
        privacyPolicy.Close();
    }

    /// <summary>
    /// Sets tutorialMode only when the saved tutorial flag was never written; setting gameStarted
    /// is what makes Update fade out and call GameStarted.
    /// </summary>
    public void StartGame()
    {
        if (SavedData.GetInt("tutorialMode", 0) == 0)
        {
            tutorialMode = true;
        }

        gameStarted = true;
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        if (PlayerPrefs.GetInt("Music", 1) == 1)
        {
            MusicController.instance.ActivateMainTrack();
        }

        AnalyticsWrapper.TrackEventOnce("ClickedPlay", "Clicked Play");
    }

    public void StartGameSave()
    {
        gameStarted = true;
    }

    public void CheckForItemsToBuy()
    {
        shopController.CanPurchaseNewEgg();
    }

    public void Shop()
    {
        uiShop.SetActive(true);
        DeactivateNoDecorateGroup();
        shopController.RefreshShop();
        shopController.newItemNotification.HidePermanent();
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        AnalyticsWrapper.TrackEventOnce("OpenedShop", "Opened Shop");
    }

    private void SetDraggableItemsInitPos()
    {
        uiFoodBox.initialPos = uiFoodBox.transform.position;
        uiMilkBottle.initialPos = uiMilkBottle.transform.position;
    }

    public void ShopClose()
    {
        uiShop.SetActive(false);
        ActivateNoDecorateGroup();
        popupActive = false;
        shopController.RefreshShop();
        shopController.CanPurchaseNewEgg();
    }

    /// <summary>
    /// Cancels any drag in progress on the food box and milk bottle so they do not stay held under
    /// an opening popup or shop.
    /// </summary>
    private void ResetDraggableItems() //turns off dragging for food & milk when opening gift, shop etc.
    {
        uiFoodBox.CancelInteraction();
        uiMilkBottle.CancelInteraction();
    }

    public void ToggleMusic()
    {
        if (!skipSound)
            SoundController.instance.PlaySound(Sounds.ButtonClick);
        // 0 dB is full volume and -80 dB is silence on the mixer's exposed parameter; the choice
        // is kept in PlayerPrefs as 1 or 0 so Start can restore it.
        mixer.SetFloat("MusicVolume", toggleMusic.isOn ? 0 : -80f);
        PlayerPrefs.SetInt("Music", toggleMusic.isOn ? 1 : 0);
    }

    public void ToggleSFX()
    {
        if (!skipSound)
            SoundController.instance.PlaySound(Sounds.ButtonClick);
        mixer.SetFloat("SFXVolume", toggleSFX.isOn ? 0 : -80f);
        PlayerPrefs.SetInt("SFX", toggleSFX.isOn ? 1 : 0);
    }

    public void Back()
    {
        // Only acts inside the room; goBack makes Update fade out and then call GameStopped.
        if (inGame == false)
        {
            return;
        }

        goBack = true;
        SoundController.instance.PlaySound(Sounds.ButtonExit);
        MusicController.instance.DisableMainTrack();
        MusicController.instance.ActivateIntroMusic();
    }

    /// <summary>
    /// Linear search over adult animals only; babies are not looked up, and null is returned when
    /// the id is not found.
    /// </summary>
    public BaseAnimalBehaviour FindAnimalByID(int id)
    {
        for (int i = 0, l = animals.Count; i < l; i++)
        {
            if (animals[i].animalData.id == id)
            {
                return animals[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Matches the skin name against the enum name of each animal's type. Both lists are searched
    /// and the baby loop runs second, so if a skin appears in both, the baby's life type is
    /// returned; with no match the result is AnimalLifeTypes.Null.
    /// </summary>
    public AnimalLifeTypes GetAnimalLifeType(string _skin)
    {
        AnimalLifeTypes lifeType = AnimalLifeTypes.Null;
        foreach (BaseAnimalBehaviour animal in animals)
        {
            if (animal.animalData != null)
            {
                if (((UnicornTypes)animal.animalData.type).ToString() == _skin)
                {
                    lifeType = animal.animalData.lifeType;
                    break;
                }
            }
        }

        foreach (BaseBabyBehaviour baby in babyAnimals)
        {
            if (((UnicornTypes)baby.animalData.type).ToString() == _skin)
            {
                lifeType = baby.animalData.lifeType;
                break;
            }
        }

        return lifeType;
    }

    public bool AnimalExists(string _skin)
    {
        bool _exists = false;
        foreach (BaseAnimalBehaviour animal in animals)
        {
            if (animal.animalData != null)
            {
                if (((UnicornTypes)animal.animalData.type).ToString() == _skin)
                {
                    _exists = true;
                    break;
                }
            }
        }

        foreach (BaseBabyBehaviour baby in babyAnimals)
        {
            if (((UnicornTypes)baby.animalData.type).ToString() == _skin)
            {
                _exists = true;
                break;
            }
        }

        return _exists;
    }

    /// <summary>
    /// Looks only at adult-list entries and stops at the first one whose type name matches; the
    /// result is true only if that animal's life type is Adult, and false when no entry matches.
    /// </summary>
    public bool IsSkinActive(string _skin)
    {

        bool _exists = false;
        foreach (BaseAnimalBehaviour animal in animals)
        {
            if (((UnicornTypes)animal.animalData.type).ToString() == _skin)
            {
                _exists = animal.animalData.lifeType == AnimalLifeTypes.Adult;
                break;
            }
        }
        return _exists;
    }

    /// <summary>
    /// Marks every sorted display item as owned and shows it, then widens the room since newly
    /// shown items can lie past the old walls.
    /// </summary>
    private void UnlockAllToys()
    {
        for (int i = 0; i < ItemsDisplay.instance.sortedObjects.Length; i++)
        {
            ItemsDisplay.instance.SetItemOwnedByLevel(i);
            ItemsDisplay.instance.sortedObjects[i].SetActive(true);
        }

        ExtendRoom();
    }

    /// <summary>
    /// Places a gift box, records it in listGifts and saves the list at once. Item-level gifts sit
    /// 0.2 units in front of the display item for the saved gift index minus one and give up
    /// silently if that item does not exist; every other type starts at x -7, y 1.5, z about 4.12
    /// (1.5 × 2.7475).
    /// </summary>
    public void CreateGift(GiftboxType type, bool isCustomPos, Vector3 customPos, int coinAmount = -1)
    {
        Vector3 pos = customPos;
        if (isCustomPos == false)
        {
            pos.x = gameCamera.transform.position.x;
        }

        int giftIndex = SavedData.GetInt("ToyGiftIndex", 0);

        if (type == GiftboxType.ItemLevel)
        {
            var g = ItemsDisplay.instance.GetDisplayItemByLevel(giftIndex - 1);
            if (g != null)
            {
                pos.x = g.transform.position.x;
                pos.z = g.transform.position.z - 0.2f;
                pos.y = g.transform.position.y;
                Debug.Log(pos);
                ExtendRoom();
                // The stored index is re-derived from the item itself and then incremented,
                // because GiftData below stores giftIndex - 1.
                giftIndex = ItemsDisplay.instance.GetToyGiftIndexByItem(g);
                giftIndex++;
            }
            else
            {
                return;
            }
        }
        else
        {
            pos.x = -7f;
            pos.y = 1.5f;
            pos.z = GetZFromY(1.5f);
        }

        // Coin gifts are moved onto the floor line in front, z -0.5 and y about -0.18, and the
        // CoinGiftActive flag stops TryCreateCoinRewardGift from making a second one.
        if (type == GiftboxType.Coins)
        {
            SavedData.SetInt("CoinGiftActive", 1);
            pos.z = -0.5f;
            pos.y = GetYFromZ(pos.z);
        }

        var go = Instantiate(prefabGiftCoins, pos, Quaternion.identity, gameParent);

        int giftCoinsAmount;
        // Without an explicit amount a coin gift holds 10 coins and other gifts 0. GiftData keeps
        // amounts as bytes, so amounts must fit in 0 to 255; a larger value wraps when cast.
        if (coinAmount == -1)
        {
            giftCoinsAmount = type == GiftboxType.Coins ? 10 : 0;
        }
        else
        {
            giftCoinsAmount = coinAmount;
        }

        var gi = new GiftData(pos.x, pos.z, (byte)type, (byte)giftCoinsAmount, (byte)(giftIndex - 1));
        gi.go = go;

        listGifts.list.Add(gi);
        SaveGifts();

        Giftbox giftbox = go.GetComponent<Giftbox>();
        giftbox.type = type;
        giftbox.giftData = gi;
        giftbox.giftCoinsAmount = giftCoinsAmount;

        SoundController.instance.PlaySound(Sounds.GiftAppear);

        ExtendRoom();
    }

    private int animalCounter;

    /// <summary>
    /// Places a new egg at the first free egg slot a little in front (z between -3.5 and -3), gives
    /// it the next animal id, saves that id and the counter, and moves the camera toward it.
    /// </summary>
    public void SpawnBaby(SpawnData spawnData)
    {
        SoundController.instance.PlaySound(Sounds.Buy);

        Vector3 pos = new Vector3();
        pos.x = GetEggXPos();
        pos.z = UnityEngine.Random.Range(-3.5f, -3f);
        pos.y = GetYFromZ(pos.z);

        var newBornGO = Instantiate(spawnData.prefab, pos, Quaternion.identity, gameParent);
        BaseBabyBehaviour _baby = newBornGO.GetComponent<BaseBabyBehaviour>();

        AnimalData animalData = new AnimalData(spawnData.animalType, AnimalLifeTypes.Egg);
        // The post-increment hands out the current counter and advances it; the advanced value is
        // saved next so the id is never reused after a restart.
        animalData.id = animalId++;
        _baby.SetAnimalData(animalData);

        // The id is saved under the type name plus "Number", which LoadBaby reads back to restore
        // the same id.
        SavedData.SetInt(((UnicornTypes)spawnData.animalType) + "Number", animalData.id);
        SavedData.SetInt("AnimalId", animalId);

        // Half the visible width; clamping the camera centre between -roomWidthLeft + camW and
        // roomWidthRight - camW keeps the view inside the walls. Example: size 5 and aspect 2 give
        // camW 10, so with widths 18 and 14 the centre stays in -8 to 4.
        float camW = gameCamera.orthographicSize * gameCamera.aspect;
        Vector3 campos = gameCamera.transform.position;
        campos.x = Mathf.Clamp(pos.x, -roomWidthLeft + camW, roomWidthRight - camW);
        gameCamera.transform.position = campos;

        ExtendRoom();
    }

    /// <summary>
    /// Floor height and depth are tied by a fixed ratio, and GetZFromY is its inverse. Example: z
    /// -0.5 gives y about -0.182, and y 1.5 gives z about 4.12.
    /// </summary>
    public static float GetYFromZ(float z)
    {
        return z / 2.7475f;
    }

    public static float GetZFromY(float y)
    {
        return y * 2.7475f;
    }


    private void Awake()
    {
        // Static mirrors of serialized fields are filled here so static members and other scripts
        // can use them before Start.
        instance = this;
        imgFade.color = new Color(0, 0, 0, fade);

        coinsBar = _coinsBar;
        uiContainer = _uiContainer;
    }

    /// <summary>
    /// Every adult added here also refreshes the egg purchase check and games notification, and, if
    /// a matching machine is in the room, its hint and idle animation, since these can change with
    /// the number of adults.
    /// </summary>
    public static void AddNewAnimal(BaseAnimalBehaviour _animal)
    {
        instance.animals.Add(_animal);
        instance.shopController.CanPurchaseNewEgg();
        instance.gamesManager.TryShowNotification();
        if (instance.machine != null)
        {
            instance.machine.matchingHint.TryShowHint();
            instance.machine.SetMachineIdleAnim();
        }
    }

    /// <summary>
    /// Only x and z are kept, as text rounded to two decimals under the key plus "x" and "z";
    /// GetPosition reads them back with y 0, and a missing key gives 0 for that axis.
    /// </summary>
    public void SavePosition(string key, Vector3 pos)
    {
        SavedData.SetString(key + "x", pos.x.ToString("0.00"));
        SavedData.SetString(key + "z", pos.z.ToString("0.00"));
    }

    public Vector3 GetPosition(string key)
    {
        return new Vector3(float.Parse(SavedData.GetString(key + "x", "0")),
            0f,
            float.Parse(SavedData.GetString(key + "z", "0")));
    }

    public void SaveTrash()
    {
        string json = JsonUtility.ToJson(listTrash);
        SavedData.SetJSON("TrashList", json);
    }

    public void SaveGifts()
    {
        string json = JsonUtility.ToJson(listGifts);
        SavedData.SetJSON("GiftList", json);
    }

    /// <summary>
    /// Recomputes the room from its contents, then pushes only one wall out further if x is closer
    /// than 6 units to it. Example: with roomWidthLeft 18, x -17 gives -23 &lt; -18, so
    /// roomWidthLeft becomes 23 and the left wall moves to -22.
    /// </summary>
    public void ExtendRoomWidth(float x)
    {
        ExtendRoom();

        float extSize = 6f;
        if (x - extSize < -roomWidthLeft)
        {
            roomWidthLeft = -x + extSize;
            leftWall.localPosition = new Vector3(-roomWidthLeft + 1f, 2.1f, 5f);
        }
        else if (x + extSize > roomWidthRight)
        {
            roomWidthRight = x + extSize;
            rightWall.localPosition = new Vector3(roomWidthRight - 1f, 2.1f, 5f);
        }
    }

    /// <summary>
    /// Each side is the farthest content on that side plus a 6 unit margin, and each wall stands 1
    /// unit inside its edge. Since GetRoomWidth never reports less than 12 left or 8 right, the
    /// room is at least 18 left and 14 right.
    /// </summary>
    public void ExtendRoom()
    {
        float extSize = 6f;
        Vector2 minMax = GetRoomWidth();
        roomWidthLeft = minMax.x + extSize;
        roomWidthRight = minMax.y + extSize;

        leftWall.localPosition = new Vector3(-roomWidthLeft + 1f, 2.1f, 5f);
        rightWall.localPosition = new Vector3(roomWidthRight - 1f, 2.1f, 5f);
    }

    /// <summary>
    /// Both bounds start at 0, so the result always spans x = 0; paintings marked for destruction
    /// are ignored.
    /// </summary>
    private Vector2 GetPaintingsMinMax()
    {
        float min = 0f;
        float max = 0f;

        foreach (var painting in paintings)
        {
            if ((painting != null) && (painting.willDestroy == false))
            {
                if (painting.transform.position.x < min)
                {
                    min = painting.transform.position.x;
                }

                if (painting.transform.position.x > max)
                {
                    max = painting.transform.position.x;
                }
            }
        }

        return new Vector2(min, max);
    }

    private Vector2 GetClothingRackMinMax()
    {
        float min = 0;
        float max = 0;

        return new Vector2(min, max);
    }

    /// <summary>
    /// Only gifts that still have a live object count; as with the other bounds, the span always
    /// includes 0.
    /// </summary>
    private Vector2 GetGiftsMinMax()
    {
        float min = 0f;
        float max = 0f;

        foreach (var gi in listGifts.list)
        {
            if (gi.go != null)
            {
                if (gi.go.transform.position.x < min)
                {
                    min = gi.go.transform.position.x;
                }

                if (gi.go.transform.position.x > max)
                {
                    max = gi.go.transform.position.x;
                }
            }
        }

        return new Vector2(min, max);
    }

    /// <summary>
    /// Merges the x ranges of every kind of room content with fixed floors of -12 and 8. Each value
    /// is cast to int, which drops the fraction toward zero, so a painting at -20.7 counts as -20.
    /// Example: contents spanning -20.7 to 5.3 give (20, 8).
    /// </summary>
    private Vector2 GetRoomWidth()
    {
        Vector2 minmaxItems = ItemsDisplay.instance.GetMinMax();
        Vector2 minmaxTrophies = trophies.GetMinMax();
        Vector2 minmaxPaintings = GetPaintingsMinMax();
        Vector2 minmaxGifts = GetGiftsMinMax();
        Vector2 minmaxRack = GetClothingRackMinMax();
        Vector2 minMaxAnimals = GetBabyAnimalsMinMax();

        int[] min = new int[]
        {
            (int)minMaxAnimals.x,
            (int)minmaxItems.x,
            (int)minmaxTrophies.x,
            (int)minmaxPaintings.x,
            (int)minmaxGifts.x,
            (int)minmaxRack.x,
            -12
        };

        int[] max = new int[]
        {
            (int)minMaxAnimals.y,
            (int)minmaxItems.y,
            (int)minmaxTrophies.y,
            (int)minmaxPaintings.y,
            (int)minmaxGifts.y,
            (int)minmaxRack.y,
            8
        };

        return new Vector2(Mathf.Abs(min.Min()), Mathf.Abs(max.Max()));
    }

    /// <summary>
    /// Uses babyAnimals only; adults are not part of the room extent.
    /// </summary>
    private Vector2 GetBabyAnimalsMinMax()
    {
        float min = 0;
        float max = 0;

        foreach (var baby in babyAnimals)
        {
            min = Mathf.Min(min, baby.transform.position.x);
            max = Mathf.Max(max, baby.transform.position.x);
        }
        return new Vector2(min, max);
    }
    
    /// <summary>
    /// Order matters: trash is restored first, display items are shown before gifts so item gifts
    /// can find their items, animals are loaded before the trash amount that depends on their
    /// count, and ExtendRoom runs last so the walls cover everything loaded.
    /// </summary>
    private void LoadData()
    {
        string jsonTrash = SavedData.GetJSON("TrashList");
        if (jsonTrash != null)
        {
            listTrash = JsonUtility.FromJson<TrashList>(jsonTrash);
            for (int i = 0, l = listTrash.list.Count; i < l; i++)
            {
                Vector3 pos = Vector3.zero;
                pos.x = listTrash.list[i].x;
                pos.z = Mathf.Min(listTrash.list[i].z, 0f, 9f);
                pos = ApplyPosRestrictions(pos);
                // Coins keep the saved height (stored by CreateCoinInstance) because they can rest
                // above the floor; all other trash is put back on the floor line from its z.
                if (listTrash.list[i].type != (byte) TrashType.Coin)
                {
                    pos.y = GetYFromZ(pos.z);
                }
                else
                {
                    pos.y = listTrash.list[i].y;
                }

                // The stored type byte is used directly as the index into prefabsTrash, so the
                // saved list and the prefab order must stay in step.
                var go = Instantiate(prefabsTrash[listTrash.list[i].type], pos, Quaternion.identity, gameParent);
                var tb = go.GetComponent<TrashBehaviour>();
                tb.trashData = listTrash.list[i];
                listTrash.list[i].go = go;
            }
        }

        ItemsDisplay.instance.DisplayItems();

        if (newPainting > -1)
        {
            Vector3 pos = Vector3.zero;
            pos.x = paintings[newPainting].transform.position.x;
        }

        string jsonGifts = SavedData.GetJSON("GiftList");
        if (jsonGifts != null)
        {
            listGifts = JsonUtility.FromJson<GiftList>(jsonGifts);
            for (int i = 0; i < listGifts.list.Count; i++)
            {
                Vector3 pos = Vector3.zero;
                pos.x = listGifts.list[i].x;
                pos.z = listGifts.list[i].z;
                pos.y = GetYFromZ(pos.z);

                var _toy = ItemsDisplay.instance.GetDisplayItemByLevel(listGifts.list[i].giftIndex);
                // A saved item-level gift is snapped back in front of its item and its index
                // rewritten from the item; another gift with no saved x but a matching item is
                // snapped too, with its index left as saved.
                if (_toy != null && listGifts.list[i].type == (byte)GiftboxType.ItemLevel) // for gifts/locked toys that have been deleted (hardcoded data accuracy fix)
                {
                    pos.x = _toy.transform.position.x;
                    pos.z = _toy.transform.position.z - 0.2f;
                    pos.y = _toy.transform.position.y;
                    listGifts.list[i].giftIndex = (byte)ItemsDisplay.instance.GetToyGiftIndexByItem(_toy);
                }
                else if (pos.x == 0 && _toy != null) // no saved positions (hardcoded data accuracy fix)
                {
                    pos.x = _toy.transform.position.x;
                    pos.z = _toy.transform.position.z - 0.2f;
                    pos.y = _toy.transform.position.y;
                }

                if (pos.y > maxGiftY)
                {
                    pos.y = maxGiftY;
                    pos.z = GetZFromY(maxGiftY);
                }

                var go = Instantiate(prefabGiftCoins, pos, Quaternion.identity, gameParent);
                var gb = go.GetComponent<Giftbox>();
                gb.type = (GiftboxType)listGifts.list[i].type;
                gb.giftCoinsAmount = listGifts.list[i].coinAmount;
                gb.giftData = listGifts.list[i];
                listGifts.list[i].go = go;

                // The camera is clamped to each restored gift in turn, so it ends up on the last
                // gift in the list.
                ExtendRoom();

                float camW = gameCamera.orthographicSize * gameCamera.aspect;
                Vector3 campos = gameCamera.transform.position;
                campos.x = Mathf.Clamp(pos.x, -roomWidthLeft + camW, roomWidthRight - camW);
                gameCamera.transform.position = campos;
            }
        }

        animalId = SavedData.GetInt("AnimalId", 0);

        uiGames.SetActive(SavedData.GetInt("GamesUnlocked", 0) == 1);

        shopController.RefreshShop();
        // An item counts as owned when its "Shop" plus name flag is 1; its price button is hidden
        // so it cannot be bought again.
        foreach (var so in instance.selectedShopItems)
        {
            if (SavedData.GetInt("Shop" + so.name, 0) == 1)
            {
                if (so.priceButton != null)
                {
                    so.priceButton.gameObject.SetActive(false);
                }

                so.owned = true;
            }
        }

        // Builds on the test channel start with 1000 coins whenever the balance is 0.
        if (Common.CHANNEL_TEST && SavedData.GetInt("Coins", 0) == 0)
        {
            SavedData.SetInt("Coins", 1000);
        }

        coinsBar.value = SavedData.GetInt("Coins", 0);
        coinsBar.text.text = coinsBar.value.ToString();

        LoadAllAnimals();

        TryInitClothesRack();

        ExtendRoom();

        // The matching machine is rebuilt at its saved position and given a Saveable with the same
        // key so that position keeps being stored.
        if (SavedData.GetInt("MatchingMachine", 0) == 1)
        {
            var pos = GetPosition("MatchingMachine");
            var go = Instantiate(prefabMatchingMachine, pos, Quaternion.identity, gameParent);
            machine = go.GetComponent<Machine>();
            go.AddComponent<Saveable>().key = "MatchingMachine";
        }

        // With no saved time the default is now, so a first run adds no offline trash.
        DateTime lastTime = DateTime.Parse(SavedData.GetString("LastTime", DateTime.Now.ToString()));
        // Cap on trash in the room: 5 for zero or one adult, 8 for two, 10 for three, and the
        // adult count plus 8 from four up.
        int maxTrash = 5;
        if (animals.Count == 2)
        {
            maxTrash = 8;
        }
        else if (animals.Count == 3)
        {
            maxTrash = 10;
        }
        else if (animals.Count >= 4)
        {
            maxTrash = animals.Count + 8;
        }

        // One piece per adult for every full 5 minutes away, capped, minus what is already there.
        // Example: two adults away 20 minutes give 4 × 2 = 8, capped at 8, minus 3 existing = 5
        // new pieces; a negative result skips the loop.
        int trashNumber = Mathf.Min(maxTrash,
                Mathf.FloorToInt((float)(DateTime.Now.Subtract(lastTime).TotalSeconds / 300d))
                * animals.Count) /*5 minutes per unicorn*/
            - listTrash.list.Count;
        for (int i = 0; i < trashNumber; i++)
        {
            // Picks among all prefabs except the coin: the upper bound is exclusive, and any index
            // at or past the coin's slot is shifted up by one. Example: with five prefabs and the
            // coin at index 2, draws 0 to 3 map to 0, 1, 3 and 4.
            int r = UnityEngine.Random.Range(0, prefabsTrash.Length - 1);
            if (r >= (int)TrashType.Coin)
                r++; //avoid coin

            Vector3 pos = new Vector3(UnityEngine.Random.Range(-roomWidthLeft + 1f, roomWidthRight - 1f), 0f,
                UnityEngine.Random.Range(-4f, -0.9f));
            pos = ApplyPosRestrictions(pos);
            pos.y = GetYFromZ(pos.z);
            GameObject go = Instantiate(prefabsTrash[r], pos, Quaternion.identity, gameParent);
            TrashData td = new TrashData(go.transform.position.x, go.transform.position.z, (byte)r);
            var tb = go.GetComponent<TrashBehaviour>();
            tb.trashData = td;
            listTrash.list.Add(td);
            SaveTrash();
        }

        // Written after the offline trash is added so the same absence is not counted again on the
        // next load.
        SavedData.SetString("LastTime", DateTime.Now.ToString());

        ExtendRoom();
        
        AdjustAnimalPosBasedOnRoomBoundaries();
    }

    /// <summary>
    /// Adults left outside the walls by a narrower room are moved to 1 unit inside the nearer wall
    /// and then pass through the zone limits; animals inside the walls are not touched.
    /// </summary>
    private void AdjustAnimalPosBasedOnRoomBoundaries()
    {
        Vector2 _MinMaxX = new Vector2(leftWall.position.x + 1, rightWall.position.x - 1);
        foreach (var animal in animals)
        {
            if (animal.lifeType == AnimalLifeTypes.Adult)
            {
                Vector3 animalPos = animal.transform.position;
                if (animalPos.x < _MinMaxX.x)
                {
                    animal.transform.position = ApplyPosRestrictions(new Vector3(_MinMaxX.x, animalPos.y, animalPos.z));
                }
                else if (animalPos.x > _MinMaxX.y)
                {
                    animal.transform.position = ApplyPosRestrictions(new Vector3(_MinMaxX.y, animalPos.y, animalPos.z));
                }
            }
        }
    }

    /// <summary>
    /// One saved slot per unicorn type, keyed by the type's name; the loop runs over every name in
    /// the enum.
    /// </summary>
    private void LoadAllAnimals()
    {
        for (int i = 0; i < Enum.GetNames(typeof(UnicornTypes)).Length; i++)
        {
            TryLoadSingleUnicorn(i);
        }
    }

    private void TryLoadSingleUnicorn(int unicornType)
    {
        // The saved value is the life type as an int, and -1 means the type is not owned. Life
        // types up to Baby are rebuilt as baby objects and the rest as adults, so this depends on
        // the order of the life type enum.
        int lifeType = SavedData.GetInt(((UnicornTypes)unicornType).ToString(), -1);
        if (lifeType >= 0)
        {
            AnimalData animalData =
                new AnimalData(unicornType, (AnimalLifeTypes)lifeType);
            Vector3 pos;
            if (lifeType <= (int)AnimalLifeTypes.Baby)
            {
                pos = GetPositionOfAnimalByType(unicornType, false);
                LoadBaby(animalData, pos);
            }
            else
            {
                pos = GetPositionOfAnimalByType(unicornType, true);
                LoadAdult(pos, Quaternion.identity, gameParent, animalData, true);
            }
        }
    }

    /// <summary>
    /// Picks the prefab by unicorn category, with Null falling back to the small one. With forced
    /// set the animal gets a Saveable and its type and life type are passed in as flags for it to
    /// use later; otherwise Init receives the data straight away. Either way it is registered
    /// through AddNewAnimal and the room is resized.
    /// </summary>
    public BaseAnimalBehaviour LoadAdult(Vector3 position, Quaternion rotation, Transform parent, AnimalData data, bool forced)
    {
        GameObject p = prefabSmallUnicorn;
        UnicornCategory unicornCategory = AnimalData.GetUnicornTypeFromAnimalType(data.type);
        switch (unicornCategory)
        {
            case UnicornCategory.Small:
                p = prefabSmallUnicorn;
                break;

            case UnicornCategory.Tall:
                p = prefabTallUnicorn;
                break;

            case UnicornCategory.Flying:
                p = prefabFlyingUnicorn;
                break;

            case UnicornCategory.Null:
                p = prefabSmallUnicorn;
                break;
        }

        BaseAnimalBehaviour b = Instantiate(p, position, rotation, parent).GetComponent<BaseAnimalBehaviour>();

        if (forced)
        {
            b.gameObject.AddComponent<Saveable>().key = ((UnicornTypes)data.type).ToString();
            b.forceInit = true;
            b.initAs = data.type;
            b.lifeType = data.lifeType;
            // When the loaded animal is the one waiting for the new-item effect, the camera is
            // clamped to it, the effect plays once and the marker is cleared.
            if (recipientAnimal == data.type)
            {
                #region #CameraScrollToNewHatch

                float camWidth = gameCamera.orthographicSize * gameCamera.aspect;
                Vector3 campos = gameCamera.transform.position;
                campos.x = Mathf.Clamp(position.x, -roomWidthLeft + camWidth, roomWidthRight - camWidth);
                gameCamera.transform.position = campos;

                #endregion

                recipientAnimal = -1;
                b.ShowHatReceiveFX();
            }
        }
        else
        {
            b.Init(data);
        }

        b.InitStart();
        AddNewAnimal(b);
        ExtendRoom();
        return b;
    }
    
    public void StoreInitialized()
    {
        RestoreNoAds();
        SetNoAdsPrice();
    }

    private void LoadBaby(AnimalData data, Vector3 pos)
    {
        // Restores the id saved by SpawnBaby under the type name plus "Number", or 0 if it was
        // never saved. A Null category leaves the small baby prefab in place.
        data.id = SavedData.GetInt(((UnicornTypes) data.type) + "Number", 0);
        GameObject p = prefabSmallUnicornBaby;
        UnicornCategory unicornCategory = AnimalData.GetUnicornTypeFromAnimalType(data.type);
        switch (unicornCategory)
        {
            case UnicornCategory.Small:
                p = prefabSmallUnicornBaby;
                break;
            case UnicornCategory.Tall:
                p = prefabTallUnicornBaby;
                break;
            case UnicornCategory.Flying:
                p = prefabFlyingUnicornBaby;
                break;
            case UnicornCategory.Null:
                break;
        }
        var go = Instantiate(p, pos, Quaternion.identity, gameParent);
        go.GetComponent<BaseBabyBehaviour>().SetAnimalData(data);
        go.AddComponent<Saveable>().key = ((UnicornTypes)data.type).ToString();
    }

    /// <summary>
    /// Adults are held between z -2 and 1 before the zone limits apply; babies keep their saved
    /// depth. y is then put on the floor line for the final z.
    /// </summary>
    private Vector3 GetPositionOfAnimalByType(int animalType, bool isAdult)
    {
        Vector3 pos = GetPosition(((UnicornTypes) animalType).ToString());
        if (isAdult)
        {
            pos.z = Mathf.Clamp(pos.z, -2, 1);
        }
        pos = ApplyPosRestrictions(pos);
        pos.y = GetYFromZ(pos.z);
        return pos;
    }


    /// <summary>
    /// Every zone whose x range (inclusive) contains pos.x caps z, and the tightest cap wins.
    /// Example: zones over -5..5 with maxZ 0 and 0..10 with maxZ -1 turn x 2, z 0.5 into z -1;
    /// outside every zone the position is returned unchanged.
    /// </summary>
    private Vector3 ApplyPosRestrictions(Vector3 pos)
    {
        var results = spawnRestrictions.Where(r => r.minMaxX.x <= pos.x && r.minMaxX.y >= pos.x).ToList();
        if (results.Count == 0)
        {
            return pos;
        }
        pos.z = Mathf.Min(pos.z, results.Min(r2 => r2.maxZ));
        return pos;
    }

    /// <summary>
    /// Developer buttons stacked up the right edge of the screen, drawn only while devMenu is set.
    /// </summary>
    private void OnGUI()
    {
        if (devMenu)
        {
            if (GUI.Button(new Rect(Screen.width - 200f, Screen.height - 100f, 200f, 90f), "Spawn Next kPOPsie"))
            {
                // Steps through unicorn types one per press, adding an adult and saving it only if
                // that type is not already owned; the counter wraps to 0 after the last type.
                if (!AnimalExists(((UnicornTypes) animalCounter).ToString()) &&
                    animalCounter < Enum.GetNames(typeof(UnicornTypes)).Length)
                {
                    LoadAdult(Vector3.zero, Quaternion.identity, gameParent,
                        new AnimalData(animalCounter, AnimalLifeTypes.Adult), true);
                    SavedData.SetInt(((UnicornTypes) animalCounter).ToString(), (int)AnimalLifeTypes.Adult);
                }

                animalCounter++;
                if (animalCounter == Enum.GetNames(typeof(UnicornTypes)).Length)
                {
                    animalCounter = 0;
                }
            }

            if (GUI.Button(new Rect(Screen.width - 200f, Screen.height - 200f, 200f, 90f), "Delete Data"))
            {
                SavedData.Clear();
                Application.Quit();
            }

            if (GUI.Button(new Rect(Screen.width - 200f, Screen.height - 300f, 200f, 90f), "Add 20 coins"))
            {
                coinsBar.AddCoins(20, gameCamera.ScreenToWorldPoint(transform.position));
            }

            if (GUI.Button(new Rect(Screen.width - 200f, Screen.height - 400f, 200f, 90f), "Toggle UI"))
            {
                canvas.gameObject.SetActive(!canvas.gameObject.activeSelf);
            }

            if (GUI.Button(new Rect(Screen.width - 200f, Screen.height - 500f, 200f, 90f),
                $"Turn off dev options for {devOptionsTime}s"))
            {
                StartCoroutine(TurnOnDevOptions());
            }

            if (GUI.Button(new Rect(Screen.width - 200f, Screen.height - 600f, 200f, 90f), "Unlock All Toys"))
            {
                UnlockAllToys();
            }
        }
    }

    /// <summary>
    /// Hides the developer buttons for devOptionsTime seconds and then shows them again.
    /// </summary>
    private IEnumerator TurnOnDevOptions()
    {
        devMenu = false;
        yield return new WaitForSeconds(devOptionsTime);
        devMenu = true;
    }

    private void TryInitClothesRack()
    {
    }

    private void InitClothesRackGift()
    {
        if (SavedData.GetInt("ClothesRackUnlocked", 0) == 0)
        {
            SavedData.SetInt("ClothesRackUnlocked", 1);
        }
    }

    /// <summary>
    /// Coins are kept in the trash list with their height, which LoadData uses to put coins back at
    /// the same height instead of on the floor.
    /// </summary>
    public GameObject CreateCoinInstance(Vector3 pos)
    {
        byte type = (byte)TrashType.Coin;

        GameObject go = Instantiate(prefabsTrash[type], pos, Quaternion.identity, gameParent);
        TrashData td = new TrashData(go.transform.position.x, go.transform.position.z, type);
        td.y = pos.y;
        var tb = go.GetComponent<TrashBehaviour>();
        tb.trashData = td;
        listTrash.list.Add(td);
        SaveTrash();
        return go;
    }

    public void DebugExit()
    {
        Application.Quit();
    }

    public void DebugCheckPass()
    {
        if (debugPass.text == "")
        {
            DebugMode(true);
        }
        else
        {
            debugPass.gameObject.SetActive(false);
            DebugMode(false);
        }
    }

    public void DebugMode(bool _value)
    {
        debugObj.SetActive(_value);
        debugPass.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs after every Awake in the scene; channel checks swap the intro logo for one sliding down
    /// 500 units over one second, or hide the health notice.
    /// </summary>
    private void Start()
    {
        #region HUAWEI

        if (WJUtils.GetChannelName() == "HUAWEI_GAME")
        {
            GameObject.Find("Intro").transform.Find("Logo").gameObject.SetActive(false);
            LogoHUAWEI.gameObject.SetActive(true);
            LogoHUAWEI.transform.localPosition = LogoHUAWEI.transform.localPosition + new Vector3(0, 500, 0);
            LogoHUAWEI.transform.DOLocalMove(LogoHUAWEI.transform.localPosition + new Vector3(0, -500, 0), 1);
        }

        if (WJUtils.GetChannelName() == "HUAWEI")
        {
            HealthNotice.SetActive(false);
        }

        #endregion

        animalCounter = 0;
        if (Debug.isDebugBuild)
        {
            emergencyDebugExit.SetActive(true);
        }

        #region Variables Init

        SetDraggableItemsInitPos();
        firstRun = false;

        #endregion

        #region Shop Data Init

        // The unicorn items are the only shop set, so selectedShopItems points at the same array.
        selectedShopItems = unicornShopItems;

        #endregion

        uiMenu.SetActive(true);

        // inGame is static and survives scene loads, so when this scene loads again with it still
        // set, the room is rebuilt at once with no menu or fade-in wait.
        if (inGame)
        {
            gameStarted = true;
            GameStarted();
        }

        ScaleByZ.offs = 0;

        Application.targetFrameRate = 60;
        timeBetweenAnimalInteraction = _timeBetweenAnimalInteraction;
        animalInteractionCountdown = timeBetweenAnimalInteraction;

        // Setting isOn may run the toggle handlers; skipSound is still true here so any such call
        // applies the saved volume without a click.
        toggleMusic.isOn = PlayerPrefs.GetInt("Music", 1) == 1;
        toggleSFX.isOn = PlayerPrefs.GetInt("SFX", 1) == 1;

        if (SavedData.HasKey("MatchingMachineUnlocked"))
        {
            matchingMachineUnlocked = SavedData.GetInt("MatchingMachineUnlocked", 0) == 1;
        }

        skipSound = false;
        StoreInitialized();
    }

    /// <summary>
    /// Raises the CoinGiftActive flag if a coin gift box already sits under gameParent, so a reward
    /// gift is not added next to it.
    /// </summary>
    public void CheckIfGiftExists()
    {
        for (int i = 0; i < gameParent.childCount; i++)
        {
            if (gameParent.GetChild(i).GetComponent<Giftbox>() != null &&
                gameParent.GetChild(i).GetComponent<Giftbox>().type == GiftboxType.Coins &&
                SavedData.GetInt("CoinGiftActive", 0) != 1)
            {
                SavedData.SetInt("CoinGiftActive", 1);
            }
        }
    }

    /// <summary>
    /// Whole seconds since the Unix epoch in UTC; the exit time and the reward check both use this
    /// value.
    /// </summary>
    private static int GetTime()
    {
        DateTime _epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        return (int)(System.DateTime.UtcNow - _epochStart).TotalSeconds;
    }
    private void OnApplicationQuit()
    {
        AddHatchNotification();
        SavedData.SetInt("appExitTime", GetTime());
        SavedData.Save();
    }

    /// <summary>
    /// Besides the saved data, removes up to four picture files named Picture0.png to Picture3.png
    /// from persistent storage.
    /// </summary>
    public void ClearData()
    {
        SavedData.Clear();
        for (int i = 0; i < 4; i++)
        {
            string path = Application.persistentDataPath + "/Picture" + i +".png"; 
            if (System.IO.File.Exists(path))
            {
                System.IO.File.Delete(path);
            }
        }
    }

    private void GameStopped()
    {
        SavedData.Save();

        uiDecorate.SetActive(false);
        uiNoDecorate.SetActive(true);
        gameParent.gameObject.SetActive(true);

        // The child count is read once before the loop; Destroy takes effect at the end of the
        // frame, so indices stay valid while the loop runs.
        for (int i = gameParent.childCount, j = 0; j < i; j++) //destroy all in-game objects
        {
            Destroy(gameParent.GetChild(j).gameObject);
        }

        uiMenu.SetActive(true);
        uiGame.SetActive(false);
        // Reloading the game scene brings back the start menu; inGame was already cleared by
        // Update.
        SceneManager.LoadScene((int)Scenes.Game);
    }

    private void GameStarted()
    {
        BannerLogic.ShowBanner(Common.AdsPosition.Top, false);

        if (PlayerPrefs.GetInt("gameLaunched") != 1)
        {
            PlayerPrefs.SetInt("gameLaunched", 1);
        }

        moreGameButton.transform.SetParent(uiGame.transform);

        uiMenu.SetActive(false);
        uiGame.SetActive(true);
        
        // Trophies are set up before LoadData because room width, computed there, reads the trophy
        // positions.
        InitializeTrophies();
        LoadData();
        TryCreateCoinRewardGift();
        InitializePaintings();
        TryStartTutorial();
        Debug.LogError(WJUtils.IsInAppPurchased(StoreTemplate.Tem("Eggs").IapId));
        // When the egg bundle has been bought, the store button is hidden and the two bundle
        // animals are spawned shortly after; each spawn checks its own flag, so calling them on
        // every start adds each animal only once.
        if (WJUtils.IsInAppPurchased(StoreTemplate.Tem("Eggs").IapId))
        {
            Debug.LogError("???????????????????????????????");
            storeButton.SetActive(false);
            Invoke("SpawnAnimalPegasieAmethyst",0.05f);
            Invoke("SpawnAnimalTallWavy",0.1f);
        }

        if (WJUtils.GetChannelName() != "HUAWEI")
        {
            storeButton.SetActive(false);
        }
    }

    /// <summary>
    /// A room with no adults and no babies gets a free small blue egg so play can begin.
    /// </summary>
    private void TryStartTutorial()
    {
        if (babyAnimals.Count == 0 && animals.Count == 0)
        {
            SpawnBaby(new SpawnData(){animalType = (int)UnicornTypes.SmallBlue, spawnType = SpawnType.Animal, prefab = instance.prefabSmallUnicornBaby});
        }
    }

    private void InitializePaintings()
    {
        foreach (var p in paintings)
        {
            p.InitPainting();
        }

        // After a new painting has been set, the camera moves to it, a star effect plays in front
        // of it, and the marker goes back to -1 so this happens once.
        if (newPainting > -1)
        {
            #region #CameraScrollToNewHatch

            float camWidth = gameCamera.orthographicSize * gameCamera.aspect;
            Vector3 campos = gameCamera.transform.position;
            campos.x = Mathf.Clamp(paintings[newPainting].transform.position.x, -roomWidthLeft + camWidth,
                roomWidthRight - camWidth);
            gameCamera.transform.position = campos;

            #endregion

            Instantiate(prefabFXStars,
                new Vector3(paintings[newPainting].transform.position.x, paintings[newPainting].transform.position.y, 6f),
                Quaternion.identity);
            newPainting = -1;
            SoundController.instance.PlaySound(Sounds.BoxOpen);
        }
    }

    private void InitializeTrophies()
    {
        trophies.InitTrophies();

        // The saved flag asks for the camera to focus on the newest trophy, at index trophieLevel
        // - 1, and is cleared after the effect plays.
        if (SavedData.GetInt("scrollToTrophy", 0) == 1)
        {
            #region #CameraScrollToNewHatch

            float camWidth = gameCamera.orthographicSize * gameCamera.aspect;
            Vector3 campos = gameCamera.transform.position;
            campos.x = Mathf.Clamp(trophies.trophies[trophies.trophieLevel - 1].transform.position.x,
                -roomWidthLeft + camWidth, roomWidthRight - camWidth);
            gameCamera.transform.position = campos;

            #endregion

            Instantiate(prefabFXStars, trophies.trophies[trophies.trophieLevel - 1].transform.position, Quaternion.identity);
            SavedData.SetInt("scrollToTrophy", 0);
            SoundController.instance.PlaySound(Sounds.BoxOpen);
        }
    }

    /// <summary>
    /// If no coin gift exists and at least an hour (3600 seconds) passed since the saved exit time,
    /// a coin gift is added and the time reset; with no saved exit time the difference is 0 and
    /// nothing happens.
    /// </summary>
    private void TryCreateCoinRewardGift()
    {
        CheckIfGiftExists();
        int timeNow = GetTime();
        int timeAppExit = SavedData.GetInt("appExitTime", timeNow);
        if (timeNow - timeAppExit >= COIN_REWARD_AFTER_TIME && SavedData.GetInt("CoinGiftActive", 0) != 1)
        {
            CreateGift(GiftboxType.Coins, false, Vector3.zero);
            SavedData.SetInt("appExitTime", GetTime());
        }
    }

    /// <summary>
    /// Raises the fade by twice the frame time, so going from 0 to black takes about half a second;
    /// returns true once fully black so the caller can switch scenes.
    /// </summary>
    private bool FadeOut()
    {
        if (GlobalMessage.IsActive())
        {
            GlobalMessage.Hide();
        }

        fade += Time.deltaTime * 2f;
        imgFade.color = new Color(0f, 0f, 0f, fade);
        if (fade >= 1f)
            return true;

        return false;
    }

    /// <summary>
    /// Not shown when ads are off; the stored reference means only one such popup exists at a time,
    /// and it is moved under the fade image's front position.
    /// </summary>
    public void OpenWatchAdGetCoinsPopUp()
    {
        if (unlockAll || noAds)
        {
            return;
        }
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        if (watchAdGetCoinsPopup != null)
        {
            return;
        }
        watchAdGetCoinsPopup = CreatePopup(Popups.WatchAdGetCoins).GetComponent<PopupController>();
        imgFade.transform.SetAsLastSibling();
        DeactivateNoDecorateGroup();
        AnalyticsWrapper.TrackEventOnce("ClickedAddCoins", "Clicked Add Coins");
    }

    public void OpenWatchAdToSpeedUpPopUp(BaseBabyBehaviour _egg)
    {
        if (unlockAll || noAds)
        {
            return;
        }
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        if (watchAdToSpeedupPopup != null)
        {
            return;
        }
        watchAdToSpeedupPopup = CreatePopup(Popups.AdSkipEggHatching).GetComponent<PopupController>();
        imgFade.transform.SetAsLastSibling();
        watchAdToSpeedupPopup.SetAnimalBaby(_egg);
        DeactivateNoDecorateGroup();
    }

    public void DeactivateNoDecorateGroup()
    {
        ResetDraggableItems();
        shopController.newItemNotification.Hide();
        gamesManager.gamesNotification.Hide();
    }

    public void ActivateNoDecorateGroup()
    {
        shopController.CanPurchaseNewEgg();
        gamesManager.TryShowNotification();
    }

    /// <summary>
    /// The prefab is chosen by the popup enum's value as an array index. A custom coin amount is
    /// stored on the controller and also written into the Text on the first child of its first
    /// child.
    /// </summary>
    public GameObject CreatePopup(Popups popup, BaseBabyBehaviour abb = null, Machine machine = null, int customCoins = -1)
    {
        var popupController = Instantiate(prefabsPopup[(int) popup]).GetComponent<PopupController>();

        popupController.transform.SetParent(canvas.transform, false);

        if (abb != null)
        {
            popupController.abb = abb;
        }

        if (machine != null)
        {
            popupController.machine = machine;
        }

        if (customCoins != -1)
        {
            popupController.bonusCoinsReward = customCoins;
            popupController.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = customCoins.ToString();
        }

        return popupController.gameObject;
    }

    /// <summary>
    /// The milk bottle appears, after a delay, only while at least one newborn has hatched;
    /// otherwise it is hidden.
    /// </summary>
    public void ActivateMilkBottleUI()
    {
        if (newbornsHatched.Count > 0)
            uiMilkBottle.GetComponent<ItemMilkBottle>().ShowWithDelay();
        else
            uiMilkBottle.GetComponent<ItemMilkBottle>().Hide();
    }

    public static void SetBabyCollidersActive(bool _value)
    {
        foreach (var _baby in instance.babyAnimals)
        {
            CircleCollider2D _col = _baby.GetComponentInChildren<CircleCollider2D>();
            if (_col != null)
            {
                _col.enabled = _value;
            }
        }
    }


    private void AddHatchNotification()
    {
    }

    /// <summary>
    /// Each frame: handles the back key, keeps the saved LastTime fresh while in the room, unlocks
    /// the matching machine at two adults, and then runs at most one of: leaving the room, opening
    /// a mini-game, entering the room, or fading in.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Menu))
        {
            WJUtils.CallAction_Void((int)XDLib.Common.CallNativeAction.ClickBack, "");
        }


        if (PlayerPrefs.GetInt("ShopPegasieAmethyst") == 1 && PlayerPrefs.GetInt("ShopTallWavy") == 1)
        {
            storeButton.gameObject.SetActive(false);
        }

        if (inGame)
        {
            saveTimeTimer -= Time.deltaTime;
            if (saveTimeTimer <= 0f)
            {
                saveTimeTimer = 1f;

                SavedData.SetString("LastTime", DateTime.Now.ToString());
            }
        }
        else
        {
            transformPlayButton.localScale = Vector3.one * (1f + Mathf.Sin(Time.time * 4f) * 0.1f);
        }

        // Happens once: the persisted flag stops later frames and later runs from creating another
        // machine gift.
        if (!matchingMachineUnlocked && animals.Count >= 2)
        {
            matchingMachineUnlocked = true;
            SavedData.SetInt("MatchingMachineUnlocked", 1);
            CreateGift(GiftboxType.MatchingMachine, true, Vector3.zero);
        }

        animalInteractionCountdown -= Time.deltaTime;

        // Food can only be dragged out while at least one adult exists.
        uiFoodBox.gameObject.SetActive(animals.Count > 0);


        // Leaving the room comes first, then opening a mini-game, then entering the room; the
        // final branch only fades the screen back in.
        if (goBack)
        {
            if (FadeOut())
            {
                WJUtils.HideAds();

                inGame = false;
                goBack = false;
                gameStarted = false;

                GameStopped();
            }
        }
        else if (playScene > 0)
        {
            if (FadeOut())
            {
                WJUtils.HideAds();

                SceneManager.LoadScene(playScene);
                Common.ShowChartBoostOutGame();
                // Opening any mini-game ends tutorial mode for good by saving the tutorial flag.
                if (SavedData.GetInt("tutorialMode", 0) == 0)
                {
                    tutorialMode = false;
                    SavedData.SetInt("tutorialMode", 1);
                }
            }
        }
        else if (inGame == false && gameStarted)
        {
            if (FadeOut())
            {
                if (PlayerPrefs.GetInt("SecondLaunched") == 1 && WJUtils.GetChannelName() == "HUAWEI_GAME")
                {
                    Common.ShowChartBoostOutGame();
                }
                inGame = true;
                gameStarted = false;

                GameStarted();
            }
        }
        else
        {
            if (inGame == false && (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Menu)))
            {
                WJUtils.CallAction_Void((int)XDLib.Common.CallNativeAction.ClickBack, "");
            }

            if (fade > 0)
            {
                fade -= Time.deltaTime * 2f;
            }

            imgFade.color = new Color(0f, 0f, 0f, fade);
        }
    }

    /// <summary>
    /// The first caller after the countdown reaches zero gets true and restarts the wait; every
    /// other call in that wait gets false, so at most one animal interaction starts per interval.
    /// </summary>
    public static bool AnimalsCanInteract()
    {
        if (animalInteractionCountdown <= 0)
        {
            animalInteractionCountdown = timeBetweenAnimalInteraction;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Checks only x against the main camera's half width; height and depth are ignored.
    /// </summary>
    public static bool ObjectIsInCameraView(GameObject obj)
    {
        float _camHalfWidth = Camera.main.orthographicSize * Camera.main.aspect;
        return obj.transform.position.x >= Camera.main.transform.position.x - _camHalfWidth &&
               obj.transform.position.x <= Camera.main.transform.position.x + _camHalfWidth;
    }

    /// <summary>
    /// An adult within 4 units of a ball that is still interesting heads for the ball; otherwise it
    /// picks a random spot 2 units inside the walls with z between -2 and 1.85. The Vector2 holds x
    /// and z, not x and y.
    /// </summary>
    public static Vector2 NewDestinationForAnimal(BaseAnimalBehaviour animal)
    {
        if (instance.ball != null && instance.ball.interestTimer > 0f &&
            Vector3.Distance(instance.ball.transform.position, animal.transform.position) < 4f)
            return new Vector2(instance.ball.transform.position.x, instance.ball.transform.position.z);
        else
            return new Vector2(
                UnityEngine.Random.Range(-instance.roomWidthLeft + 2f, instance.roomWidthRight - 2f),
                UnityEngine.Random.Range(-2f, 1.85f));
    }

    /// <summary>
    /// Moves in a straight line from start to end and adds an arc that is 0 at both ends and peaks
    /// at height halfway.
    /// </summary>
    public static Vector3 Parabola(Vector3 start, Vector3 end, float height, float t)
    {
        var arcHeight = ParabolaHelper(t, height);

        var mid = Vector3.Lerp(start, end, t);

        return new Vector3(mid.x, arcHeight + Mathf.Lerp(start.y, end.y, t), mid.z);
    }

    /// <summary>
    /// Equals 4·height·x·(1 - x). Example: height 2 and x 0.25 give -0.5 + 2 = 1.5, and x 0.5 gives
    /// the full 2.
    /// </summary>
    private static float ParabolaHelper(float x, float height)
    {
        return -4 * height * x * x + 4 * height * x;
    }


    /// <summary>
    /// The animal's own collider is turned off during the point test so it does not find itself
    /// under the touch. Targets are tried in a fixed order: matching machine pods, demasking pod,
    /// then items with a Collideable, and last the older touchable types.
    /// </summary>
    public static void OnAnimalRelease(BaseAnimalBehaviour animal, DorvaraTouch _touch)
    {
        if (animal.CanInteract() == false)
        {
            return;
        }
        animal.touchableCollider.enabled = false;
        var coll = GetCollisionObject(_touch.pos);
        animal.touchableCollider.enabled = true;
        if (coll == null)
        {
            return;
        }

        if (TryInteractWithMatchingMachine(animal, coll))
        {
            return;
        }
        
        if (TryInteractingWithDemaskingMachine(animal, coll))
        {
            return;
        }

        if (!TryEquipItemNew(coll.GetComponent<Collideable>(), animal))
        {
            TryEquipItemOld(coll.GetComponentInParent<ITouchable>(), animal);
        }
    }

    private static bool TryInteractingWithDemaskingMachine(BaseAnimalBehaviour animal, GameObject coll)
    {
        if (instance.demaskingMachine != null
            && instance.demaskingMachine.gameObject.activeSelf &&
            coll.CompareTag("MachinePod") && animal.lifeType == AnimalLifeTypes.Adult &&
            coll.name == "pod_snap" &&
            !instance.demaskingMachine.IsPodOcupied())
        {
            instance.demaskingMachine.PutAnimalInPod(animal);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only adults fit, and only colliders named for the first or second pod; the machine's own
    /// answer decides whether the drop was used.
    /// </summary>
    private static bool TryInteractWithMatchingMachine(BaseAnimalBehaviour animal, GameObject coll)
    {
        if (instance.machine != null
            && instance.machine.gameObject.activeSelf &&
            coll.CompareTag("MachinePod") && animal.lifeType == AnimalLifeTypes.Adult)
        {
            if (coll.name == "pod1_snap")
            {
                return instance.machine.TryPutAnimalInPod(animal, Pod.First);
            }

            if (coll.name == "pod2_snap")
            {
                return instance.machine.TryPutAnimalInPod(animal, Pod.Second);
            }
        }
        return false;
    }

    /// <summary>
    /// A toy on the Collideable takes priority over a bed; for a bed, the animal takes the first
    /// empty seat and the call returns false when every seat is full.
    /// </summary>
    private static bool TryEquipItemNew(Collideable _collidable, BaseAnimalBehaviour _animal)
    {
        if (_collidable == null)
        {
            return false;
        }

        var _toy = _collidable.toy;
        if (_toy != null)
        {
            return _toy.EquipToy(_animal);
        }

        var bed = _collidable.bed;
        if (bed != null)
        {
            for (int i = 0, j = bed.timers.Length; i < j; i++)
            {
                if (bed.IsSeatEmpty(i))
                {
                    _animal.InitBedSeatData(i, true);
                    bed.BeginEquip(_animal);
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Unlike the newer path, a touchable that is both a toy and a bed is offered to both in turn.
    /// </summary>
    private static void TryEquipItemOld(ITouchable _touchable, BaseAnimalBehaviour _animal)
    {
        if (_touchable == null)
        {
            return;
        }

        var _toy = _touchable as ToyBase;
        if (_toy != null)
        {
            _toy.EquipToy(_animal);
        }

        var bed = _touchable as BedBehaviour;
        if (bed != null)
        {
            for (int i = 0, j = bed.timers.Length; i < j; i++)
            {
                if (bed.IsSeatEmpty(i))
                {
                    _animal.InitBedSeatData(i, true);
                    bed.BeginEquip(_animal);
                    return;
                }
            }
        }
    }

    public static GameObject GetCollisionObject(Vector3 pos)
    {
        Collider2D hit = Physics2D.OverlapPoint(pos);
        if (hit != null)
        {
            return hit.gameObject;
        }

        return null;
    }

    /// <summary>
    /// Treats the object's position as screen coordinates and its local scale as the box size in
    /// world units.
    /// </summary>
    public static GameObject GetOverlapBoxObj(GameObject _obj)
    {
        Collider2D hit = Physics2D.OverlapBox(instance.gameCamera.ScreenToWorldPoint(_obj.transform.position),
            _obj.transform.localScale, 0f);
        if (hit != null)
        {
            return hit.gameObject;
        }

        return null;
    }

    public void FinalizeUnlockNoAds()
    {
        SetIAPFade(0f);
        noAds = true;
        noAdsButton.SetActive(false);
        restorePurchase.SetActive(false);
        coinsBar.SetCoinbar(noAds);
    }

    /// <summary>
    /// The overlay blocks input only while it is visible, so a cleared overlay does not swallow
    /// touches.
    /// </summary>
    public void SetIAPFade(float _fadeValue)
    {
        IapFade.raycastTarget = false;
        if (_fadeValue != 0f)
        {
            IapFade.raycastTarget = true;
        }

        IapFade.color = new Color(0, 0, 0, _fadeValue);
    }

    internal void SetNoAdsPrice()
    {
        if (noAds) return;
        noAdsPriceText.text = Common.GetIapPrice("GetAll");
    }

    /// <summary>
    /// A callback tag of -1 is taken as a completed purchase; any other tag leaves ads on.
    /// </summary>
    public void BuyNoAds()
    {
        WJUtils.InAppPurchase(-1, StoreTemplate.Tem("GetAll").IapId, (int callbackTag, string callbackValue) =>
        {
            if (callbackTag == -1)
            {
                FinalizeUnlockNoAds();
            }
        });
    }

    public void RestoreNoAds()
    {
        if (WJUtils.IsInAppPurchased(StoreTemplate.Tem("GetAll").IapId))
        {
            FinalizeUnlockNoAds();
        }
    }

    public void OnStoreButtonClicked()
    {
        print("________________");
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        StorePopup.gameObject.SetActive(true);
        string _temp = Common.GetIapPrice("Eggs");
        if (_temp != null)
        {
            string _result = " 元";
            // Scans the price text from the end and puts each digit or dot in front, which keeps
            // their order and drops every other character before the fixed suffix. Example: a
            // price text "US$ 1.99" gives "1.99" followed by the suffix.
            for (int i = _temp.Length - 1; i >= 0; i--)
            {
                if (char.IsNumber(_temp[i]) || _temp[i] == '.')
                {
                    _result = _temp[i] + _result;
                }
            }
            storePrice.text = _result;
        }

        imgFade.transform.SetAsLastSibling();
        DeactivateNoDecorateGroup();
    }

    public void HideStorePopup()
    {
        StorePopup.gameObject.SetActive(false);
        ActivateNoDecorateGroup();
        popupActive = false;
        shopController.RefreshShop();
        shopController.CanPurchaseNewEgg();
    }

    /// <summary>
    /// Closes the store popup and spawns the two bundle animals 0.05 and 0.1 seconds later, so the
    /// second egg looks for a slot only after the first one is placed.
    /// </summary>
    public void SpanAnimal()
    {
        HideStorePopup();
        Invoke("SpawnAnimalPegasieAmethyst", 0.05f);
        Invoke("SpawnAnimalTallWavy", 0.1f);
    }

    private void SpawnAnimalPegasieAmethyst()
    {
        Debug.LogError("-------");
        foreach (var so in instance.unicornShopItems)
        {
            // The PlayerPrefs flag lets each bundle animal be spawned only once; Update hides the
            // store button once both flags are set.
            if (so.name == "PegasieAmethyst" && PlayerPrefs.GetInt("ShopPegasieAmethyst") != 1)
            {
                instance.SpawnBaby(so.spawnData);
                PlayerPrefs.SetInt("ShopPegasieAmethyst", 1);
            }
        }
    }

    private void SpawnAnimalTallWavy()
    {
        Debug.LogError("---*---");
        foreach (var so in instance.unicornShopItems)
        {
            if (so.name == "TallWavy" && PlayerPrefs.GetInt("ShopTallWavy") != 1)
            {
                instance.SpawnBaby(so.spawnData);
                PlayerPrefs.SetInt("ShopTallWavy", 1);
            }
        }
    }
}
