/*
 * Base for toys that an animal jumps into, stays in for a while, and jumps out of, driven by the
 * state switch in Update. Empty toys are entered through EquipToy, usually from a trigger or
 * collision contact. Equipping runs the animal's jump to the snap point, then JumpEnded and
 * EndEquip. Equipped calls EquipedUpdate each frame until BeginRemove. Removing jumps the animal
 * back to beginPos and calls EndRemove. Removed calls RemovedUpdate, which returns the toy to
 * Empty. The animal and animalGameObject references are set on equip and cleared in EndRemove, and
 * subclasses customise behaviour by overriding the lifecycle hooks.
 */
using UnityEngine;
using DG.Tweening;
using Spine;
using Spine.Unity;

public class ToyBase : MonoBehaviour, ITouchable
{
    [Header("Base Toy")]
    public ToyType toy_type;
    public Transform toySnapPosition;
    [HideInInspector]
    public float jumpTime;
    public float jumpSpeed = 1f, jumpHeight = 2f;
    [HideInInspector]
    public Vector3 startPos;

    public float timeInToy = 5;
    public bool freezeRotation;

    public ToyState state = ToyState.Empty;

    public bool playEquipLand = true;

    public EquipType equipType;

    /// <summary>
    /// Accumulated while equipped and compared against timeInToy.
    /// </summary>
    public float equipedTimer;

    protected float animPhase;
    [HideInInspector]
    public float coolDownTimer;

    public float coolDownTime = 5f;

    /// <summary>
    /// Landing point for the exit jump: the animal's position at equip, clamped to the ground depth
    /// range unless a subclass overrides it.
    /// </summary>
    public Vector3 beginPos;

    [HideInInspector]
    public BaseAnimalBehaviour animal;

    [HideInInspector]
    public GameObject animalGameObject;

    [HideInInspector]
    public GameObject spineObject;

    [HideInInspector]
    public int clickCounter;

    public float smoothTime;
    [HideInInspector]
    public float smoothAngleVelocity = 0.0f;
    public SpineAnimationsController animController;
    public Animator animator;
    public Collider toyCollider;
    protected JumpState jumpState;
    [HideInInspector]
    public TrackEntry animationTrack;
    public HoverFeedback hoverFeedback;

    /// <summary>
    /// True when an animal walks in through the trigger in any state but GetBackUp. When false,
    /// BeginRemove plays a squat before the exit jump.
    /// </summary>
    [HideInInspector]
    public bool notForcedEquip;


    public virtual void Start()
    {

    }

    public virtual void Awake()
    {
        // Every toy starts empty, whatever was set in the inspector.
        state = ToyState.Empty;
        jumpState = JumpState.InAir;
    }

    private void OnDisable()
    {
        // If the toy is disabled with an animal inside, the animal is placed at its exit point
        // rather than left at the snap point.
        if (animal != null)
        {
            if (animal.State == AnimalState.InToy)
            {
                animal.transform.position = beginPos;
            }
        }
    }

    public virtual void BeginToyAnimation()
    {
    }

    public virtual void StopToyAnimation()
    {
    }

    public virtual bool EquipToy(BaseAnimalBehaviour animal)
    {
        // Rejects the request if the toy is occupied, there is no animal, or the animal cannot
        // interact with or use this toy.
        if (state != ToyState.Empty)
            return false;

        if (animal == null)
            return false;

        if (!animal.CanInteract())
            return false;

        if (!animal.CanUseObject(gameObject))
            return false;


        this.animal = animal;
        this.equipType = EquipType.Auto;
        // An animal in GetBackUp is equipped by force, which makes BeginEquip start it in the
        // in-air animation.
        if (animal.State == AnimalState.GetBackUp)
        {
            this.equipType = EquipType.Force;
            this.notForcedEquip = false;
        }

        // this.animal must be set before BeginEquip, which reads it.
        animal.UseToy(this);

        BeginEquip(animal.gameObject);

        return true;
    }

    public virtual void BeginEquip(GameObject obj)
    {
        animPhase = 0f;
        animalGameObject = obj;
        animalGameObject.transform.rotation = Quaternion.identity;

        // Kinematic so physics does not fight the scripted jump and placement.
        animalGameObject.GetComponent<Rigidbody>().isKinematic = true;
        BaseAnimalBehaviour tempAnimal = animalGameObject.GetComponent<BaseAnimalBehaviour>();

        if (tempAnimal != null)
        {
            tempAnimal.DisableRagdoll();
            tempAnimal.activeToy = this;
        }

        beginPos = obj.transform.position;
        // The exit point is clamped to depth −4 to 1.5 and snapped to ground height there: z = 3
        // becomes 1.5, with y from World.GetYFromZ(1.5).
        beginPos.z = Mathf.Clamp(beginPos.z, -4, 1.5f);
        beginPos.y = World.GetYFromZ(beginPos.z);

        startPos = animalGameObject.transform.position;

        jumpTime = 0;
        jumpState = JumpState.Start;

        animal.baseAnimList.TrackMovement.setTimeScale(2);

        if (equipType == EquipType.Force)
        {
            animal.trackEntry = animal.PlayAnimation(Animations.InTheAir, false);
            animal.jumpState = JumpState.InAir;
        }

        state = ToyState.Equipping;

        if (hoverFeedback != null)
        {
            hoverFeedback.canHover = false;
        }
    }

    public virtual void JumpEnded()
    {
    }

