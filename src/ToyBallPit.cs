/*
 * Ball-pit dome toy that spawns a grid of balls at Start and animates an equipped animal by hand.
 * While an animal is inside, EquipedUpdate runs one of three modes per frame: rising and falling
 * under gravity, waiting out the delay before a touch-triggered jump, or walking back and forth
 * with random low hops. Each landing calls JumpEnded, which kicks nearby balls. Balls horizontally
 * near the animal have their shadows hidden, and all shadows return on equip and removal. The
 * turbulence area and the looping dome sound run from equip until removal, and the animal leaves
 * toward jumpTargetPos once timeInToy passes while it is on the ground.
 */
using UnityEngine;

public class ToyBallPit : ToyBase
{
    [Header("Ball Pit Dome")]
    public GameObject prefabBall;
    public int ballCount;
    public BallPitBall[] balls;
    public float ballForce;

    public TurbulenceArea tubulence;
    /// <summary>
    /// Vertical motion is integrated by hand here; the animal's own rigidbody is kinematic while in
    /// a toy.
    /// </summary>
    float gravity = -9.81f;
    /// <summary>
    /// midairY is height above the snap point, walkX is the horizontal offset before scaling, and
    /// velocity is the vertical speed of the current jump.
    /// </summary>
    float midairY;
    float walkX;
    bool midair;
    int walkDir = 1;
    float velocity;
    public float jumpVelocity = 5;
    public float lowJumpVelocity = 4;
    public float normalWalkDistance = 0.8f;
    public float maskedWalkDistance = 0.45f;
    public float rotationLimit = 15f;
    public float speedMultiplier = 2f;
    float jumpDelay;
    float lowJumpDelay;

    public GameObject ballCover;
    /// <summary>
    /// Counts down once from load; the cover is hidden after one second.
    /// </summary>
    float coverTime = 1f;
    bool triggerJump;
    bool hadAnimal;
    bool isLowJump;

    [SerializeField]
    float animalPosOffsetToDisableBallShadows;

    [SerializeField]
    Transform jumpTargetPos;


    public override void Start()
    {
        base.Start();
        // Eight balls per row, 0.2 apart across and 0.4 apart up, starting 1 left of and 2 above
        // the toy. Ball 9 (column 1, row 1) spawns at x−0.8, y+2.4.
        balls = new BallPitBall[ballCount];
        int maxLine = 8;
        int column = 0;
        int row = 0;

        float separation = 0.2f;

        for (int i = 0; i < ballCount; i++)
        {
            Vector3 pos = transform.position;
            pos.x += column * separation - 1;
            pos.y += row * separation * 2 + 2;

            // Instantiate Ball
            GameObject ballObject = Object.Instantiate(prefabBall, pos, Quaternion.identity, World.instance.gameParent);
            balls[i] = ballObject.GetComponent<BallPitBall>();
            balls[i].pit = transform;
            balls[i].index = i;
            balls[i].SetArea(tubulence.gameObject);

            column++;

            if (column >= maxLine)
            {
                row++;
                column = 0;
            }
        }
    }

    /// <summary>
    /// A touch queues a full jump and restarts the stay timer, so touching keeps the animal inside
    /// longer. Idle plays only if it is on the ground.
    /// </summary>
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

