/*
 * Runs a basketball minigame as a state machine driven by Update: Init waits for the balls to be
 * ready, BeginIntro queues them at waiting spots and InitLevel sets up each basket,
 * LevelTransition slides the basket into place, Gameplay moves it back and forth, and Win, Lose
 * and Exit end the run. InitLevel and CheckGameState end the run on a new trophy, on running past
 * the last level or on running out of balls. A loss first offers a reward-video continue, polled
 * in the WatchAdToContinue state, that refills the balls through PartialRestart while keeping the
 * level and coin baseline. Highscore and trophy ownership live in SavedData keys shared with
 * BasketballProgress, which reads trophieLevels and trophieSteps through the static instance. A
 * full-screen black image fades in at each level start and fades out before the scene is reloaded
 * once goBack is set.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using CalneNor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BasketballGameController : MonoBehaviour
{
    /// <summary>
    /// Feeds SetBasketAnimation; with slowSpeed 2 the Gameplay ping-pong timer advances 1 per
    /// second, so one full back-and-forth takes 2 seconds.
    /// </summary>
    [SerializeField]
    private float slowSpeed = 2f;
    [SerializeField]
    private float fastSpeed = 4f;
    /// <summary>
    /// Vertical range of the moving basket in Gameplay; horizontal movement uses 1.5 times this,
    /// 2.4 at the default.
    /// </summary>
    [SerializeField]
    private float amplitude = 1.6f;
    /// <summary>
    /// Length of each of the two transition phases, horizontal then vertical, so a level start
    /// takes up to 1.6 seconds.
    /// </summary>
    private float levelTransitionTime = 0.8f;
    /// <summary>
    /// Alpha of imgFade; starts at 1 to match the opaque black set in Awake, drops toward 0 during
    /// LevelTransition and climbs back in FadeOut.
    /// </summary>
    private float fade = 1f;

    /* Bottom left corner of the game area */
    public Transform leftWall;

    /* Top right corner of the game area */
    public Transform rightWall;

    /* Header ui elements */
    public BasketballProgress progress;

    public Image imgFade;

    /* Cannon fx */
    public GameObject coinHitFX;
    public GameObject cannonShotFX;

    /* game ending pop ups */
    public PopupController popupWin;
    public PopupController popupLose;
    public PopupController popupWatchAd;
    public PopupController popupNoAdsContinue;

    [Header("Basket")]
    public GameObject basketLarge;
    /// <summary>
    /// basketFrame carries the vertical position and motion while activeBasket carries the
    /// horizontal offset and motion, so the two axes animate independently.
    /// </summary>
    public GameObject basketFrame;
    public GameObject activeBasket;
    Vector3 basketLargeBeginPos;
    Vector3 basketFrameBeginPos;
    Vector3 activeBasketBeginPos;
    Vector3 basketFrameEndPos;
    Vector3 activeBasketEndPos;

    [Header("Objects")]
    /* The ball cannon */
    public BasketballCannon cannon;

    /* The current level basket */
    public BasketballReward reward;


    [Header("Coin")]
    public CoinsBar coinsBar;
    public GameObject prefabCoin;

    [Header("Canvas")]
    public Canvas canvas;

    [Header("Game State")]
    /* The game state */
    public BasketballGameState state;
    public int currentLevel;
    public int endlessLevelCount;

    [Header("Balls")]
    /* List of all balls in the level */
    public List<BasketballBall> balls;

    /* Location where all balls go after being slingshoted */
    public List<Transform> waitingSpots;

    /* Instance of the game manager */
    public static BasketballGameController instance;

    [Header("Levels")]
    public LevelData[] levelData;

    /* list of all balls currently in the game */
    [HideInInspector]
    public List<BasketballBall> gameplayBalls;

    // basket movement helpers
    private float speed;                    // basket ping pong speed
    private float levelTransitionTimer;     // basket level start timer to move balls to waiting spots and basket to its final position 
    private Vector3 vel;                    // basket ping pong velocity
    private float posXTimer, posYTimer;     // basket level transition start timer
    private float lerpTimer;                // basket ping pong timer
    /// <summary>
    /// Coin total at the start of the run, subtracted in CreateRewardData to report coins earned.
    /// Only Start and Restart set it, so an ad continue keeps counting from the same baseline.
    /// </summary>
    private int initialCoinValue;
    /// <summary>
    /// Set by LoadHome; once the state is Win, Lose or Exit it makes Update fade out and reload the
    /// scene, and it blocks Restart.
    /// </summary>
    private bool goBack;

    /// <summary>
    /// Parallel to trophieSteps: trophy i is awarded when currentLevel equals trophieSteps[i], and
    /// trophieLevels[i] names its saved owned key, so trophieSteps must be at least as long as
    /// trophieLevels.
    /// </summary>
    public int[] trophieLevels;

    public int[] trophieSteps;

    private bool showingAd;

    /// <summary>
    /// Set in Start when the progress bar has no trophy left to show; it turns off trophies, picks
    /// random levels and scores by endlessLevelCount.
    /// </summary>
    public bool endlessMode;

    /// <summary>
    /// When true, ShowWatchAdPopUp shows the no-ads continue popup instead of the ad offer.
    /// </summary>
    private bool noAds;


    void Awake()
    {

        // Together with fade starting at 1, the screen begins fully black and is revealed during
        // the first LevelTransition.
        imgFade.color = Color.black;

        BannerLogic.ShowBanner(Common.AdsPosition.Top, false);

    }

    void Start()
    {
        endlessMode = false;
       
        showingAd = false;

        // Half the visible width in world units; e.g. orthographicSize 5 and aspect 1.6 give 8, so
        // the walls land at x -10 and x 10, two units outside the view.
        float rightXEdge = Camera.main.orthographicSize * Camera.main.aspect;
        leftWall.position = new Vector3(
                -2 - rightXEdge
                , leftWall.position.y
                , leftWall.position.z);

        rightWall.position = new Vector3(
                2 + rightXEdge
                , leftWall.position.y
                , leftWall.position.z);

        ChangeSoundtrack();

        // Must be set before progress.InitTrophy below, which reads trophieLevels and trophieSteps
        // through it.
        instance = this;
        state = BasketballGameState.Init;
        // Baseline and balance start equal, so coinsCollected begins at 0.
        initialCoinValue = coinsBar.value = SavedData.GetInt("Coins", 0);
        coinsBar.text.text = coinsBar.value.ToString();

        basketLargeBeginPos = basketLarge.transform.localPosition;
        basketFrameBeginPos = basketFrame.transform.localPosition;

        /* Initialize all objects positions */
        InitBalls();

        /* Update trophy level */
        progress.InitTrophy();

        // InitTrophy clears isActive when every trophy is earned; the run then continues in
        // endless mode.
        if (!progress.isActive)
        {

            endlessMode = true;

        }


    }

    public void ChangeSoundtrack()
    {
        MusicController.instance.PlayBasketballSoundtrack();
    }

    public void ShowWatchAdPopUp()
    {

        if (noAds)
        {
            popupNoAdsContinue.gameObject.SetActive(true);
            return;
        }

        popupWatchAd.gameObject.SetActive(true);
    }

    /// <summary>
    /// In test builds the continue is granted at once; otherwise a ready reward video is played and
    /// Update polls its result in the WatchAdToContinue state.
    /// </summary>
    public void ShowAd() {

        if (Common.CHANNEL_TEST)
        {

            PartialRestart();

        }
        else
        {
            if (Common.IsGetFreeRewardVideoReady())
            {
                WJUtils.PlayGetFreeRewardVideo("WatchAdToContinueBasketballGame", true);
                state = BasketballGameState.WatchAdToContinue;

            }
            else
            {

                GlobalMessage.Show();

            }
        }
        


    }
    /// <summary>
    /// Declining the offer ends the run as a final loss.
    /// </summary>
    public void UserCancelWatchAdPopUp()
    {
        HideWatchAdPopUp();
        GameLost();
    }

    public void HideWatchAdPopUp()
    {
        popupWatchAd.gameObject.SetActive(false);
        popupNoAdsContinue.gameObject.SetActive(false);
    }

    /// <summary>
    /// Refills the balls and reruns the intro without touching currentLevel, endlessLevelCount or
    /// the coin baseline, so play resumes at the level where the balls ran out. The trophy check in
    /// InitLevel does not fire again because that trophy is already saved as owned.
    /// </summary>
    public void PartialRestart()
    {

        HideWatchAdPopUp();

        InitBalls();

        BeginIntro();

    }

    public void Restart()
    {

        // Ignored once LoadHome has started the exit fade.
        if (goBack)
        {
            return;
        }

        SoundController.instance.PlaySound(Sounds.ButtonClick);

        bool unlockAll = World.instance.unlockAll;

        if (popupWin != null)
        {
            popupWin.gameObject.SetActive(false);
        }

        if (popupLose != null)
        {
            popupLose.gameObject.SetActive(false);
        }

        if (popupWatchAd != null)
        {
            popupWatchAd.gameObject.SetActive(false);
        }

        currentLevel = 0;
        endlessLevelCount = 0;
        // Coins already held become the new baseline, so the next reward only reports coins won in
        // this run.
        initialCoinValue = coinsBar.value;

        progress.Restart();

        InitBalls();

        // BeginIntro sets Intro before calling InitLevel, so the Win or Lose state left by the
        // previous run does not block the new level.
        BeginIntro();
    }

    /// <summary>
    /// Rebuilds gameplayBalls from every ball, so balls shot away earlier come back; each gets a
    /// descending stack index, e.g. four balls get 3, 2, 1, 0.
    /// </summary>
    void InitBalls()
    {

        int ballStack = 3;
        gameplayBalls = new List<BasketballBall>();
        foreach (BasketballBall ball in balls)
        {
            gameplayBalls.Add(ball);
            ball.InitOffSreenPosition(ballStack);
            ballStack--;
        }
    }

    public void ExitGame()
    {
        state = BasketballGameState.Exit;
        LoadHome();
    }

    /// <summary>
    /// Only flags the exit and resets the music; the fade and scene load happen in Update once the
    /// state is Win, Lose or Exit.
    /// </summary>
    public void LoadHome()
    {
        goBack = true;
        SoundController.instance.PlaySound(Sounds.ButtonClick);

        if (PlayerPrefs.GetInt("Music", 1) == 1)
        {
            MusicController.instance.ActivateMainTrack();
        }

    }

    /// <summary>
    /// Sends ball i to waitingSpots[i], so there must be at least as many waiting spots as balls.
    /// Each ball's collider ignores every ball's collider so queued balls do not knock each other.
    /// </summary>
    void BeginIntro()
    {
        int i = 0;

        foreach (BasketballBall ball in gameplayBalls)
        {
            ball.SetTarget(waitingSpots[i]);
            ball.GoToTarget(1);
            i++;

            for (int j = 0; j < balls.Count; j++)
            {
                Physics.IgnoreCollision(ball.myCollider, balls[j].myCollider);
            }
        }

        // InitLevel normally replaces Intro with LevelTransition at once; Intro stays only when
        // InitLevel ends on the continue offer, which leaves the state unchanged.
        state = BasketballGameState.Intro;
        InitLevel();
    }

    /// <summary>
    /// Same end checks as InitLevel, without the trophy check.
    /// </summary>
    public void CheckGameState()
    {
        /* Check if player already won or lost */
        if (state == BasketballGameState.Win
            || state == BasketballGameState.Lose
            || state == BasketballGameState.Exit)
        {
            return;
        }

        /* Check if player won the game */
        if (currentLevel >= levelData.Length)
        {
            GameComplete();
            return;
        }

        /* Check if player lost the game */
        if (gameplayBalls.Count == 0)
        {
            GameLose();
            return;
        }
    }

    /// <summary>
    /// Awards at most one trophy per call, the first unowned one whose step equals currentLevel,
    /// and raises trophieLevel by one, capped at the number of trophies. Example: trophieLevels {1,
    /// 2} and trophieSteps {5, 10}; on first reaching level 5 trophie1owned becomes 1 and
    /// trophieLevel goes from 0 to 1. Endless mode never awards.
    /// </summary>
    bool TryGiveTrophy()
    {
        bool trophyGiven = false;

        if (endlessMode)
        {
            return trophyGiven;
        }

        for (int i = 0; i < trophieLevels.Length; i++)
        {

            int ownTrophy = SavedData.GetInt("trophie" + trophieLevels[i] + "owned", 0);

            if (currentLevel == trophieSteps[i] && ownTrophy != 1)
            {
                SavedData.SetInt("trophie" + trophieLevels[i] + "owned", 1);

                SavedData.SetInt("scrollToTrophy", 1);

                int currentTrophie = SavedData.GetInt("trophieLevel", 0);

                if (currentTrophie < trophieLevels.Length)
                {

                    currentTrophie++;

                    SavedData.SetInt("trophieLevel", currentTrophie);
                }

                trophyGiven = true;

                break;
            }
        }

        return trophyGiven;
    }

    public void InitLevel()
    {
        /* Check if player already won or lost */
        if (state == BasketballGameState.Win
            || state == BasketballGameState.Lose
            || state == BasketballGameState.Exit)
        {
            return;
        }

        // A new trophy ends the run as a win, checked before the level bound.
        if (TryGiveTrophy())
        {

            GameComplete();

            return;
        }


        /* Check if player won the game */
        if (currentLevel >= levelData.Length)
        {
            GameComplete();
            return;
        }

        /* Check if player lost the game */
        if (gameplayBalls.Count == 0)
        {
            GameLose();
            return;
        }


        // Must run before SetReward because it reassigns reward from the basket's first child.
        SetBasketSize();

        SetReward();
        SetBasketPosition();
        // posXTimer is set by SetBasketSize, which may skip the horizontal phase.
        levelTransitionTimer = 0;
        posYTimer = 0f;
        state = BasketballGameState.LevelTransition;
    }

    /// <summary>
    /// On the first call activeBasket is unset, so the basket keeps its scene position with no
    /// offset. Later calls target x -2 to -4 for levels with no or vertical movement and x 0 for
    /// horizontal ones, whose ping-pong runs left from there. Example: a basket at x -3 entering a
    /// horizontal level targets x 0, so posXTimer starts at 0 and it slides over.
    /// </summary>
    void SetBasketSize()
    {
        
        bool initializing = false;

        if (activeBasket != null)
        {
            activeBasketBeginPos = activeBasket.transform.localPosition;

        }
        else
        {
            initializing = true;
        }

        basketLarge.SetActive(true); // always using basket large for now
        activeBasket = basketLarge;

        reward = activeBasket.transform.GetChild(0).GetComponent<BasketballReward>();

        float offsetX = UnityEngine.Random.Range(2f, 4f); // used for horizontal movement of the basket

        // set position of the basket and the end position for the next transition if the has no horizontal movement for the current level
        if (levelData[currentLevel].basketMovement != BasketMovement.None
            && levelData[currentLevel].basketMovement != BasketMovement.VerticalSlow
            && levelData[currentLevel].basketMovement != BasketMovement.VerticalFast)
        {
            offsetX = 0;
        }

        /* only executed in initial instantiation of basket */
        if (initializing)
        {
            activeBasketBeginPos = activeBasket.transform.localPosition;
            offsetX = 0;
        }
        /* used to reset basket for next levels */
        else
        {
            activeBasket.transform.localPosition = activeBasketBeginPos;
        }

        // offsets the basket to its new horizontal position
        activeBasketEndPos = new Vector3(-offsetX, activeBasketBeginPos.y, activeBasketBeginPos.z);

        // prevents basket from animating from a previous state to its new position if basket does not come with horizontal movement for this particular level
        if (activeBasketBeginPos == activeBasketEndPos)
        {
            // Starting at the full duration sends Update straight to the vertical phase.
            posXTimer = levelTransitionTime;
        }
        else
        {
            posXTimer = 0;
        }

    }

    /// <summary>
    /// Called when the transition ends; lerpTimer 0 makes the ping-pong begin at the target
    /// position.
    /// </summary>
    void SetBasketAnimation()
    {
        switch (levelData[currentLevel].basketMovement)
        {

            case BasketMovement.None:
                speed = 0f;
                break;
            case BasketMovement.VerticalSlow:
                speed = slowSpeed;
                break;
            case BasketMovement.VerticalFast:
                speed = fastSpeed;
                break;
            case BasketMovement.HorizontalSlow:
                speed = slowSpeed;
                break;
            case BasketMovement.HorizontalFast:
                speed = fastSpeed;
                break;

        }
        lerpTimer = 0f;
    }

    public void SetReward()
    {
        reward.InitReward(levelData[currentLevel]);
        reward.Show();
    }

    /// <summary>
    /// Records where the frame is now as the start of the vertical slide; the target y is 1, 0 or
    /// -1, and any other value keeps the previous target.
    /// </summary>
    public void SetBasketPosition()
    {

        basketFrameBeginPos = basketFrame.transform.localPosition;

        switch (levelData[currentLevel].basketPosition)
        {

            case BasketPosition.Top:
                basketFrameEndPos = new Vector3(0, 1f, 0);
                break;

            case BasketPosition.Middle:
                basketFrameEndPos = new Vector3(0, 0, 0);
                break;

            case BasketPosition.Bottom:
                basketFrameEndPos = new Vector3(0, -1f, 0);
                break;

            default:
                break;

        }
    }

    void BeginGameplay()
    {
        state = BasketballGameState.Gameplay;
    }

    /// <summary>
    /// CreateRewardData saves a new highscore while building the popup data.
    /// </summary>
    void GameComplete()
    {
        popupWin.InitPopupData(CreateRewardData());
        popupWin.gameObject.SetActive(true);
        SoundController.instance.PlaySound(Sounds.BasketBallWin);
        state = BasketballGameState.Win;
    }

    /// <summary>
    /// In endless mode, beating the saved highscore ends the run as a win with no continue offer;
    /// otherwise the player is offered a continue.
    /// </summary>
    void GameLose()
    {

        if (endlessMode)
        {
            int highscore = SavedData.GetInt("BasketballHighscore", 0);

            if (endlessLevelCount > highscore)
            {

                GameComplete();
                return;

            }
        }

        ShowWatchAdPopUp();
    }

    public void GameLost()
    {
        popupLose.InitPopupData(CreateRewardData());
        popupLose.gameObject.SetActive(true);
        SoundController.instance.PlaySound(Sounds.JumperFallDown);
        state = BasketballGameState.Lose;

    }

    /// <summary>
    /// Score is currentLevel, the number of levels passed, or endlessLevelCount in endless mode,
    /// and the saved highscore is overwritten when beaten. Example: 120 coins at the start and 150
    /// now give coinsCollected 30.
    /// </summary>
    RewardData CreateRewardData()
    {

        RewardData _rewardData = new RewardData();

        int highscore = SavedData.GetInt("BasketballHighscore", 0);

        int score = currentLevel;

        if (endlessMode)
        {
            score = endlessLevelCount;
        }

        if (score > highscore)
        {

            SavedData.SetInt("BasketballHighscore", score);
            highscore = score;

        }

        _rewardData.score = score;
        _rewardData.highscore = highscore;
        _rewardData.coinsCollected = coinsBar.value - initialCoinValue;

        return _rewardData;

    }

    public void DebugClearData()
    {

        SavedData.SetInt("BasketballHighscore", 0);
        SavedData.SetInt("trophieLevel", 0);
        SavedData.SetInt("AllTrophiesCollected", 0);

        foreach (int level in trophieLevels)
        {
            SavedData.SetInt("trophie" + level + "owned", 0);
        }


    }

    /// <summary>
    /// Walks backwards so removing an entry does not skip the next one; the rest then move up to
    /// the front waiting spots in order.
    /// </summary>
    public void MountNextAnimal()
    {

        /* Remove slingshoted animals */
        for (int i = gameplayBalls.Count - 1; i >= 0; i--)
        {

            if (gameplayBalls[i].state == BasketballAnimalState.RemoveFromScreen)
            {

                gameplayBalls.Remove(gameplayBalls[i]);

            }

        }

        /* Move balls to waiting spots */
        for (int i = 0; i < gameplayBalls.Count; i++)
        {

            gameplayBalls[i].SetTarget(waitingSpots[i]);
            gameplayBalls[i].GoToTarget(1);
        }
    }


    /// <summary>
    /// Raises alpha by 1.5 per second, so from 0 the screen is black after about 0.67 seconds;
    /// returns true once alpha reaches 1.
    /// </summary>
    bool FadeOut()
    {

        if (GlobalMessage.IsActive())
        {
            GlobalMessage.Hide();
        }

        fade += Time.deltaTime * 1.5f;

        imgFade.color = new Color(0f, 0f, 0f, fade);
        if (fade >= 1f)
        {

            return true;

        }

        return false;

    }

    /// <summary>
    /// Outside endless mode levels run in order, and InitLevel ends the run once currentLevel
    /// passes the last entry.
    /// </summary>
    public void IncreaseLevel()
    {

        if (endlessMode)
        {
            // The upper bound is exclusive, so every levelData entry can be picked in endless mode.
            currentLevel = UnityEngine.Random.Range(0, levelData.Length);
            endlessLevelCount++;
            return;
        }

        currentLevel++;
    }

    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Menu))
        {

            WJUtils.CallAction_Void(GAMEPLAY_PROXY.MENU_ACTION_AND_HANDLE_BACKPRESS,"");
           

        }

        // While the exit fade runs the state machine below is skipped; without goBack the ended
        // states do nothing.
        if (state == BasketballGameState.Win
            || state == BasketballGameState.Lose
            || state == BasketballGameState.Exit)
        {
            if (goBack)
            {

                if (FadeOut())
                {

                    Common.ShowChartBoostOutGame();

                    SceneManager.LoadScene((int)Scenes.Game);

                }

                return;
            }
        }


        switch (state)
        {

            case BasketballGameState.Init:

                /* Check if all balls are ready */
                bool allBallsReady = true;
                foreach (BasketballBall ball in gameplayBalls)
                {
                    if (ball.state != BasketballAnimalState.Ready)
                    {
                        allBallsReady = false;
                    }
                }

                /* Start game if all balls are ready */
                if (allBallsReady)
                {
                    BeginIntro();
                }
                break;

            case BasketballGameState.Intro:

                /* Start game play if player already moved all balls to their waiting position */
                if (cannon.state == ToyState.Equipped)
                {
                    BeginGameplay();
                }

                break;

            case BasketballGameState.LevelTransition:


                // Reaches zero in about 0.67 seconds and may stop slightly below it.
                if (fade > 0)
                {

                    fade -= Time.deltaTime * 1.5f;
                }


                imgFade.color = new Color(0f, 0f, 0f, fade);

                // fires for all levels
                posXTimer += Time.deltaTime;

                // level transition horizontal movement
                activeBasket.transform.localPosition
                       = Vector3.Lerp(activeBasket.transform.localPosition, activeBasketEndPos, (posXTimer / levelTransitionTime));

                // The horizontal Lerp starts from the current position each frame, so it moves
                // fast at first and lands on the target once posXTimer reaches 0.8, since Lerp
                // clamps t; only then does the vertical phase start.
                if (posXTimer >= levelTransitionTime)
                {

                    // level transition vertical movement
                    posYTimer += Time.deltaTime;
                    // Linear slide from the recorded start to the target over 0.8 seconds, after
                    // which the basket's ping-pong begins.
                    basketFrame.transform.localPosition
                      = Vector3.Lerp(basketFrameBeginPos, basketFrameEndPos, (posYTimer / levelTransitionTime));

                    if (posYTimer >= levelTransitionTime)
                    {
                        SetBasketAnimation();
                        BeginGameplay();
                    }
                }

                break;

            case BasketballGameState.Gameplay:

                // Guards levelData indexing when currentLevel has passed the last level.
                if (currentLevel >= levelData.Length)
                {

                    return;
                }

                if (levelData[currentLevel].basketMovement == BasketMovement.None) return;

                Vector3 move = new Vector3(0, 0, 0);

                // With speed 2 lerpTimer grows 1 per second and PingPong runs 0 to 1 and back
                // every 2 seconds; speed 4 halves that.
                lerpTimer += Time.deltaTime * speed / 2;

                float bounce = Mathf.PingPong(lerpTimer, 1);

                // vertical movement for basket 
                if (levelData[currentLevel].basketMovement == BasketMovement.VerticalSlow
                    || levelData[currentLevel].basketMovement == BasketMovement.VerticalFast)
                {
                    float newPosY = Mathf.Sin(Time.time * speed) * amplitude;
                    // Moves between the target height and amplitude below it, e.g. y 1 down to
                    // -0.6 for a Top basket.
                    newPosY = Mathf.Lerp(basketFrameEndPos.y, basketFrameEndPos.y - amplitude, bounce);

                    move = new Vector3(0, newPosY, 0);
                    basketFrame.transform.localPosition = move;

                }
                else
                {// horizontal movement for basket 

                    if (levelData[currentLevel].basketMovement == BasketMovement.HorizontalSlow
                 || levelData[currentLevel].basketMovement == BasketMovement.HorizontalFast)
                    {
                        float newPosX = Mathf.Sin(Time.time * (speed / 1.5f)) * (amplitude * 1.5f);
                        // Moves between the target x and 2.4 units left of it at the default
                        // amplitude.
                        newPosX = Mathf.Lerp(activeBasketEndPos.x, activeBasketEndPos.x - (amplitude * 1.5f), bounce);

                        move = new Vector3(newPosX, activeBasket.transform.localPosition.y, 0);
                        activeBasket.transform.localPosition = move;
                    }

                }

                break;

            case BasketballGameState.WatchAdToContinue:

                // Polls the shared reward key each frame: the matching key continues the run, the
                // failure key ends it and anything else keeps waiting. Clearing the key stops it
                // from acting again on a later frame or ad.
                if(CalneNor.CalneNor.instance.currentGetFreeKey == "WatchAdToContinueBasketballGame")
                {

                    PartialRestart();
                    CalneNor.CalneNor.instance.currentGetFreeKey = "";
                    WJUtils.SetGetFreeUnlocked("WatchAdToContinueBasketballGame");

                }
                else if(CalneNor.CalneNor.instance.currentGetFreeKey == CalneNor.CalneNor.instance.getFreeFailed)
                {
                    CalneNor.CalneNor.instance.currentGetFreeKey = "";
                    HideWatchAdPopUp();
                    GameLost();

                }

               

                break;

            case BasketballGameState.Win:

                break;

            case BasketballGameState.Lose:

                break;

            case BasketballGameState.Exit:

                break;


            default:

                break;
				
        }
    }

}
