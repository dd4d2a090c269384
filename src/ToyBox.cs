/*
 * Runs a toy box that the player can drag around and that an animal can carry. While dragged, the
 * box floats toward the finger and the camera scrolls near the screen edges. A walking animal that
 * bumps into it carries it for five seconds: the box arcs up onto the animal upside down, rides
 * there, then arcs back to the ground and gets its physics back. Update chooses between three
 * modes using the dragging and onAnimal flags: dragging, riding or idle. AnimateFromTo drives both
 * arcs through the shared jumpTime.
 */
using UnityEngine;

public class ToyBox : MonoBehaviour, ITouchable
{
    public SpineAnimationsController animController;
    public Rigidbody rb;
    public Collider toyBoxCollider;
    public Transform pivotTransform;

    public float jumpHeight;
    public float smoothTime;

    public Vector3 offset;

    public BaseAnimalBehaviour animal;

    public GameObject spineObject;

    private DorvaraTouch touch;
    private bool dragging;
    private float jumpTime;
    private Vector3 startPos;
    private float onTimer;
    private float smoothAngleVelocity;
    private bool onAnimal;
    /// <summary>
    /// Becomes true once the arc onto the animal finishes; after that the box is pinned to the
    /// animal each frame instead of being animated.
    /// </summary>
    private bool snap;

    private AnimationListToyBox animList;
    private SpineAni currentlyPlaying;
    private void Start()
    {
        animController = new SpineAnimationsController(spineObject.GetComponent<Spine.Unity.SkeletonAnimation>());
        animList = GetComponent<AnimationListToyBox>();

        animList.skeleton.Initialize(false);
        animController = animList.Init();

        StopToyAnimation();
    }
    public void StopToyAnimation()
    {
        animController.PlayAnimation(animList.Idle, true, Direction.Neutral);
    }
    /// <summary>
    /// Touching the box while it rides speeds up the carrying animal instead of starting a drag.
    /// For example, runMult 2 sets runForce to twice moveForce and the movement track's time scale
    /// to 2.4.
    /// </summary>
    public virtual void OnTouch(DorvaraTouch _touch)
    {
        if (onAnimal)
        {
            float runMult = Random.Range(1.5f, 2.5f);
            animal.runForce = animal.moveForce * runMult;
            animal.baseAnimList.TrackMovement.setTimeScale(runMult * 1.2f);
            return;
        }


        touch = _touch;
        dragging = true;
        // Gravity is turned off while dragging so that FixedUpdate's velocity alone moves the box.
        rb.useGravity = false;
        toyBoxCollider.sharedMaterial = null;
    }