    public override void Update()
    {
        base.Update();

        if (coverTime > 0f)
        {
            coverTime -= Time.deltaTime;
            if (coverTime <= 0f)
            {
                ballCover.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Range(1, 3) on ints gives a stride of 1 or 2, so about two thirds of the balls are visited;
    /// only those within 1 unit of the pit get a random upward kick. isLowJump is still set when
    /// this runs, so low hops kick at half strength.
    /// </summary>
    public override void JumpEnded()
    {
        for (int i = 0, n = balls.Length; i < n; i += UnityEngine.Random.Range(1, 3))
        {
            if (Vector3.Distance(balls[i].transform.position, transform.position) < 1)
            {
                balls[i].rb.AddForce(new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(0.5f, 1f), 0).normalized * ballForce * (isLowJump ? 0.5f : 1), ForceMode.Impulse);
            }
        }
        SoundController.instance.PlaySound(Sounds.AnimalInBallPit, 0.8f, true, transform.position.x);
    }

    public override void EquipedUpdate()
    {
        // With no animal, the walk state is reset so the next animal starts fresh at the snap
        // point.
        if (animal == null)
        {
            hadAnimal = false;
            midairY = 0;
            walkX = 0;
            return;
        }

        // handle hide balls
        foreach (var ball in balls)
        {

            // A ball whose x lies within animalPosOffsetToDisableBallShadows of the animal loses
            // its shadow; every other ball shows one.
            if (ball.transform.position.x > animal.transform.position.x - animalPosOffsetToDisableBallShadows && ball.transform.position.x < animal.transform.position.x + animalPosOffsetToDisableBallShadows)
            {
                ball.Shadow.gameObject.SetActive(false);
            }
            else
            {
                ball.Shadow.gameObject.SetActive(true);
            }
        }

        if (midair)
        {
            // Simple Euler step: with jumpVelocity 5, the peak is about 5²/(2·9.81) ≈ 1.27 units,
            // reached after roughly half a second.
            midairY += velocity * Time.deltaTime;
            velocity += gravity * Time.deltaTime;

            if (midairY <= 0)
            {
                midairY = 0;
                // After landing, a queued touch jump waits half a second before it can fire.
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
            // jumpDelay starts at 0, so the very first touch jump fires on the next frame.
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
            // On the first grounded frame with a new animal, the walk animation starts and the
            // first low hop is scheduled 1 to 3 seconds out.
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


            // walkX moves 1 unit per second between 0.5 and 2.5, so one sweep takes 2 seconds. At
            // normal distance 0.8, that is 0.4 to 2.0 world units right of the snap point.
            walkX += walkDir * Time.deltaTime;


            if (walkX >= 2.5f)
            {
                walkDir = -1;
                walkX = 2.5f;
                animal.PlayAnimation(Animations.WalkDirectionalRandom, true, Direction.Left);
                SoundController.instance.PlaySound(Sounds.BallPitWalk, 0.8f, true, transform.position.x);

                animal.skeletonAnimation.timeScale = 1f;
            }
            else if (walkX <= 0.5f)
            {
                walkDir = 1;
                walkX = 0.5f;
                SoundController.instance.PlaySound(Sounds.BallPitWalk, 0.8f, true, transform.position.x);
                animal.PlayAnimation(Animations.WalkDirectionalRandom, true, Direction.Right);

                animal.skeletonAnimation.timeScale = 1f;
            }
        }

        float walkDistance = normalWalkDistance;
        // Animals wearing a hat walk a narrower range (0.45 instead of 0.8 per walk unit).
        if (animal.DoesHatExist())
        {
            walkDistance = maskedWalkDistance;
        }

        if (midair)
        {
            animal.transform.position = toySnapPosition.position + Vector3.up * midairY + Vector3.right * walkX * walkDistance;
            animal.transform.rotation = Quaternion.identity;
        }

        else
        {
            animal.transform.position = toySnapPosition.position + Vector3.right * walkX * walkDistance;
            animal.transform.rotation = Quaternion.identity;
        }


        hadAnimal = true;

        equipedTimer += Time.deltaTime;

        if (equipedTimer >= timeInToy)
        {
            // Removal waits until the animal is on the ground, so a jump is never cut short.
            if (!midair)
            {
                BeginRemove();
            }
        }
    }

    public override void BeginRemove()
    {
        // The exit jump targets jumpTargetPos rather than where the animal came from.
        beginPos = jumpTargetPos.position;
        base.BeginRemove();
        equipedTimer = 0;
        walkX = 0;
        jumpDelay = 0.5f;
        hadAnimal = false;
        triggerJump = false;
    }

    public override void BeginEquip(GameObject obj)
    {
        base.BeginEquip(obj);
        tubulence.isActive = true;
        // Must follow base.BeginEquip, which sets beginPos from the animal's position.
        beginPos = jumpTargetPos.position;
    }

    public override void EndRemove()
    {
        // Runs before base.EndRemove, which clears the animal reference.
        animal.sphereCollider.enabled = true;
        base.EndRemove();
        tubulence.isActive = false;
        SoundController.instance.PlaySound(Sounds.BallPitDomeOff, 1, true, transform.position.x);
        SoundController.instance.StopLoopSound(Sounds.BallPitDomeRun);

        ShowBallShadows();
    }

    public override void EndEquip()
    {
        // The animal's collider is off while inside the dome and is re-enabled in EndRemove.
        animal.sphereCollider.enabled = false;
        base.EndEquip();
        SoundController.instance.PlaySound(Sounds.BallPitDomeOn, 1, true, transform.position.x);
        SoundController.instance.PlayLoopSound(Sounds.BallPitDomeRun, true, transform.position.x, 1, -1);

        ShowBallShadows();
    }

    /// <summary>
    /// Undoes any hiding done by EquipedUpdate.
    /// </summary>
    private void ShowBallShadows()
    {
        foreach (var ball in balls)
        {
            ball.Shadow.gameObject.SetActive(true);
        }
    }
}
