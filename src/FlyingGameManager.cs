/*
 * Runs a side-scrolling flying round. The manager sets up the flyer and the screen-edge colliders,
 * then each frame spawns clouds, obstacles, coins and weighted random power-ups at the right edge.
 * Each spawned object carries a ScrollAcrossScript that moves it left at the shared
 * scrollingSpeed. Spawning is paced by distance scrolled rather than by time, and scrollingSpeed
 * follows speedCurve until maxGameTime ends the round as won. Losing the last life, or winning,
 * scales in the end panel and freezes time; the panel buttons restore time before loading a scene.
 */
using Spine.Unity;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Weighted entry for the random power-up pick; a weight of 0 is never picked.
/// </summary>
[Serializable]
public class PowerUp
{
    public GameObject prefab;
    public int weight;
}

public class FlyingGameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake. A later manager destroys only its own component and leaves this one
    /// in place.
    /// </summary>
    public static FlyingGameManager instance;
    public GameObject cloudPrefab;
    public FlyingUnicornController flyer;
    public GameObject temporaryPowerUp;
    public Sprite[] cloudSprites;
    public GameObject[] obstacles;
    public GameObject coinPrefab;
    public GameObject coinEffect;
    public GameObject powerUpEffect;
    public PowerUp[] powerUps;
    [Range(0, 100)]
    public float spawnChance;

    /// <summary>
    /// Recomputed from speedCurve every frame, so any Inspector value is overwritten. Power-ups
    /// change it only through baseScrollingSpeedMultiplier.
    /// </summary>
    [HideInInspector]
    public float scrollingSpeed;
    public float baseScrollingSpeedMultiplier;
    public BoxCollider2D[] bounds;
    /// <summary>
    /// Distance in scrolled units between cloud rows. Obstacles, coins and power-up rolls use 4.1,
    /// 5.1 and 7.8 times this distance.
    /// </summary>
    public float spawningTimeStep;
    public Vector3 spawnOffset;
    public AnimationCurve speedCurve;
    public float maxGameTime;
    /// <summary>
    /// Counts the shown hearts: hearts[lives - 1] is the last active one, and AddLife caps the
    /// count at three.
    /// </summary>
    public int lives;

    public TextMeshProUGUI coinText;
    public TextMeshProUGUI coinTextEnd;
    public RectTransform uiPanel;
    public GameObject[] hearts;

    /// <summary>
    /// Each spawn timer accumulates scrolled distance (deltaTime times scrollingSpeed), not
    /// seconds, so spacing stays even as speed rises.
    /// </summary>
    private float cloudTimer;
    private float obstacleTimer;
    private float coinTimer;
    private float powerUpTimer;
    private float gameTimer;
    private Vector3 topEdgeStartPos;
    private Vector3 bottomEdgeStartPos;
    private Vector3 rightSide;
    private float screenWidth;
    private float screenHeight;
    private int coinAmount;
    private bool gameEnded;
    /// <summary>
    /// Counts down at dampingSpeed per second, so a shake of 0.5 lasts 0.25 seconds.
    /// </summary>
    float shakeDuration;
    float shakeMagnitude = 0.2f;
    float dampingSpeed = 2f;
    /// <summary>
    /// Camera world position taken in Awake; the camera is put back here every frame that no shake
    /// is running.
    /// </summary>
    Vector3 initialPosition;

    private void Awake()
    {
        if(instance != null)
        {
            Destroy(this);
            return;
        }
        instance = this;
        // The end panel starts hidden, and ShowUI scales it in.
        uiPanel.localScale = Vector3.zero;
        initialPosition = Camera.main.transform.position;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Order matters: SetTopBottomColliders sets screenWidth and IncreaseScrollSpeedUpdate sets
        // scrollingSpeed, and SpawnCloudsGameStart needs both to prefill the screen.
        InitializeUnicorn();
        GetScreenEdgePositions();
        SetTopBottomColliders();
        IncreaseScrollSpeedUpdate();
        SpawnCloudsGameStart();
    }

    private void SpawnCloudsGameStart()
    {
        // Start sets scrollingSpeed from the speed curve first, as Update does, so the bound is
        // finite.
        for (int i = 0; i < screenWidth / scrollingSpeed; i++)
        {
            // Example: screenWidth 10, scrollingSpeed 5 and spawningTimeStep 1 give two rows (i =
            // 0, 1) at x offsets 0 and -2 from the right edge.
            Vector3 offset = new Vector3(-screenWidth / (scrollingSpeed * spawningTimeStep * spawningTimeStep) * i, 0);
            SpawnCloud(bottomEdgeStartPos + offset, 1,1);
            SpawnCloud(topEdgeStartPos + offset, 1, 1);
            SpawnCloud(bottomEdgeStartPos + offset, 1.2f, -1);
            SpawnCloud(topEdgeStartPos + offset, 1.2f, -1);
        }
    }

    private void InitializeUnicorn()
    {
        // Touch start and touch end from the input manager go straight to the flyer controller.
        FlyingGameInputManager.instance.OnTouchStart.AddListener(flyer.OnTouchStart);
        FlyingGameInputManager.instance.OnTouchEnd.AddListener(flyer.OnTouchEnd);
        var u = flyer.GetComponent<JumpingUnicorn>();
        // The int overload of Range excludes its upper bound, so the first argument is 0 to 10.
        u.Init(UnityEngine.Random.Range(0, 11), 2);
        u.animController.ResetTrack(u.animList.TrackMovement);
        u.animController.PlayAnimation(u.GetAnimation(Animations.InTheAir, -1), true, Direction.Neutral);
        SoundController.instance.PlayLoopSound(Sounds.EraseLoop, false, 0, 0.15f, 0.2f);
    }

    private void SetTopBottomColliders()
    {
        var startingScreenPos = Camera.main.ScreenToWorldPoint(new Vector3(0, 0));
        rightSide = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight / 2f));
        rightSide = new Vector3(rightSide.x, rightSide.y);
        screenWidth = Mathf.Abs(startingScreenPos.x - rightSide.x);
        // bounds[0] is centred on the top edge and bounds[1] on the bottom edge; each is as wide
        // as the screen and 0.5 thick.
        bounds[0].transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth / 2f, Camera.main.pixelHeight));
        bounds[0].size = new Vector2(screenWidth, 0.5f);
        bounds[1].transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth / 2f, 0));
        bounds[1].size = new Vector2(screenWidth, 0.5f);
    }

    private void GetScreenEdgePositions()
    {
        // Both sit on the right edge: topEdgeStartPos at the top pixel row, bottomEdgeStartPos at
        // the bottom one.
        topEdgeStartPos = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight));
        // Dropping z here and in rightSide limits spawn depth to spawnOffset.z plus each cloud
        // layer's own z.
        topEdgeStartPos = new Vector3(topEdgeStartPos.x, topEdgeStartPos.y);
        bottomEdgeStartPos = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, 0));
        bottomEdgeStartPos = new Vector3(bottomEdgeStartPos.x, bottomEdgeStartPos.y);
        screenHeight = Math.Abs(topEdgeStartPos.y - bottomEdgeStartPos.y);
    }

    private void SpawnCloud(Vector3 startPos, float multiplier, float z)
    {
        // Clouds go either at z +1 moving at normal speed or at z -1 moving 1.2 times faster, each
        // with a random sprite from cloudSprites.
        Instantiate(cloudPrefab, startPos + spawnOffset + new Vector3(0,0,z), Quaternion.identity, gameObject.transform).GetComponent<ScrollAcrossScript>().Init(multiplier, GetTimeToCrossTheScreen(multiplier), cloudSprites[UnityEngine.Random.Range(0, cloudSprites.Length)]);
    }

    // Update is called once per frame
    void Update()
    {
        // Clouds keep spawning after the round ends; all other spawning and the speed update stop.
        SpawnCloudsUpdate();
        if (!gameEnded)
        {
            SpawnObstaclesUpdate();
            SpawnCoinUpdate();
            SpawnPowerUpUpdate();
            IncreaseScrollSpeedUpdate();
        }
        CameraShakeUpdate();
    }

    private void CameraShakeUpdate()
    {
        if (shakeDuration > 0)
        {
            // insideUnitSphere also moves the camera along z, by up to shakeMagnitude.
            Camera.main.transform.localPosition = initialPosition + UnityEngine.Random.insideUnitSphere * shakeMagnitude;
            shakeDuration -= Time.deltaTime * dampingSpeed;
        }
        else
        {
            shakeDuration = 0f;
            Camera.main.transform.localPosition = initialPosition;
        }
    }

    public void TriggerShake(float duration)
    {
        shakeDuration = duration;
    }

    private void SpawnPowerUpUpdate()
    {
        powerUpTimer += Time.deltaTime * scrollingSpeed;
        // After every 7.8 steps of scrolled distance, spawnChance is rolled as a percentage
        // against a draw from 0 to 100.
        if (powerUpTimer > spawningTimeStep * 7.8f)
        {
            powerUpTimer = 0;
            TrySpawnPowerUp();
        }
    }

    private void TrySpawnPowerUp()
    {
        if(spawnChance >= UnityEngine.Random.Range(0, 100f))
        {
            // The upper bound is exclusive. With weights 2 and 3 the draw is 0..4: 0-1 picks the
            // first and 2-4 the second.
            int random = UnityEngine.Random.Range(0, TotalValueOfPowerUps());
            // If every weight is 0, the draw is 0, no running total ever exceeds it, and nothing
            // spawns.
            int total = 0;
            for (int i = 0; i < powerUps.Length; i++)
            {
                total += powerUps[i].weight;
                if(total > random)
                {
                    // Power-ups scroll at 0.7 times the shared speed.
                    Instantiate(powerUps[i].prefab, RandomizedOffsetSpawnPosition(), Quaternion.identity, transform).GetComponent<ScrollAcrossScript>().Init(0.7f, GetTimeToCrossTheScreen(0.7f));
                    break;
                }
            }
        }
    }

    private float GetTimeToCrossTheScreen(float multiplier = 1)
    {
        // The lifetime covers the screen width, plus three spawn offsets, plus two units of
        // margin, at half the current speed. Example: width 10, spawnOffset.x 1, speed 5 and
        // multiplier 1 give 15 / 2.5 = 6 seconds. The lifetime is fixed at spawn, while movement
        // follows later speed changes.
        return (screenWidth + spawnOffset.x * 3 + 2) / (scrollingSpeed * multiplier * 0.5f);
    }

    private int TotalValueOfPowerUps()
    {
        int total = 0;
        for (int i = 0; i < powerUps.Length; i++)
        {
            total += powerUps[i].weight;
        }
        return total;
    }

    private void SpawnCoinUpdate()
    {
        coinTimer += Time.deltaTime * scrollingSpeed;
        if (coinTimer > spawningTimeStep * 5.1f)
        {
            SpawnCoin();
            coinTimer = 0;
        }
    }

    private void SpawnCoin()
    {
        // Coins cover the same distance over the full speed, so they get half the lifetime
        // GetTimeToCrossTheScreen would give.
        Instantiate(coinPrefab, RandomizedOffsetSpawnPosition(), Quaternion.identity, transform).GetComponent<ScrollAcrossScript>().Init(1, (screenWidth + spawnOffset.x * 3 + 2) / scrollingSpeed);
    }

    private void SpawnObstaclesUpdate()
    {
        obstacleTimer += Time.deltaTime * scrollingSpeed;
        if (obstacleTimer > spawningTimeStep * 4.1f)
        {
            SpawnObstacle();
            obstacleTimer = 0;
        }
    }

    private void IncreaseScrollSpeedUpdate()
    {
        gameTimer += Time.deltaTime;
        if(gameTimer < maxGameTime)
        {
            // The curve takes elapsed play time as 0..1, and its value times 10 is floored at 1
            // before the multiplier. A curve value of 0.05 still gives a speed of 1 times
            // baseScrollingSpeedMultiplier.
            scrollingSpeed = Mathf.Max(speedCurve.Evaluate(gameTimer / maxGameTime) * 10, 1) * baseScrollingSpeedMultiplier;
        }
        else
        {
            // Past maxGameTime the speed stays at its last value, and the gameEnded check makes
            // GameWon run only once.
            if (!gameEnded)
            {
                GameWon();
            }
        }
    }

    private void SpawnCloudsUpdate()
    {
        cloudTimer += Time.deltaTime * scrollingSpeed;
        if (cloudTimer > spawningTimeStep)
        {
            SpawnCloud(bottomEdgeStartPos, 1, 1);
            SpawnCloud(topEdgeStartPos, 1, 1);
            SpawnCloud(bottomEdgeStartPos, 1.2f, -1);
            SpawnCloud(topEdgeStartPos, 1.2f, -1);
            cloudTimer = 0;
        }
    }

    private void SpawnObstacle()
    {
        GameObject obstacle = Instantiate(obstacles[UnityEngine.Random.Range(0, obstacles.Length)], RandomizedOffsetSpawnPosition(), Quaternion.identity, transform);
        obstacle.GetComponent<ScrollAcrossScript>().Init(1, GetTimeToCrossTheScreen());
        obstacle.GetComponent<ObstacleInitialization>().Init();
    }

    private Vector3 RandomizedOffsetSpawnPosition()
    {
        // The vertical spread is screenHeight - 1, centred on the right-edge midpoint, which
        // leaves half a unit free at top and bottom. A screenHeight of 10 gives -4.5 to 4.5.
        return rightSide + spawnOffset + new Vector3(0, UnityEngine.Random.Range(-(screenHeight - 1) / 2, (screenHeight - 1) / 2));
    }

    internal void GameWon()
    {
        gameEnded = true;
        SoundController.instance.PlaySound(Sounds.BasketBallWin);
        // Time freezes as soon as the panel starts scaling in.
        ShowUI(true, ()=> { Time.timeScale = 0; });
    }

    private void ShowUI(bool state, Action onStart = null, Action onComplete = null)
    {
        coinTextEnd.text = coinAmount.ToString();
        // The tween ignores timeScale, so it still plays while time is frozen. coinTextEnd is
        // refreshed on every call, both showing and hiding.
        uiPanel.LeanScale(state ? Vector3.one : Vector3.zero, 0.2f).setOnStart(onStart).setOnComplete(()=> { onComplete?.Invoke(); }).setIgnoreTimeScale(true);
    }

    internal void HitObstacle()
    {
        SoundController.instance.PlaySound(Sounds.MachineNegative);
        RemoveLife();
        if(lives <= 0)
        {
            gameEnded = true;
            // This is the same end screen as a win, but without the win sound.
            ShowUI(true, () => { Time.timeScale = 0; });
        }
        else
        {
            // Surviving a hit gives three seconds with Player/Obstacle collisions ignored and the
            // flyer drawn at half alpha.
            Instantiate(temporaryPowerUp, transform).GetComponent<TemporaryEffect>().Init(3,
                () =>
                {
                    Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Obstacle"), true);
                    instance.flyer.GetComponent<JumpingUnicorn>().skeletonAnimation.Skeleton.A = 0.5f;
                },
                (timePassed) =>
                {
                    // Puts the immunity back if another hit's effect ended and re-enabled
                    // collisions while this effect is still running.
                    if (!Physics2D.GetIgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Obstacle")))
                    {
                        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Obstacle"), true);
                        instance.flyer.GetComponent<JumpingUnicorn>().skeletonAnimation.Skeleton.A = 0.5f;
                    }
                },
                () => { Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Obstacle"), false);
                    instance.flyer.GetComponent<JumpingUnicorn>().skeletonAnimation.Skeleton.A = 1;
                });
        }
    }

    public void RemoveLife()
    {
        // Hides the highest active heart before decrementing, so the shown hearts stay matched to
        // lives.
        hearts[lives - 1].SetActive(false);
        lives--;
    }

    public void AddLife()
    {
        if(lives < 3)
        {
            // hearts[lives] is the first hidden heart.
            hearts[lives].SetActive(true);
            lives++;
        }
    }

    internal void CoinCollected(GameObject coin)
    {
        coinAmount++;
        coinText.text = string.Format("{0}", coinAmount);
        Instantiate(coinEffect, coin.transform.position, Quaternion.identity);
        SoundController.instance.PlaySound(Sounds.EarnCoin);
        Destroy(coin);
    }

    internal void PowerUpCollected(GameObject powerUp)
    {
        powerUp.GetComponent<BasePowerUp>().ApplyPowerUp();
        Instantiate(powerUpEffect, powerUp.transform.position, Quaternion.identity);
        SoundController.instance.PlaySound(Sounds.MachineApprove);
        Destroy(powerUp);
    }

    public void GoBackPress()
    {
        // Time.timeScale is global and carries over into the next scene, so it is reset to 1
        // before loading.
        ShowUI(false, null, () => { Time.timeScale = 1; SceneManager.LoadScene("PrototypeMenu"); });
    }

    public void TryAgainPress()
    {
        ShowUI(false, null, () => { Time.timeScale = 1; SceneManager.LoadScene("FlyingPrototype"); });
    }


}
