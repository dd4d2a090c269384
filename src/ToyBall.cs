/*
 * Touch-draggable physics ball that registers itself as the world's ball at Start. While a touch
 * holds it, FixedUpdate steers the rigidbody toward the touch point by setting its velocity, and
 * Update scrolls the camera near the screen edges. When the touch ends, Update caps the throw
 * speed and restores gravity and the bounce material. When free, collisions play a hit sound, keep
 * the ball at a fixed depth on Bottom-tagged surfaces, and knock it away from interested animals.
 * The offset option moves the transform origin onto the pivot while held, and moves it back on
 * release.
 */
using UnityEngine;

public class ToyBall : MonoBehaviour, ITouchable
{
    public Rigidbody rb;
    public SphereCollider sphereCollider;
    public PhysicMaterial pMat;
    public Transform pivotTransform;
    public float offsetY;
    public bool offset;
    public float impulse = 2;
    public float maxThrowVelocity = 12;
    DorvaraTouch touch;
    bool dragging;
    float lastZ;

    /// <summary>
    /// Set to 5 on each touch and counted down only while the ball is free, so it stays positive
    /// for 5 seconds after a grab and then stops just below zero.
    /// </summary>
    public float interestTimer;

    void Start()
    {
        World.instance.ball = this;
    }

    public virtual void OnTouch(DorvaraTouch _touch)
    {
        touch = _touch;
        dragging = true;
        rb.useGravity = false;
        // The physic material is removed while held and pMat is put back on release, so the ball
        // does not bounce while dragged.
        sphereCollider.sharedMaterial = null;
        interestTimer = 5;

        // Collider centre and pivot go to local zero while the transform moves up by offsetY. With
        // unit scale this keeps their world positions, and the drag target becomes the pivot.
        // Release reverses all three steps.
        if (offset)
        {
            if (sphereCollider != null)
            {
                sphereCollider.center = Vector3.zero;
            }
            pivotTransform.localPosition = Vector3.zero;

            transform.position += transform.up * offsetY;
        }
    }

    /// <summary>
    /// On Bottom-tagged surfaces, the depth velocity is zeroed and z is restored to lastZ from the
    /// start of the physics step, so resting contact cannot push the ball in depth.
    /// </summary>
    void OnCollisionStay(Collision collision)
    {
        if (dragging)
            return;

        if (collision.gameObject.CompareTag("Bottom"))
        {
            Vector3 velocity = rb.velocity;
            velocity.z = 0;
            rb.velocity = velocity;

            Vector3 position = rb.position;
            position.z = lastZ;
            rb.position = position;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (dragging)
            return;

        // Volume grows with impact speed: a relative speed of 7.5 gives 0.5, and 15 gives 1.
        SoundController.instance.PlaySound(Sounds.BallHit, collision.relativeVelocity.magnitude / 15, true, transform.position.x);

        if (collision.gameObject.CompareTag("Bottom"))
        {
            Vector3 velocity = rb.velocity;
            velocity.z = 0;
            rb.velocity = velocity;
            Vector3 position = rb.position;
            position.z = lastZ;
            rb.position = position;
        }

        if (collision.gameObject.CompareTag("Unicorn"))
        {
            // Assumes every Unicorn-tagged object carries a BaseAnimalBehaviour.
            BaseAnimalBehaviour animal = collision.gameObject.GetComponent<BaseAnimalBehaviour>();
            animal.AnimalCollision();
            if (animal.interestedInBall)
            {
                // The impulse combines the contact normal with an upward half: with impulse 2, the
                // kick is normal×2 plus up×1.
                rb.AddForce(collision.contacts[0].normal * impulse + Vector3.up * (impulse * 0.5f), ForceMode.Impulse);
            }

        }
    }

    void Update()
    {
        if (!dragging)
        {
            if (interestTimer > 0)
                interestTimer -= Time.deltaTime;
        }

        if (dragging)
        {
            // Touches within 128 px of either screen edge scroll the camera, scaled linearly by
            // depth into the band. At 64 px from the right edge, power is 0.5, so the camera moves
            // 8 units per second.
            if (touch.touch.position.x > Screen.width - 128)
            {
                float power = (touch.touch.position.x - (Screen.width - 128)) / 128;
                World.instance.camMovement.MovePosition(Time.deltaTime * 16 * power);
            }
            else if (touch.touch.position.x < 128)
            {
                float power = ((128 - touch.touch.position.x)) / 128;
                World.instance.camMovement.MovePosition(-Time.deltaTime * 16 * power);
            }
            if (touch.touch.phase == TouchPhase.Ended)
            {
                touch = null;
                dragging = false;
                // Keeps the release direction but limits speed: 20 units/s becomes 12 with the
                // default cap, while 5 stays 5.
                rb.velocity = rb.velocity.normalized * Mathf.Min(rb.velocity.magnitude, maxThrowVelocity);
                rb.useGravity = true;
                sphereCollider.sharedMaterial = pMat;

                if (offset)
                {
                    if (sphereCollider != null)
                    {
                        sphereCollider.center = Vector3.up * offsetY;
                    }
                    pivotTransform.localPosition = Vector3.up * offsetY;

                    transform.position -= transform.up * offsetY;
                }
            }
        }
    }

    void FixedUpdate()
    {
        // FixedUpdate runs before each physics step's collision callbacks, so lastZ is the depth
        // those callbacks restore.
        this.lastZ = rb.position.z;

        if (dragging)
        {
            Vector3 target = touch.pos;
            target.z = transform.position.z;
            Vector3 dir = target - transform.position;

            // Velocity is proportional to the gap, so the ball eases in: 0.5 units away gives 10
            // units/s. Depth is kept at the ball's own z.
            rb.velocity = dir * 20;
        }
        else
        {
            Vector3 _pos = rb.transform.position;
            // A free ball is kept between depths −6 and 1.
            rb.transform.position = new Vector3(_pos.x, _pos.y, Mathf.Clamp(_pos.z, -6, 1));
        }
    }
}
