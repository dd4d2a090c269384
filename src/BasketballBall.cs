using CalneNor;
using UnityEngine;

/// <summary>
/// A ball animal of the basketball game: waits off screen, walks to its waiting spot, is loaded
/// into the cannon when it is first in line, and after a shot either scores (and comes back to the
/// line) or misses (and is taken out of play).
/// </summary>
public class BasketballBall : MonoBehaviour
{
    public BasketballAnimalState state;
    public Collider myCollider;

    /* Distance between the off screen slots, left of the left wall */
    public float offScreenSpacing = 1.5f;

    /* A shot that neither scores nor leaves the game area in this time is a miss */
    public float maxFlightTime = 5f;

    private Rigidbody body;
    private Transform target;
    private Vector3 moveFrom;
    private float moveTime;
    private float moveTimer;
    private bool moving;
    private bool flying;
    private float flightTimer;

    void Awake()
    {
        body = GetComponent<Rigidbody>();

        if (myCollider == null)
        {
            myCollider = GetComponent<Collider>();
        }
    }

    public void InitOffSreenPosition(int i)
    {
        BasketballGameController game = BasketballGameController.instance;

        // A ball still sitting in the cannon frees it, so the cannon takes the next ball in line.
        if (game.cannon.animalGameObject == gameObject)
        {
            game.cannon.animalGameObject = null;
            game.cannon.SetEmpty();
        }

        gameObject.SetActive(true);
        moving = false;
        flying = false;
        Stop();

        // Slot i lies i + 1 spacings left of the left wall, out of view.
        Vector3 pos = game.leftWall.position;
        pos.x -= offScreenSpacing * (i + 1);
        pos.z = transform.position.z;
        transform.position = pos;

        state = BasketballAnimalState.Ready;
    }

    public void SetTarget(Transform _target)
    {
        target = _target;
    }

    /// <summary>
    /// Moves to the target in _time seconds; the first ball in line then loads into the cannon.
    /// </summary>
    public void GoToTarget(float _time)
    {
        Stop();
        flying = false;
        moveFrom = transform.position;
        moveTime = _time;
        moveTimer = 0;
        moving = true;
    }

    public void Shoot(Vector3 _velocity)
    {
        moving = false;
        body.isKinematic = false;
        body.useGravity = true;
        body.velocity = _velocity;
        flightTimer = 0;
        flying = true;
    }

    void Update()
    {
        if (moving)
        {
            moveTimer += Time.deltaTime;
            float t = moveTime > 0 ? Mathf.Clamp01(moveTimer / moveTime) : 1f;
            transform.position = Vector3.Lerp(moveFrom, target.position, t);

            if (t >= 1f)
            {
                moving = false;
                TryMount();
            }
        }
        else if (flying)
        {
            flightTimer += Time.deltaTime;

            if (OutOfGameArea() || flightTimer >= maxFlightTime)
            {
                Miss();
            }
        }
    }

    void TryMount()
    {
        BasketballGameController game = BasketballGameController.instance;

        if (game.gameplayBalls.Count > 0 && game.gameplayBalls[0] == this && game.cannon.state == ToyState.Empty)
        {
            game.cannon.BeginEquip(gameObject);
        }
    }

    /// <summary>
    /// The walls mark the game area: left and right of them, or below them, the ball is lost.
    /// </summary>
    bool OutOfGameArea()
    {
        BasketballGameController game = BasketballGameController.instance;
        Vector3 pos = transform.position;

        return pos.x < game.leftWall.position.x
            || pos.x > game.rightWall.position.x
            || pos.y < game.leftWall.position.y;
    }

    void OnTriggerEnter(Collider other)
    {
        if (!flying)
        {
            return;
        }

        BasketballReward reward = other.GetComponent<BasketballReward>();

        if (reward != null)
        {
            Score(reward);
        }
    }

    void Score(BasketballReward reward)
    {
        flying = false;
        Stop();

        BasketballGameController game = BasketballGameController.instance;

        SoundController.instance.PlaySound(Sounds.BasketBallNet);

        if (game.coinHitFX != null)
        {
            Instantiate(game.coinHitFX, reward.transform.position, Quaternion.identity);
        }

        if (reward.rewardType == RewardType.Gift)
        {
            AddGift();
        }
        else
        {
            // The coin that flies from the basket to the bar is the game's own coin.
            game.coinsBar.prefabCoin = game.prefabCoin;
            game.coinsBar.AddCoins(reward.coinValue, reward.transform.position);
        }

        reward.Hide();

        game.progress.MoveToNewPos();
        game.IncreaseLevel();
        game.InitLevel();

        // The ball stays in play and goes back to its waiting spot.
        game.MountNextAnimal();
    }

    void Miss()
    {
        flying = false;
        Stop();
        state = BasketballAnimalState.RemoveFromScreen;
        gameObject.SetActive(false);

        BasketballGameController game = BasketballGameController.instance;
        game.MountNextAnimal();
        game.CheckGameState();
    }

    void AddGift()
    {
        // As in the other mini games, nothing is granted unless a GiftList is already stored.
        string json = SavedData.GetJSON("GiftList");

        if (json != null)
        {
            GiftList list = JsonUtility.FromJson<GiftList>(json);
            list.list.Add(new GiftData(0, 0, (byte)GiftboxType.ItemLevel, 0, (byte)SavedData.GetInt("ToyGiftIndex")));
            SavedData.SetJSON("GiftList", JsonUtility.ToJson(list));
            SavedData.SetInt("ToyGiftIndex", SavedData.GetInt("ToyGiftIndex") + 1);
            SavedData.SetInt("MinigameLevel", SavedData.GetInt("MinigameLevel") + 1);
        }
    }

    void Stop()
    {
        body.velocity = Vector3.zero;
        body.isKinematic = true;
    }
}