    public virtual void EndEquip()
    {
        // The hover collider stays disabled while an animal is inside; EndRemove re-enables it.
        hoverFeedback.GetComponent<Collider2D>().enabled = false;
        animal.animController.ResetTrack(animal.baseAnimList.TrackMovement);
        animal.PlayAnimation(Animations.Idle, true, Direction.Neutral, false, true);
        animal.PlayAnimation(Animations.ClickEmotions);
        animal.PlayAnimation(Animations.Neutral, true, Direction.Neutral, true);
        state = ToyState.Equipped;
    }

    public virtual void BeginRemove()
    {
        animPhase = 0f;
        animal.animController.ResetTrack(animal.baseAnimList.TrackEmotion);
        animal.animController.ResetTrack(animal.baseAnimList.TrackMovement);

        startPos = animalGameObject.transform.position;

        jumpTime = 0;

        // Squat plays unless the animal walked in on its own.
        if (!notForcedEquip)
        {
            animationTrack = animal.PlayAnimation(Animations.Squat, false);
            jumpState = JumpState.InAir;
        }

        state = ToyState.Removing;
    }

    public virtual void EndRemove()
    {
        hoverFeedback.GetComponent<Collider2D>().enabled = true;
        notForcedEquip = false;
        state = ToyState.Removed;
        // The animal is re-read from the object before being restored to walking; its cooldown
        // timer is tied to this toy's game object.
        animal = animalGameObject.GetComponent<BaseAnimalBehaviour>();
        animalGameObject.transform.eulerAngles = new Vector3(0, 0, 0);

        if (animal != null)
        {
            animal.SetState(AnimalState.Walking);
            animal.coolDownTimer.StartTimer(gameObject);
        }

        // Restores the collider and physics turned off during the stay.
        animalGameObject.GetComponent<SphereCollider>().enabled = true;
        animalGameObject.GetComponent<Rigidbody>().useGravity = true;
        animalGameObject.GetComponent<Rigidbody>().isKinematic = false;
        animalGameObject.transform.localScale = Vector3.one;
        // With both references cleared and the state set to Removed, the next Update calls
        // RemovedUpdate, which empties the toy.
        animalGameObject = null;
        animal = null;

        if (hoverFeedback != null)
        {
            hoverFeedback.canHover = true;
        }
    }

    public void SetEmpty()
    {
        state = ToyState.Empty;
    }

    public virtual void EquipedUpdate()
    {
        // Default behaviour pins the animal to the snap point and removes it after timeInToy
        // seconds, resetting the timer for the next visit.
        animalGameObject.transform.position = toySnapPosition.transform.position;
        animalGameObject.transform.rotation = toySnapPosition.transform.rotation;

        equipedTimer += Time.deltaTime;

        if (equipedTimer >= timeInToy)
        {
            BeginRemove();
            equipedTimer = 0;
        }
    }

    public virtual void RemovedUpdate()
    {
        SetEmpty();
    }

    public virtual void Update()
    {
        switch (state)
        {
            case ToyState.Empty:
                break;
            case ToyState.Equipping:
                // Called every frame while equipping, from the animal's current position. The
                // callback finishes the entry with JumpEnded and then EndEquip.
                animal.PerformJump(animal.transform.position, toySnapPosition.position, () =>
                {
                    JumpEnded();
                    EndEquip();
                });
                break;
            case ToyState.Equipped:
                EquipedUpdate();
                break;
            case ToyState.Removed:
                RemovedUpdate();
                break;
            case ToyState.Removing:
                // The exit jump goes from the animal's current position to beginPos, and EndRemove
                // runs when it completes.
                animal.PerformJump(animalGameObject.transform.position, beginPos, () =>
                {
                    EndRemove();
                });
                break;
            default:
                break;
        }
    }

    public virtual void OnTouch(DorvaraTouch _touch)
    {
        // With an animal inside, a touch spawns the interaction effect 0.6 units above it;
        // otherwise the touch goes to the hover feedback.
        if (animal != null)
        {
            GameObject _fx = Instantiate(World.instance.toyInteractFX);
            Vector3 fxPosition = animal.transform.position;
            fxPosition.y += 0.6f;
            _fx.transform.position = fxPosition;

        }
        else
        {
            hoverFeedback.hoverTouch = _touch;
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        BaseAnimalBehaviour tempAnimal = other.gameObject.GetComponent<BaseAnimalBehaviour>();

        if (tempAnimal == null)
        {
            return;
        }

        // Ignores non-animals and animals that are strong-swiped, being dragged, busy in another
        // pod, bed, toy or meal, or still on cooldown.
        if (tempAnimal.interact_type == InteractionTypes.StrongSwipe || tempAnimal.State == AnimalState.InPod || tempAnimal.State == AnimalState.InBed || tempAnimal.State == AnimalState.InToy || tempAnimal.State == AnimalState.WaitingForFood || (tempAnimal == null && tempAnimal.coolDownTimer.time > 0 || tempAnimal.coolDownTimer.timerObject == this || tempAnimal.State == AnimalState.Dragging))
        {
            return;
        }

        switch (state)
        {
            case ToyState.Empty:
                if (tempAnimal.State == AnimalState.GetBackUp)
                {
                    notForcedEquip = false;
                }
                else
                {
                    notForcedEquip = true;
                }

                // Only an empty toy accepts a new animal; in every other state the contact is
                // ignored.
                EquipToy(tempAnimal);
                break;
        }
    }

    public virtual void OnTriggerStay(Collider other)
    {
    }

    /// <summary>
    /// Collisions are routed to the trigger handlers, so solid and trigger colliders equip the same
    /// way.
    /// </summary>
    public virtual void OnCollisionEnter(Collision col)
    {
        OnTriggerEnter(col.collider);
    }

    public virtual void OnCollisionStay(Collision col)
    {
        OnTriggerStay(col.collider);
    }
}
