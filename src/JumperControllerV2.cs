/*
 * Runs an upward jumping minigame in which each tap makes the animal jump one row up and one
 * column left or right on a grid of platforms. The grid is generated a row at a time into a ring
 * buffer, and one column always holds a reachable path. Update drives a state machine. In GAMEPLAY
 * it moves the jump along and checks each landing for a gap, gift, coin or fake platform. FAILED
 * runs the fall and then opens a popup. WATCH_AD_TO_CONTINUE waits for a reward video before a
 * revive through PartialRestart. EXIT fades out and loads a scene. When the camera climbs far
 * enough, a floating-origin shift moves the camera, the animal, the grid and every registered
 * transform down together, and the row counters drop to match.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using CalneNor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EventSystem = UnityEngine.EventSystems.EventSystem;
using PointerEventData = UnityEngine.EventSystems.PointerEventData;
using RaycastResult = UnityEngine.EventSystems.RaycastResult;
using SavedData = CalneNor.SavedData;

public class JumperControllerV2 : MonoBehaviour
{
    public float jumperCamOffset = 4;
    /// <summary>
    /// Turns world height into the metres shown on checkpoint labels, for example 50 units * 10 =
    /// "500m".
    /// </summary>
    public float metric = 10f;
    public float platformDistance = 10f;
    public float jumperSmoothTime = 0.25f;
    public PopupController watchAdPopUp;
    public PopupController winPopUp;
    public PopupController losePopUp;
    public PopupController noAdsPopUp;
    public float firstOffset = 1;

    public float skyGradientMultiplier = 0.0001f;
    public float skyHeightMultiplier = 2;
    private float fade = 1f;


    /// <summary>
    /// Added to fallVelocity every second while the animal falls in the FAILED state.
    /// </summary>
    private float gravity = -8;
    /// <summary>
    /// Set in Awake; coins, effects and the game-over popup reach the controller through it.
    /// </summary>
    public static JumperControllerV2 instance;
    /// <summary>
    /// Camera target height: the highest animal height plus jumperCamOffset. It only rises, except
    /// when RepositionUpdate lowers it.
    /// </summary>
    public float jumperY;
    /// <summary>
    /// Column of the animal, from 0 to gridWidth - 1; GridX maps column 3 to x = 0.
    /// </summary>
    public int animalX = 3;
    public int gridWidth = 7;
    public int gridHeight = 5;
    public float platformWidth = 3;
    public float platformSpacing = 6;
    public float jumpSpeed = 2;
    /// <summary>
    /// Column of the guaranteed path for the next generated row; GenerateRow steps it one column
    /// left or right after each row.
    /// </summary>
    public int pathX = 3;

    /// <summary>
    /// Seconds spent in FAILED before ShowGameOverUI runs.
    /// </summary>
    float gameOverTime = 1;
    public float fallSpeed = 1;

    public GameObject btnLeft, btnRight;
    public EventSystem uiEventSystem;
    public GraphicRaycaster uiRaycaster;

    public GameObject prefabGameOverPopup;
    public GameObject uiProgress;
    public RectTransform rectProgress, rectAnimal, rectGiftBox;
    public Transform animal;
    public Camera gameCamera;
    public GameObject canvas;
    public GameObject prefabGiftBox, prefabCoin, prefabFXCoin, prefabFXCoins, prefabFXGiftBox;
    public GameObject prefabCheckpoint;

    public GameObject[] prefabsPlatform;

    public Transform[] checkpoints;
    Vector3 vel;

    public Transform canvasTransform;
    public GameObject prefabPopupComplete;
    public float smoothTime;
    public Slider sliderProgress;
    public Slider sliderCoins;
    public Transform transformSky;
    public Material matSky;
    public Gradient skyGradient;

    public GameObject textStartGame;
    public Image imgFade;
    public Text textScore;

    public float realJumperY;

    bool fell;

    public bool goBack;
    public bool retry;
    public GameObject backButton;

    public CoinsBar coinsBar;

    public float repositionDistance;
    public AudioClip clipCoin;
    public AudioClip clipGift;
    public AudioClip[] clipJump;

    public bool started;
    float fallVelocity;
    public bool checkpointReached;
    public int jumperLevel;
    public int[] levelDistances;
    public int coinsCollected;
    /// <summary>
    /// Transforms shifted down with each floating-origin move; JumperCoinV2 and JumperEffectV2 add
    /// themselves here.
    /// </summary>
    public List<Transform> transformsToReposition;
    /// <summary>
    /// Number of floating-origin shifts so far; adding chunkIndex * repositionDistance to a height
    /// gives the height before any shift.
    /// </summary>
    public int chunkIndex;

    public bool giftCollected;
    public JumperPlatformV2 currentPlatform;

    /// <summary>
    /// Grid row of the animal; each shift lowers it by gridHeight, so it can go negative.
    /// </summary>
    public int animalY;

    /// <summary>
    /// Ring buffer of gridHeight rows of gridWidth columns; a null entry is a gap the animal falls
    /// through.
    /// </summary>
    public Transform[][] gridPlatforms;
    /// <summary>
    /// Row number of the next row to generate, in shifted coordinates; it can go negative after a
    /// shift.
    /// </summary>
    public int gridIndex;
    /// <summary>
    /// Count of rows generated since Start, never shifted; gridTotalIndex - 7 is the score shown.
    /// </summary>
    public int gridTotalIndex;

    /// <summary>
    /// Progress through the current jump, from 0 at take-off to 1 at landing.
    /// </summary>
    float jumpTime;
    public bool jumping;
    public float jumpHeight;
    Vector3 jumpStart, jumpEnd;

    public bool falling;

    /// <summary>
    /// Row on which the gift is placed and past which no platforms are generated; 0 means no
    /// checkpoint.
    /// </summary>
    int checkpointIndex;

    /// <summary>
    /// Highest platform prefab index GenerateRow may use, read from saved data in Start.
    /// </summary>
    int introducedPlatforms;

    public SkeletonAnimation skelAnim;
    /// <summary>
    /// A move requested late in a jump: +1 right, -1 left, 0 none.
    /// </summary>
    private int queuedInput;

    float gameOverTimer;
    /// <summary>
    /// Keeps ShowGameOverUI from running more than once per failure.
    /// </summary>
    bool isGameOverComplete;

    bool showingAd;

    public JumperState jumperState;

    bool noAds = false;

    /// <summary>
    /// Animal position in the previous jump frame; Failed uses it to find the vertical speed.
    /// </summary>
    Vector3 prevPos;

    void Awake()
    {
        showingAd = false;
        instance = this;
        // Starts fully black; GAMEPLAY fades it out from fade = 1.
        imgFade.color = Color.black;
        noAds = false;

        WJUtils.HideAds();
    }

    public void AddCoin()
    {
        coinsBar.AddCoins(1, animal.position);
    }

    public void Restart()
    {
        // Once the exit fade has begun, the chosen destination can no longer change.
        if (jumperState == JumperState.EXIT) return;
        retry = true;
        jumperState = JumperState.EXIT;
    }

    public void Back()
    {
        if (jumperState == JumperState.EXIT) return;
        goBack = true;
        SoundController.instance.PlaySound(Sounds.ButtonClick, 1, false);
        if (PlayerPrefs.GetInt("Music", 1) == 1)
        {
            MusicController.instance.ActivateMainTrack();
        }

        jumperState = JumperState.EXIT;
    }

    /// <summary>
    /// Raises the black overlay's alpha by 1.5 per second and reports true once it is opaque; from
    /// 0 this takes about 0.67 s.
    /// </summary>
    bool FadeOut()
    {
        if (GlobalMessage.IsActive())
        {
            GlobalMessage.Hide();
        }
        fade += Time.deltaTime * 1.5f;
        imgFade.color = new Color(0, 0, 0, fade);

        if (fade >= 1f)
            return true;
        return false;
    }

    // Grid to screen position
    float GridX(int x)
    {
        // Column 3 sits at x = 0; with platformWidth 3, column 0 is at -9 and column 6 at 9.
        return (x - 3) * platformWidth;
    }

    /// <summary>
    /// Builds the row at gridIndex into its ring slot. A platform goes in a column only if the
    /// previous row has a platform one column to either side, because every jump is diagonal. The
    /// path column is always filled, so a route always exists.
    /// </summary>
    void GenerateRow()
    {
        int actualGridIndex = gridIndex;
        // After a shift gridIndex can be negative. For example, gridIndex -3 with gridHeight 5
        // gives slot 2.
        if (actualGridIndex < 0)
        {
            actualGridIndex += gridHeight;
        }
        int i = actualGridIndex % gridHeight;
        // Slot of the row below, which the diagonal-reachability test reads.
        int iPrev = i - 1;
        if (iPrev < 0)
        {
            iPrev += gridHeight;
        }

        // For the first 50 rows the outermost columns are left out, so with gridWidth 7 only
        // columns 1 to 5 are used.
        int offset = gridTotalIndex < 50 ? 1 : 0;
        for (int j = offset; j < gridWidth - offset; j++)
        {
            // When the buffer has wrapped, the slot still holds a row far below the animal, and
            // that row is destroyed before reuse.
            if (gridTotalIndex >= gridHeight && gridPlatforms[i][j] != null)
            {
                Destroy(gridPlatforms[i][j].gameObject);
            }
            gridPlatforms[i][j] = null;
            if (checkpointIndex > 0)
            {
                // Rows above the checkpoint stay empty, so the gift row is the top of the level.
                if (gridTotalIndex > checkpointIndex) continue;
            }
            // Row 1 has nothing below it, so columns 2 and 4 are seeded directly; Start moves
            // pathX to one of them.
            if (j < gridWidth - 1 && gridPlatforms[iPrev][j + 1] != null || (j > 0 && gridPlatforms[iPrev][j - 1] != null) || ((j == 2 || j == 4) && gridTotalIndex == 1))
            {
                bool isCheckpoint = checkpointIndex > 0 && gridTotalIndex == checkpointIndex;
                // Checkpoint rows use prefab 0. The path column uses prefab 0, or with a 1 in 4
                // chance any index below the last. Other columns draw from 1 up to the last
                // prefab.
                int index = isCheckpoint ? 0 : j == pathX ? (UnityEngine.Random.Range(0, 4) == 0 ? UnityEngine.Random.Range(0, prefabsPlatform.Length - 1) : 0) : UnityEngine.Random.Range(1, prefabsPlatform.Length);
                // Caps the index at the number of unlocked platform types, so early runs use only
                // the first prefabs.
                index = Mathf.Min(introducedPlatforms, index);
                // On the checkpoint row only the path column gets a platform, and it carries the
                // gift.
                if (!isCheckpoint || j == pathX)
                {
                    // Off-path columns are filled 3 times in 4, leaving random gaps.
                    if (j == pathX || UnityEngine.Random.Range(0, 4) != 0)
                    {
                        gridPlatforms[i][j] = Instantiate(prefabsPlatform[index], new Vector3(GridX(j), gridIndex * platformSpacing, 0), Quaternion.identity).transform;
                        JumperPlatformV2 jp = gridPlatforms[i][j].GetComponent<JumperPlatformV2>();
                        if (j == pathX)
                        {
                            // PartialRestart revives only onto platforms marked as the path.
                            jp.isCorrectPath = true;
                        }
                        if (isCheckpoint && j == pathX)
                        {
                            jp.gift = Instantiate(prefabGiftBox, new Vector3(GridX(j), gridIndex * platformSpacing + 0.5f, 0.01f), Quaternion.identity);
                        }
                        else if (index != 3)
                        {
                            float chance = 0.25f;
                            // The coin chance falls with level. For example, level 2 of 10 levels
                            // gives 0.25 * (1 - 0.2 * 0.7) = 0.215.
                            chance *= 1 - (float)jumperLevel / (float)levelDistances.Length * 0.7f;
                            if (UnityEngine.Random.value < chance)
                            {
                                jp.coin = Instantiate(prefabCoin, new Vector3(GridX(j), gridIndex * platformSpacing + 0.5f, 0.01f), Quaternion.identity);
                            }
                        }
                    }
                }
            }
        }

        // Inside the allowed columns the path wanders one step at random. At an edge it is pushed
        // inward, for example from column 1 to 2 while offset is 1.
        if (pathX > offset && pathX < gridWidth - 1 - offset)
        {
            pathX += UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1;
        }
        else
        {
            if (pathX == offset) pathX++;
            else pathX--;
        }
        gridIndex++;
        gridTotalIndex++;


        // At scores 20, 45 and 70 (gridTotalIndex - 7) the next platform type is saved as
        // unlocked. The introducedPlatforms field is read only in Start, so the new type appears
        // from the next run.
        if (introducedPlatforms == 0)
        {
            if (gridTotalIndex - 7 == 20)
            {
                SavedData.SetInt("JumperPlatforms", introducedPlatforms + 1);
            }
        }
        else if (introducedPlatforms == 1)
        {
            if (gridTotalIndex - 7 == 45)
            {
                SavedData.SetInt("JumperPlatforms", introducedPlatforms + 1);
            }
        }
        else if (introducedPlatforms == 2)
        {
            if (gridTotalIndex - 7 == 70)
            {
                SavedData.SetInt("JumperPlatforms", introducedPlatforms + 1);
            }
        }
    }


    void Start()
    {
        BannerLogic.ShowBanner(Common.AdsPosition.Top, false);

        jumperState = JumperState.GAMEPLAY;
        MusicController.instance?.PlayJumperSoundtrack();
        checkpoints = new Transform[2];
        // Two distance markers at the left edge of the view, 50 units apart; Update moves them up
        // and relabels them as they scroll away.
        checkpoints[0] = Instantiate(prefabCheckpoint, new Vector3(-gameCamera.orthographicSize * gameCamera.aspect, 50, 5), Quaternion.identity).transform;
        checkpoints[1] = Instantiate(prefabCheckpoint, new Vector3(-gameCamera.orthographicSize * gameCamera.aspect, 100, 5), Quaternion.identity).transform;
        checkpoints[0].gameObject.SetActive(false);
        checkpoints[1].gameObject.SetActive(false);
        checkpoints[0].GetChild(0).GetComponent<TextMesh>().text = "500m";
        checkpoints[1].GetChild(0).GetComponent<TextMesh>().text = "1000m";
        coinsBar.value = SavedData.GetInt("Coins");
        coinsBar.text.text = coinsBar.value.ToString();
        jumperLevel = SavedData.GetInt("MinigameLevel");
        introducedPlatforms = SavedData.GetInt("JumperPlatforms");
        // Below the toy limit, the level's distance sets the gift row. Otherwise checkpointIndex
        // stays 0 and the run is endless with no progress bar.
        if (jumperLevel < World.toyCount - 2)
        {
            checkpointIndex = levelDistances[jumperLevel];
            // Places the gift icon by its share of the longest level distance. For example, 30 of
            // 120 rows on a 400 high bar with a 40 high icon gives 30/120 * 360 = 90.
            rectGiftBox.anchoredPosition = new Vector2(0, (float)checkpointIndex / (float)levelDistances[levelDistances.Length - 1] * ((rectProgress.sizeDelta.y) - rectGiftBox.sizeDelta.y));
        }
        else
        {
            uiProgress.SetActive(false);
            rectGiftBox.gameObject.SetActive(false);
        }


        gridPlatforms = new Transform[gridHeight][];
        for (int i = 0; i < gridHeight; i++)
        {
            gridPlatforms[i] = new Transform[gridWidth];
        }

        // Generation starts at row 1, because the animal stands on row 0 and row 1's seeding rule
        // needs gridTotalIndex 1.
        gridTotalIndex++;
        gridIndex++;
        // Moves the path from column 3 to 2 or 4, matching the two seeded columns of row 1.
        pathX += UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1;

        // Pre-generates gridHeight - 4 rows. Each jump then adds one more, so generation stays
        // that many rows ahead of animalY.
        for (int i = 0; i < gridHeight - 4; i++)
        {
            GenerateRow();
        }

        isGameOverComplete = false;
        gameOverTimer = 0f;
    }
    
    void LateUpdate()
    {
        float cameraHeight = 2 * gameCamera.orthographicSize;

        float doubleHeight = cameraHeight;
        float doubleWidth = doubleHeight * gameCamera.aspect;
        // Stretches the sky quad to the view size every frame, so it tracks any change to
        // orthographicSize or aspect.
        transformSky.localScale = new Vector3(doubleWidth, doubleHeight, 1);

        // Samples the gradient at the camera's unshifted height. Adding chunkIndex *
        // repositionDistance keeps the sky colour continuous across floating-origin shifts.
        matSky.SetColor("_TopColor", skyGradient.Evaluate((gameCamera.transform.position.y + chunkIndex * repositionDistance - cameraHeight / 2 * skyHeightMultiplier) * skyGradientMultiplier));
        matSky.SetColor("_BottomColor", skyGradient.Evaluate((gameCamera.transform.position.y + chunkIndex * repositionDistance + cameraHeight / 2 * skyHeightMultiplier) * skyGradientMultiplier));
    }

    /// <summary>
    /// Floating origin: when the camera target reaches repositionDistance, everything is moved down
    /// by that amount so coordinates stay small. At most one shift runs per frame.
    /// </summary>
    void RepositionUpdate()
    {
        if (jumperY >= repositionDistance)
        {
            jumperY -= repositionDistance;
            gameCamera.transform.position += Vector3.down * repositionDistance;
            animal.position += Vector3.down * repositionDistance;
            jumpStart += Vector3.down * repositionDistance;
            jumpEnd += Vector3.down * repositionDistance;

            for (int i = 0; i < gridHeight; i++)
            {
                for (int j = 0; j < gridWidth; j++)
                {
                    if (gridPlatforms[i][j] != null)
                    {
                        gridPlatforms[i][j].position += Vector3.down * repositionDistance;
                    }
                }
            }
            // Rows are placed at index * platformSpacing, so positions stay consistent only when
            // repositionDistance equals gridHeight * platformSpacing.
            animalY -= gridHeight;
            gridIndex -= gridHeight;
            // Transforms register in OnEnable and leave in OnDisable, so only enabled coins and
            // effects are moved.
            int c = transformsToReposition.Count;
            for (int i = 0; i < c; i++)
            {
                transformsToReposition[i].position += Vector3.down * repositionDistance;
            }
            checkpoints[0].position += Vector3.down * repositionDistance;
            checkpoints[1].position += Vector3.down * repositionDistance;
            chunkIndex++;
        }
    }

    /// <summary>
    /// Ends play; _isFalling false is used when the gift is taken. The guard stops a second call
    /// from restarting the fall.
    /// </summary>
    public void Failed(bool _isFalling = true)
    {
        if (jumperState == JumperState.FAILED) return;
        SetJumpButtonStatus(false);
        backButton.SetActive(false);
        if (_isFalling)
        {
            fell = true;
            skelAnim.AnimationState.SetAnimation(0, "bodyPickUp", true);
            SoundController.instance.PlaySound(Sounds.JumperFallDown);
        }
        jumperState = JumperState.FAILED;
        // Carries the jump's last vertical speed into the fall. For example, -0.1 units in a 0.02
        // s frame gives -5.
        fallVelocity = (animal.position - prevPos).y / Time.deltaTime;
    }

    [ContextMenu("Complete Level")]
    public void DebugEndLevel()
    {
        TakeGift();
    }

    /// <summary>
    /// Reaching the gift ends the round. Failed(false) enters FAILED without falling, so
    /// ShowGameOverUI later shows the win popup.
    /// </summary>
    public void TakeGift()
    {
        AddGift();
        rectGiftBox.gameObject.SetActive(false);
        SoundController.instance.PlaySound(Sounds.BoxOpen);
        Instantiate(prefabFXGiftBox, animal.transform.position, Quaternion.identity);
        Failed(false);
    }

    void SetJumpButtonStatus(bool _status)
    {
        btnLeft.SetActive(_status);
        btnRight.SetActive(_status);
    }

    /// <summary>
    /// Saves the won gift and moves progress to the next level, which Start reads as jumperLevel on
    /// the next run.
    /// </summary>
    void AddGift()
    {
        string json = SavedData.GetJSON("GiftList");
        // Nothing is saved, and giftCollected stays false, when no "GiftList" JSON is stored.
        if (json != null)
        {
            GiftList list = JsonUtility.FromJson<GiftList>(json);
            // The gift carries the saved toy index cast to a byte.
            GiftData data = new GiftData(0, 0, 1, 0, (byte)SavedData.GetInt("ToyGiftIndex"));
            list.list.Add(data);
            string newjson = JsonUtility.ToJson(list);
            SavedData.SetJSON("GiftList", newjson);
            SavedData.SetInt("ToyGiftIndex", SavedData.GetInt("ToyGiftIndex") + 1);
            SavedData.SetInt("MinigameLevel", SavedData.GetInt("MinigameLevel") + 1);
            giftCollected = true;
        }
    }

    public void ShowWatchAddPopUp()
    {
        if (noAds)
        {
            noAdsPopUp.gameObject.SetActive(true);
            return;
        }
        watchAdPopUp.gameObject.SetActive(true);
    }

    /// <summary>
    /// Declining the continue offer ends the run as lost.
    /// </summary>
    public void UserHideWatchAddPopUp()
    {
        HideWatchAddPopUp();
        GameLost();
    }

    public void HideWatchAddPopUp()
    {
        watchAdPopUp.gameObject.SetActive(false);
        noAdsPopUp.gameObject.SetActive(false);
    }

    public void ShowAd()
    {
        // On the test channel the ad is skipped and the animal is revived at once.
        if (Common.CHANNEL_TEST)
        {
            PartialRestart();
        }
        else if (Common.IsGetFreeRewardVideoReady())
        {
            WJUtils.PlayGetFreeRewardVideo("purchase_live_Jumper", true);
            // Update then polls the ad result in the WATCH_AD_TO_CONTINUE state.
            jumperState = JumperState.WATCH_AD_TO_CONTINUE;
        }
        else
        {
            GlobalMessage.Show(null);
        }
    }

    /// <summary>
    /// Revives the animal on its current row at the first usable path platform. If the row has
    /// none, it moves to the next row, generates one more row and tries again.
    /// </summary>
    public void PartialRestart()
    {
        HideWatchAddPopUp();
        JumperPlatformV2 jumperPlatform = null;
        int jpIndex = 0;

        // Indexing works only while animalY stays between -gridHeight and gridHeight - 1, which
        // depends on RepositionUpdate lowering it.
        int actualY = animalY;
        if (actualY < 0)
        {
            actualY += gridHeight;
        }
        print("gridPlatforms.length " + gridPlatforms.Length + " ay " + actualY + " animalY " + animalY);
        foreach (Transform jp in gridPlatforms[actualY])
        {
            if (jp != null)
            {
                jumperPlatform = jp.GetComponent<JumperPlatformV2>();
                // The platform must be real, intact, active and on the path, so the revive landing
                // cannot fail again at once.
                if (!jumperPlatform.isFake && !jumperPlatform.isBroken && !jumperPlatform.isCollapsing && jumperPlatform.isActiveAndEnabled && jumperPlatform.isCorrectPath)
                {
                    // jpIndex is the column, because the loop counts nulls as well.
                    ResetToPlatform(jumperPlatform, jpIndex, jumpEnd);
                    return;
                }
                jumperPlatform = null;
            }
            jpIndex++;
        }

        if (jumperPlatform == null)
        {
            animalY++;
            GenerateRow();
            PartialRestart();
        }
    }

    /// <summary>
    /// Puts the controller back into GAMEPLAY and starts a jump onto the chosen platform. The
    /// normal landing code then sets currentPlatform and collects coins.
    /// </summary>
    void ResetToPlatform(JumperPlatformV2 _jp, int _jpIndex, Vector3 _jumpEnd)
    {
        currentPlatform = _jp;
        jumpTime = 0f;
        falling = false;
        fell = false;
        backButton.SetActive(true);
        isGameOverComplete = false;
        gameOverTimer = 0f;
        jumperState = JumperState.GAMEPLAY;
        SetJumpButtonStatus(true);
        animalX = _jpIndex;
        print("_jpIndex " + _jpIndex + " actual index "+pathX);
        jumping = true;
        // The jump starts 5 units below the last target, so the animal rises back from below the
        // screen.
        jumpStart = _jumpEnd - new Vector3(0, 5, 0);
        jumpEnd = new Vector3(GridX(animalX), (animalY) * platformSpacing,0);
        skelAnim.AnimationState.SetAnimation(0, "bodyInTheAir", true);
        // Clears input queued before the failure so it cannot fire after landing.
        queuedInput = 0;
    }

    
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyUp(KeyCode.JoystickButton7))
        {
            WJUtils.CallAction_Void(GameAction.PAUSE, "");
        }

        // Runs before the state switch, and in every state, so the origin shift also applies
        // during falls and popups.
        RepositionUpdate();

        // States
        switch (jumperState)
        {
            case JumperState.GAMEPLAY:
                // Moves the progress marker toward the score's share of the longest distance at
                // 100 units per second, capped at the bar height.
                rectAnimal.anchoredPosition = new Vector2(0, Mathf.MoveTowards(rectAnimal.anchoredPosition.y, Mathf.Min(rectProgress.sizeDelta.y, (float)(gridTotalIndex - 7) / (float)levelDistances[levelDistances.Length - 1] * (rectProgress.sizeDelta.y - rectGiftBox.sizeDelta.y)), Time.deltaTime * 100));

                // Scroll checkpoints as they go out of screen
                for (int i = 0; i < 2; i++)
                {
                    // A marker below y 0 has scrolled off after shifts. It is moved two shift
                    // distances up and relabelled, for example chunkIndex 1, repositionDistance
                    // 50, metric 10 gives "1000m".
                    if (checkpoints[i].position.y < 0)
                    {
                        checkpoints[i].position += Vector3.up * repositionDistance * 2;
                        checkpoints[i].GetChild(0).GetComponent<TextMesh>().text = Mathf.RoundToInt((chunkIndex + 1) * repositionDistance * metric) + "m";
                    }
                }

                // The first click only hides the start text; jumping does not depend on started.
                if (!started && Input.GetMouseButtonDown(0))
                {
                    started = true;
                    textStartGame.SetActive(false);
                }

                if (jumping)
                {
                    // A jump lasts 1 / jumpSpeed seconds, for example 0.5 s at jumpSpeed 2.
                    jumpTime += Time.deltaTime * jumpSpeed;
                    prevPos = animal.position;
                    animal.position = World.Parabola(jumpStart, jumpEnd, jumpHeight, jumpTime);
                    // The squat animation starts once, on the first frame the animal moves
                    // downward.
                    if (!falling && (animal.position - prevPos).y < 0)
                    {
                        skelAnim.AnimationState.SetAnimation(0, "bodySquat", false);
                        falling = true;
                    }
                    // On landing the animal is snapped to the exact target, and the grid slot
                    // under it decides the outcome.
                    if (jumpTime >= 1)
                    {
                        jumping = false;
                        jumpTime = 0f;
                        animal.position = jumpEnd;

                        int actualY = animalY;
                        if (actualY < 0)
                        {
                            actualY += gridHeight;
                        }

                        // An empty slot is a gap, and the animal falls.
                        if (gridPlatforms[actualY][animalX] == null)
                        {
                            Failed();
                        }
                        else
                        {
                            JumperPlatformV2 jp = gridPlatforms[actualY][animalX].GetComponent<JumperPlatformV2>();
                            // The gift is checked before the coin and the fake test, so both are
                            // collected even from a fake platform.
                            if (jp.gift != null)
                            {
                                Destroy(jp.gift);
                                TakeGift();
                                SoundController.instance.PlaySound(Sounds.AnimalYaaYY);
                                SoundController.instance.PlaySound(clipGift, false, 0f);
                            }
                            if (jp.coin != null)
                            {
                                Destroy(jp.coin);
                                AddCoin();
                                coinsCollected++;
                                SoundController.instance.PlaySoundCustomPitch(Sounds.CoinPickUp);
                            }
                            if (jp.isFake)
                            {
                                Destroy(jp.gameObject);
                                Failed();
                                // The return skips the rest of this frame's gameplay update,
                                // including the camera follow.
                                return;
                            }
                            else
                            {
                                currentPlatform = jp;
                                // The flag stays set until the next GoLeft or GoRight clears it.
                                jp.hasAnimal = true;
                                skelAnim.AnimationState.SetAnimation(0, "bodyIdle01", true);
                                falling = false;
                            }
                        }
                    }
                }
                else
                {
                    // Runs a move queued during the second half of the last jump, one frame after
                    // landing.
                    if (queuedInput != 0)
                    {
                        if (queuedInput > 0)
                        {
                            GoRight();
                        }
                        else
                        {
                            GoLeft();
                        }
                        queuedInput = 0;
                    }
                }

                float amountOfMovementLeft = 0;
                float amountOfMovementRight = 0;

                // Touch input is ignored once a return to the room has been requested.
                if (!goBack)
                {
                    Touch[] touches = Input.touches;
                    int touchCount = touches.Length;

                    for (int i = 0; i < touchCount; i++)
                    {
                        Vector3 pos = gameCamera.ScreenToWorldPoint(touches[i].position);

                        PointerEventData ped = new PointerEventData(uiEventSystem);
                        ped.position = touches[i].position;
                        List<RaycastResult> results = new List<RaycastResult>();
                        uiRaycaster.Raycast(ped, results);
                        // Only the topmost UI hit counts. A hit on a button moves on touch-down
                        // and highlights the button while held, and continue keeps it from also
                        // counting as a screen-side tap.
                        if (results.Count > 0)
                        {
                            if (results[0].gameObject.CompareTag("Right"))
                            {
                                amountOfMovementRight = 1.0f;
                                if (touches[i].phase == TouchPhase.Began)
                                {
                                    GoRight();
                                }
                                continue;
                            }
                            else if (results[0].gameObject.CompareTag("Left"))
                            {
                                amountOfMovementLeft = 1.0f;
                                if (touches[i].phase == TouchPhase.Began)
                                {
                                    GoLeft();
                                }
                                continue;
                            }
                        }

                        // A tap right of the animal's column jumps right. Any other tap, including
                        // one exactly on the column, jumps left.
                        if (pos.x > GridX(animalX))
                        {
                            if (touches[i].phase == TouchPhase.Began)
                            {
                                GoRight();
                            }
                        }
                        else
                        {
                            if (touches[i].phase == TouchPhase.Began)
                            {
                                GoLeft();
                            }
                        }
                    }
                }

                btnLeft.transform.localScale = Vector3.one * (amountOfMovementLeft == 1.0f ? 1.25f : 1.0f);
                btnRight.transform.localScale = Vector3.one * (amountOfMovementRight == 1.0f ? 1.25f : 1.0f);

                textScore.text = (gridTotalIndex - 7).ToString();

                // Fades the black overlay away at 2 per second.
                if (fade > 0)
                {
                    fade -= Time.deltaTime * 2;
                }
                imgFade.color = new Color(0, 0, 0, fade);

                // The camera target only ever rises, so falls and lower jumps do not pull the view
                // down.
                float jy = animal.position.y + jumperCamOffset;
                if (jy > jumperY)
                {
                    jumperY = jy;
                }
                Vector3 desiredPos = animal.position;
                desiredPos.x = 0;
                desiredPos.z = -6;
                desiredPos.y = jumperY;
                // The camera follows the animal smoothly on y only; x stays 0 and z stays -6.
                gameCamera.transform.position = Vector3.SmoothDamp(gameCamera.transform.position, desiredPos, ref vel, smoothTime);
                break;

            case JumperState.FAILED:
                // Falls stop at y -25, below the view.
                if (fell && animal.position.y > -25)
                {
                    fallVelocity += gravity * Time.deltaTime;
                    // fallSpeed scales the fall's movement but not its velocity.
                    animal.position += Vector3.up * fallVelocity * Time.deltaTime * fallSpeed;
                }

                gameOverTimer += Time.deltaTime;
                // Shows the end popup once, gameOverTime seconds after failing.
                if (gameOverTimer > gameOverTime && !isGameOverComplete)
                {
                    ShowGameOverUI();
                }
                break;
            case JumperState.WATCH_AD_TO_CONTINUE:
                // currentGetFreeKey holds the ad result. The reward key revives the animal and is
                // relocked, and the key is cleared so the result is used once.
                if (CalneNor.CalneNor.instance.currentGetFreeKey == "purchase_live_Jumper")
                {
                    PartialRestart();
                    WJUtils.SetGetFreeUnlocked("purchase_live_Jumper", false);
                    CalneNor.CalneNor.instance.currentGetFreeKey = "";
                }
                else if (CalneNor.CalneNor.instance.currentGetFreeKey == CalneNor.CalneNor.instance.getFreeFailed)
                {
                    CalneNor.CalneNor.instance.currentGetFreeKey = "";
                    UserHideWatchAddPopUp();
                }
                break;
            case JumperState.EXIT:
                // Waits until the overlay is opaque before loading the next scene.
                if (FadeOut())
                {
                    Common.ShowChartBoostOutGame();
                    // Retry reloads the game; otherwise it goes back to the room.
                    SceneManager.LoadScene(retry ? (int)Scenes.Jumper : (int)Scenes.Game);
                }
                break;
        }
    }

    /// <summary>
    /// Builds the end-of-run data and saves a new high score when this run beats the old one.
    /// </summary>
    RewardData CreateRewardData()
    {
        RewardData data = new RewardData();
        int score = gridTotalIndex - 7 ;
        int highScore = SavedData.GetInt("JumperHighscoreV2");
        int coins = this.coinsCollected;
        if (score > highScore)
        {
            SavedData.SetInt("JumperHighscoreV2", score);
            highScore = score;
        }
        data.score = score;
        data.highscore = highScore;
        data.coinsCollected = coins;
        return data;
    }

    /// <summary>
    /// A fall offers a continue through an ad. Otherwise the gift was taken and the win popup is
    /// shown.
    /// </summary>
    void ShowGameOverUI()
    {
        if (fell)
        {
            ShowWatchAddPopUp();
        }
        else
        {
            SoundController.instance.PlaySound(Sounds.JumperWin);
            winPopUp.gameObject.SetActive(true);
            winPopUp.InitPopupData(CreateRewardData());
            jumperState = JumperState.WIN;            
            SetJumpButtonStatus(false);
        }
        // Set in both branches, so the FAILED timer does not reopen the popup while the player
        // decides.
        isGameOverComplete = true;
    }

    /// <summary>
    /// Shows the lose popup with this run's data; GAMEOVER has no case in Update, so play stays
    /// stopped.
    /// </summary>
    void GameLost()
    {
        losePopUp.gameObject.SetActive(true);
        losePopUp.InitPopupData(CreateRewardData());
        jumperState = JumperState.GAMEOVER;
    }

    /// <summary>
    /// Jumps one row up and one column right. A press in the first half of a jump is dropped, and
    /// one in the second half is queued.
    /// </summary>
    void GoRight()
    {
        if (jumping)
        {
            if (jumpTime > 0.5f)
            {
                queuedInput = 1;
            }
            return;
        }
        // Columns past the last one are refused, so a press at the right edge does nothing.
        if (animalX < gridWidth - 1)
        {

            if (currentPlatform != null) currentPlatform.hasAnimal = false;
            // Each jump moves up exactly one row, and the landing in Update decides whether that
            // slot holds a platform.
            animalY++;
            animalX++;
            jumping = true;
            jumpStart = animal.position;
            jumpEnd = new Vector3(GridX(animalX), animalY * platformSpacing, 0);
            
            skelAnim.AnimationState.SetAnimation(0, "bodyInTheAir", true);
            // Generates one new row per jump, so generation stays a fixed number of rows ahead of
            // the animal.
            GenerateRow();
            SoundController.instance.PlaySound(clipJump, false, 0f);
        }
    }

    /// <summary>
    /// Mirror of GoRight: jumps one row up and one column left, refusing column 0 and queuing
    /// presses late in a jump.
    /// </summary>
    void GoLeft()
    {
        if (jumping)
        {
            if (jumpTime > 0.5f)
            {
                queuedInput = -1;
            }
            return;
        }
        if (animalX > 0)
        {
            if (currentPlatform != null) currentPlatform.hasAnimal = false;

            animalY++;
            animalX--;
            jumping = true;
            jumpStart = animal.position;
            jumpEnd = new Vector3(GridX(animalX), animalY * platformSpacing, 0);
            
            skelAnim.AnimationState.SetAnimation(0, "bodyInTheAir", true);
            GenerateRow();
            SoundController.instance.PlaySound(clipJump, false, 0f);
        }
    }
}