    /// <summary>
    /// Advances jumpTime by 1.5 per second, so an arc takes about 0.67 s. It places the box on the
    /// parabola for that progress and eases the z angle toward the target rotation. On reaching 1,
    /// jumpTime is reset to 0 so the next arc starts fresh, and true is returned.
    /// </summary>
    public bool AnimateFromTo(Vector3 _startPos, Vector3 _endPos, float rotation = 0)
    {

        jumpTime += Time.deltaTime * 1.5f;
        transform.position = World.Parabola(_startPos, _endPos, jumpHeight, jumpTime);
        transform.eulerAngles = new Vector3(0, 0, Mathf.SmoothDampAngle(transform.eulerAngles.z, rotation, ref smoothAngleVelocity, smoothTime));

        if (jumpTime >= 1f)
        {
            jumpTime = 0;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Contacts are ignored while dragging. Only an object tagged Unicorn that is walking and
    /// allowed to use the box starts a ride. The box becomes kinematic with its collider off so
    /// that it can follow the animal, and a 60-second cooldown is started on the animal.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if(dragging)
        {
            return;
        }

        if(collision.gameObject.CompareTag("Unicorn"))
        {
            BaseAnimalBehaviour animalBehaviour = collision.gameObject.GetComponent<BaseAnimalBehaviour>();
            if(!animalBehaviour.CanUseObject(this.gameObject))
            {
                return;
            }
            if (animalBehaviour.State == AnimalState.Walking)
            {
                onAnimal = true;
                animal = animalBehaviour;
                onTimer = 5f;
                rb.isKinematic = true;
                rb.useGravity = false;
                toyBoxCollider.enabled = false;
                animalBehaviour.coolDownTimer.StartTimer(gameObject, 60f);
                startPos = transform.position;
            }
        }

    }
    void Update()
    {
        if(dragging)
        {
            // Animations are only started when they differ from currentlyPlaying, so a looping
            // animation is not restarted every frame.
            if(currentlyPlaying != animList.OnAnimal)
            {
                animController.PlayAnimation(animList.OnAnimal, true, Direction.Neutral);
                currentlyPlaying = animList.OnAnimal;
            }
            // Within 128 pixels of either edge, the camera moves at up to 16 units per second,
            // scaled by depth into the margin. For example, a finger 64 pixels from the right edge
            // gives factor 0.5, so 8 units per second.
            if (touch.touch.position.x > Screen.width - 128)
            {
                float factor = (touch.touch.position.x - (Screen.width - 128)) / 128;
                World.instance.camMovement.MovePosition(Time.deltaTime * 16 * factor);
            }
            else if (touch.touch.position.x < 128)
            {
                float factor = (128 - touch.touch.position.x) / 128;
                World.instance.camMovement.MovePosition(-Time.deltaTime * 16 * factor);
            }
            // When the finger lifts, gravity comes back on and the box falls from where it was
            // dragged.
            if (touch.touch.phase == TouchPhase.Ended)
            {
                touch = null;
                dragging = false;
                rb.useGravity = true;
            }
        }
        else
        {
            if(onAnimal)
            {
                if(currentlyPlaying != animList.OnAnimal)
                {
                    animController.PlayAnimation(animList.OnAnimal, true, Direction.Neutral);
                    currentlyPlaying = animList.OnAnimal;
                }
                // At the moment the ride timer runs out, startPos is reset to the current
                // position, so the descent arc starts where the ride ended.
                if(onTimer>0)
                {
                    onTimer -= Time.deltaTime;
                    if(onTimer<=0)
                    {
                        startPos = transform.position;
                    }
                }
                if (onTimer > 0f)
                {
                    
                    // Once snapped, the box is placed at the animal's position plus offset every
                    // frame, upside down.
                    if (snap)
                    {
                        transform.position = animal.transform.position + offset;
                        transform.rotation = Quaternion.Euler(0, 0, 180);
                    }
                    else
                   if (AnimateFromTo(startPos, animal.transform.position + offset, 180f))
                        snap = true;
                    // Returning here skips the descent branch for this frame while the ride lasts.
                    return;
                }
                else
                {
                 
                    // The landing point keeps the current x and z and drops y to the ground height
                    // that World gives for this z.
                    Vector3 endPos = transform.position;
                    endPos.y = World.GetYFromZ(endPos.z);

                    // The arc runs from startPos, where the ride ended, to endPos.
                    if(AnimateFromTo(startPos,endPos,0f))
                    {


                        // After landing, everything the collision turned off is restored, along
                        // with the upright rotation, so the box can be dragged or picked up again.
                        onAnimal = false;
                        snap = false;
                        rb.isKinematic = false;
                        rb.useGravity = true;
                        toyBoxCollider.enabled = true;
                        transform.rotation = Quaternion.identity;

                    }
                }
            }
            else
            {
                if(currentlyPlaying != animList.Idle)
                {
                    animController.PlayAnimation(animList.Idle, true, Direction.Neutral);
                    currentlyPlaying = animList.Idle;
                }
            }
            

        }
    }

    /// <summary>
    /// Sets the velocity toward the touch point, scaled by 20, so the box's speed is proportional
    /// to the distance. The z value is copied from the box so it never moves in depth.
    /// </summary>
    private void FixedUpdate()
    {
        if(!dragging)
        {
            return;
        }
        Vector3 p = touch.pos;
        p.z = transform.position.z;

        Vector3 v = p - transform.position;
        rb.velocity = v * 20;
    }
}
