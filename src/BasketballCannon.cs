using UnityEngine;

/// <summary>
/// The basketball cannon. The first ball in line jumps into it (Equipping, then Equipped); the
/// player aims the barrel and fires the ball at the basket. With UserRotateCannon a touch aims the
/// barrel at the finger and releasing fires; with UserButtonClick the barrel swings by itself and
/// a touch or the fire button shoots.
/// </summary>
public class BasketballCannon : ToyBase
{
    [Header("Cannon")]
    public ControllType controllType;

    /* Rotates around z; at angle 0 it points right. toySnapPosition sits at its mouth. */
    public Transform barrel;

    /* Aim limits in degrees above the horizontal */
    public float minAngle = 15f;
    public float maxAngle = 75f;

    /* Swings per second between the limits with UserButtonClick */
    public float swingSpeed = 0.5f;

    public float shotSpeed = 10f;

    private float angle;
    private DorvaraTouch aimTouch;
    private BasketballBall ball;

    public override void Start()
    {
        angle = (minAngle + maxAngle) / 2f;
        barrel.rotation = Quaternion.Euler(0, 0, angle);
    }

    public override void OnTouch(DorvaraTouch _touch)
    {
        if (controllType == ControllType.UserRotateCannon)
        {
            aimTouch = _touch;
        }
        else
        {
            Fire();
        }
    }

    public override void BeginEquip(GameObject obj)
    {
        animalGameObject = obj;
        ball = obj.GetComponent<BasketballBall>();
        startPos = obj.transform.position;
        jumpTime = 0;
        state = ToyState.Equipping;
    }

    public override void EndEquip()
    {
        animalGameObject.transform.position = toySnapPosition.position;
        state = ToyState.Equipped;
    }

    public override void EquipedUpdate()
    {
        animalGameObject.transform.position = toySnapPosition.position;
    }

    public override void Update()
    {
        Aim();

        switch (state)
        {
            case ToyState.Equipping:
                // The ball jumps in an arc from its waiting spot into the barrel.
                jumpTime += Time.deltaTime * jumpSpeed;
                animalGameObject.transform.position = World.Parabola(startPos, toySnapPosition.position, jumpHeight, Mathf.Min(jumpTime, 1f));

                if (jumpTime >= 1f)
                {
                    EndEquip();
                }
                break;

            case ToyState.Equipped:
                EquipedUpdate();
                break;

            default:
                break;
        }
    }

    void Aim()
    {
        if (controllType == ControllType.UserButtonClick)
        {
            angle = Mathf.Lerp(minAngle, maxAngle, Mathf.PingPong(Time.time * swingSpeed, 1f));
        }
        else if (aimTouch != null)
        {
            Vector3 dir = aimTouch.pos - barrel.position;
            dir.z = 0;

            if (dir.sqrMagnitude > 0f)
            {
                float a = Vector3.Angle(Vector3.right, dir);

                if (dir.y < 0)
                {
                    a = -a;
                }

                angle = Mathf.Clamp(a, minAngle, maxAngle);
            }

            // Releasing the finger fires.
            if (aimTouch.touch.phase == TouchPhase.Ended || !aimTouch.active)
            {
                aimTouch = null;
                Fire();
            }
        }

        barrel.rotation = Quaternion.Euler(0, 0, angle);
    }

    /// <summary>
    /// Shoots the loaded ball along the barrel; only while loaded and during gameplay.
    /// </summary>
    public void Fire()
    {
        BasketballGameController game = BasketballGameController.instance;

        if (state != ToyState.Equipped || game.state != BasketballGameState.Gameplay)
        {
            return;
        }

        ball.Shoot(Quaternion.Euler(0, 0, angle) * Vector3.right * shotSpeed);

        SoundController.instance.PlaySound(Sounds.CannonShoot);

        if (game.cannonShotFX != null)
        {
            Instantiate(game.cannonShotFX, toySnapPosition.position, barrel.rotation);
        }

        ball = null;
        animalGameObject = null;
        SetEmpty();
    }
}
