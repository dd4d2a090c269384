/*
 * Slide toy that drops an animal into a ball pit. EndEquip starts the slide animation, and
 * EquipedUpdate has two phases. First, for slideFor seconds, the animal is pinned to
 * toySnapPosition. Then the pit phase runs: the balls scatter once, and the same jump, hop and
 * walk logic as the dome runs around poolSnapPos. Balls are spawned near the snap point with
 * poolSnapPos as their pit and told to return automatically. The slide pivot's starting pose is
 * captured at Start and restored on each equip.
 */
using UnityEngine;

public class ToyBallPitSlide : ToyBase
{
    public float jumpVelocity = 5;
    public float lowJumpVelocity = 4;
    public float normalWalkDistance = 0.8f;
    public float maskedWalkDistance = 0.45f;
    public float rotationLimit = 15f;
    public float speedMultiplier = 2f;
    /// <summary>
    /// Seconds the animal stays on the slide before entering the pit phase.
    /// </summary>
    public float slideFor = 1;

    [Header("BallPitSlide")]
    public GameObject prefabBall;
    public int ballCount;
    public BallPitBall[] balls;
    public float ballForce;
    float gravity = -9.81f;
    float midairY;
    float walkX;
    bool midair;
    int walkDir = 1;
    float velocity;
    float jumpDelay;
    float lowJumpDelay;
    bool triggerJump;
    bool hadAnimal;
    bool isLowJump;

    [Header("Slide")]
    [SerializeField]
    Transform toySnapPivot;

    public Transform poolSnapPos;

    /// <summary>
    /// The pivot's local pose captured at Start; BeginEquip restores it so each ride starts from
    /// the same pose.
    /// </summary>
    Vector3 toySnapInitialLocalPosition;
    Vector3 toySnapInitialLocalEulerAngles;

    float slideTimer;
    /// <summary>
    /// True during the pit phase; false while sliding. BeginRemove clears it.
    /// </summary>
    bool inBallPit;

    /// <summary>
    /// Limits the ball scatter to once per visit; it is cleared after the removal that ends the
    /// visit.
    /// </summary>
    bool ballsDispersed;



    public override void Start()
    {
        base.Start();
        balls = new BallPitBall[ballCount];
        int maxLine = 8;
        int column = 0;
        int row = 0;

        float separation = 0.2f;

        for (int i = 0; i < ballCount; i++)
        {
            // The grid starts 1 unit above the snap point, and row 0's −1 offset cancels that, so
            // row 0 sits at snap height. Columns span x−1 to x+0.4.
            Vector3 pos = toySnapPosition.position + new Vector3(0, 1, 0);
            pos.x += column * separation - 1;
            pos.y += row * separation * 2 - 1;

            // Instantiate Ball
            GameObject ballObject = Object.Instantiate(prefabBall, pos, Quaternion.identity, World.instance.gameParent);
            balls[i] = ballObject.GetComponent<BallPitBall>();
            balls[i].pit = poolSnapPos;
            balls[i].index = i;
            balls[i].returnAutomatically = true;

            column++;

            if (column >= maxLine)
            {
                row++;
                column = 0;
            }
        }

        toySnapInitialLocalPosition = toySnapPivot.localPosition;
        toySnapInitialLocalEulerAngles = toySnapPivot.localEulerAngles;
    }

    public override void OnTouch(DorvaraTouch _touch)
    {
        base.OnTouch(_touch);

        if (animal == null)
            return;

        if (!midair)
            animal.PlayAnimation(Animations.Idle);

        triggerJump = true;

        equipedTimer = 0;
    }

    /// <summary>
    /// Uses the same stride-1-or-2 sampling as the dome. Distance is measured from this toy's
    /// transform, not from poolSnapPos.
    /// </summary>
    void DisperseBalls()
    {
        if (ballsDispersed)
            return;

        for (int i = 0, n = balls.Length; i < n; i += UnityEngine.Random.Range(1, 3))
        {
            if (Vector3.Distance(balls[i].transform.position, transform.position) < 1)
            {
                balls[i].rb.AddForce(new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(0.5f, 1f), 0).normalized * ballForce * (isLowJump ? 0.5f : 1), ForceMode.Impulse);
            }
        }
        SoundController.instance.PlaySound(Sounds.AnimalInBallPit, 0.8f, true, transform.position.x);

        ballsDispersed = true;
    }

    public override void EquipedUpdate()
    {
        if (animal == null)
        {
            hadAnimal = false;
            midairY = 0;
            walkX = 0;
            return;
        }

        if (inBallPit)
        {
            // Called every pit-phase frame, but the ballsDispersed guard makes it act only on the
            // first.
            DisperseBalls();

            if (midair)
            {
                midairY += velocity * Time.deltaTime;
                velocity += gravity * Time.deltaTime;

                if (midairY <= 0)
                {
                    midairY = 0;
                    jumpDelay = 0.5f;
                    midair = false;
                    JumpEnded();
                    animal.PlayAnimation(Animations.WalkDirectionalRandom, true, (walkDir > 0 ? Direction.Right : Direction.Left));
                    animal.skeletonAnimation.timeScale = 1;
                    isLowJump = false;
                }
            }
            else if (triggerJump)
            {
                // A touch jump waits out jumpDelay, which is 0.5 after a landing or a removal.
                jumpDelay -= Time.deltaTime;

                if (jumpDelay <= 0f)
                {
                    velocity = jumpVelocity;
                    midairY = 0;
                    midair = true;
                    SoundController.instance.PlaySound(Sounds.AnimalJump, 2, true, transform.position.x);
                    SoundController.instance.PlaySound(Sounds.BallPitWalk, 0.8f, true, transform.position.x);
                    triggerJump = false;

                    animal.PlayAnimation(Animations.InTheAir, true, Direction.Neutral);
                }
            }
            else
            {
                // The first grounded pit frame starts walking and schedules a low hop 1 to 3
                // seconds out.
                if (!hadAnimal)
                {
                    animal.PlayAnimation(Animations.WalkDirectionalRandom, true, (walkDir > 0 ? Direction.Right : Direction.Left));
                    animal.skeletonAnimation.timeScale = 1f;
                    lowJumpDelay = UnityEngine.Random.Range(1f, 3f);
                }

                lowJumpDelay -= Time.deltaTime;

                if (lowJumpDelay <= 0f)
                {
                    velocity = lowJumpVelocity;
                    midairY = 0;
                    midair = true;
                    SoundController.instance.PlaySound(Sounds.AnimalJump, 2, true, transform.position.x);
                    SoundController.instance.PlaySound(Sounds.BallPitWalk, 0.8f, true, transform.position.x);
                    isLowJump = true;

                    animal.PlayAnimation(Animations.InTheAir, true, Direction.Neutral);
                    lowJumpDelay = UnityEngine.Random.Range(1f, 3f);

                }


                // walkX starts at 0 and bounces between −1 and 1. At 0.8 walk distance, that is
                // ±0.8 units around poolSnapPos.
                walkX += walkDir * Time.deltaTime;


                if (walkX >= 1f)
                {
                    walkDir = -1;
                    walkX = 1f;
                    animal.PlayAnimation(Animations.WalkDirectionalRandom, true, Direction.Left);
                    SoundController.instance.PlaySound(Sounds.BallPitWalk, 0.8f, true, transform.position.x);

                    animal.skeletonAnimation.timeScale = 1f;
                }
                else if (walkX <= -1f)
                {
                    walkDir = 1;
                    walkX = -1f;
                    SoundController.instance.PlaySound(Sounds.BallPitWalk, 0.8f, true, transform.position.x);
                    animal.PlayAnimation(Animations.WalkDirectionalRandom, true, Direction.Right);

                    animal.skeletonAnimation.timeScale = 1f;
                }
            }

            float walkDistance = normalWalkDistance;
            if (animal.DoesHatExist())
            {
                walkDistance = maskedWalkDistance;
            }

            if (midair)
            {
                animal.transform.position = poolSnapPos.position + Vector3.up * midairY + Vector3.right * walkX * walkDistance;
                animal.transform.rotation = Quaternion.identity;
            }

            else
            {
                animal.transform.position = poolSnapPos.position + Vector3.right * walkX * walkDistance;
                animal.transform.rotation = Quaternion.identity;
            }


            hadAnimal = true;

            equipedTimer += Time.deltaTime;


            if (equipedTimer >= timeInToy)
            {
                if (!midair)
                {
                    // Removal waits for the ground, and ballsDispersed is cleared so the next
                    // visit scatters the balls again.
                    BeginRemove();

                    ballsDispersed = false;
                }
            }
        }
        else
        {
            // The slide phase accumulates slideTimer until it reaches slideFor, then switches to
            // the pit and resets the timer.
            if (slideTimer >= slideFor)
            {
                if (this.state == ToyState.Equipped)
                {
                    inBallPit = true;
                    slideTimer = 0;
                }
            }
            else
            {
                slideTimer += Time.deltaTime;
            }

            if (animalGameObject != null)
            {
                // While sliding, the animal copies toySnapPosition's position and rotation every
                // frame.
                animalGameObject.transform.position = toySnapPosition.position;
                animalGameObject.transform.eulerAngles = toySnapPosition.eulerAngles;
            }
        }
    }

    public override void BeginRemove()
    {
        // The phase and jump state are reset before the base removal, so the next ride begins on
        // the slide, grounded, with zero vertical speed.
        equipedTimer = 0;
        walkX = 0;
        jumpDelay = 0.5f;
        hadAnimal = false;
        triggerJump = false;
        inBallPit = false;
        midair = false;
        velocity = 0;
        base.BeginRemove();
    }

    public override void BeginEquip(GameObject obj)
    {
        state = ToyState.Equipping;
        // Restores the slide pivot so the snap point is back at its starting pose before the
        // animal jumps to it.
        toySnapPivot.localPosition = toySnapInitialLocalPosition;
        toySnapPivot.localEulerAngles = toySnapInitialLocalEulerAngles;
        base.BeginEquip(obj);
    }

    public override void EndEquip()
    {
        base.EndEquip();
        animal.PlayAnimation(Animations.Slide, true, Direction.Right);
        // Starts the animator state named BallPitSlide at the same moment as the animal's slide
        // animation.
        animator.Play("BallPitSlide");

        state = ToyState.Equipped;

        SoundController.instance.PlaySound(Sounds.SlideDown, 0.7f, true, transform.position.x);

        // Keeps physics from moving the animal while the script positions it.
        animal.GetComponent<Rigidbody>().isKinematic = true;
    }
}
