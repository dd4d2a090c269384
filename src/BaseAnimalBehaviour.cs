/*
 * Drives one animal character in a Unity scene. Update runs the per-frame logic: drag camera
 * panning, toy interruption, respawn, hunger and growth, trash timers, ball chasing, arrival
 * checks, the HandleStates switch and stuck detection. FixedUpdate does the ground check and
 * applies movement forces. Every state change goes through SetState, which runs OnStateEnd for the
 * old state and OnStateStart for the new one, and those hooks reset the timers, kinematic flags
 * and Spine animations. Physics can swap between a 3D Rigidbody/SphereCollider pair and a 2D
 * Rigidbody2D/CircleCollider2D pair. InitStart needs animalData to be set already, either by an
 * earlier Init call or through ForceInit when forceInit is on.
 */
using System.Collections;
using System.IO;
using System.Linq;
using Spine;
using Spine.Unity;
using UnityEngine;

public partial class BaseAnimalBehaviour : MonoBehaviour, ITouchable, IDanceable
{
    //State Of Animal
    [HideInInspector]
    public AnimalState State { get; private set; }

    /// <summary>
    /// Public copy of State, refreshed at the start of every Update; CheckForWalkStuck reads this
    /// copy rather than the property.
    /// </summary>
    public AnimalState state;

    /// <summary>
    /// While enabled, the sphere collider is a trigger so the body passes through geometry;
    /// FixedUpdate keeps isGrounded false and turns the mode off once the body falls faster than
    /// 0.01 downward, and OnTriggerEnter turns it off on touching a Foreground object.
    /// </summary>
    public void ToggleGroundedOnFalling(bool _isEnabled)
    {
        isEnableGroundedOnFalling = _isEnabled;
        sphereCollider.isTrigger = _isEnabled;
    }

    /// <summary>
    /// Caches the sphere collider's center and radius so Update2DToggle can rebuild an identical
    /// SphereCollider, or size a CircleCollider2D, after Toggle2DPhysics has destroyed the
    /// original.
    /// </summary>
    public virtual void Awake()
    {
        colliderCenter = sphereCollider.center;
        colliderRadius = sphereCollider.radius;
        jumpSetup = false;
    }

    public void ShowHat()
    {
        // The material is assigned before the hat object is activated; hatMaterial is expected to
        // have been created by LoadHat or set from outside.
        hat.GetComponentInChildren<MeshRenderer>().sharedMaterial = hatMaterial;
        hat.SetActive(true);
    }

    public void RemoveHat()
    {
        // Passing true lets the search find the renderer even while the hat object is inactive.
        hat.GetComponentInChildren<MeshRenderer>(true).sharedMaterial = null;
        hat.SetActive(false);
        hatMaterial = null;
        // Deleting the saved PNG means DoesHatExist returns false afterwards and the next LoadHat
        // restores nothing; the path formula is repeated in DoesHatExist and LoadHat, so all three
        // must stay identical.
        string path = Application.persistentDataPath + "/Hat" + ((UnicornTypes)animalData.type).ToString() + ".png";
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    /// <summary>
    /// Checks the file on disk rather than hatMaterial, so the answer reflects the saved hat even
    /// before LoadHat has run; PlayEatingAnimations uses it to pick the side-on eating animation.
    /// </summary>
    public bool DoesHatExist()
    {
        string path = Application.persistentDataPath + "/Hat" + ((UnicornTypes)animalData.type).ToString() + ".png";
        return File.Exists(path);
    }

    /// <summary>
    /// Called at the end of InitStart; does nothing when no hat image has been saved for this
    /// animal's type.
    /// </summary>
    private void LoadHat()
    {
        string path = Application.persistentDataPath + "/Hat" + ((UnicornTypes)animalData.type).ToString() + ".png";
        if (File.Exists(path))
        {
            byte[] bytes = System.IO.File.ReadAllBytes(path);
            // The 2x2 size is only a starting size; Texture2D.LoadImage resizes the texture to the
            // decoded image's dimensions.
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(bytes);
            // Instantiating gives this animal its own material copy, so setting mainTexture does
            // not change the shared matPostcard asset used by other animals.
            hatMaterial = Instantiate(matPostcard);
            hatMaterial.mainTexture = texture;
            ShowHat();
        }
    }

    public void ShowHatReceiveFX()
    {
        // The effect object is optional, so a missing reference is skipped.
        if(receiveHatFX != null)
        {
            receiveHatFX.SetActive(true);
        }
    }

    //To switch between the 2d and 3d physics
    public void Toggle2DPhysics(bool enable, bool slide = false)
    {
        //reduce physicmaterial bounciness when slide
        this.slide = slide;
        // Switching to 2D destroys the 3D body and collider only if 2D is not already active;
        // DestroyImmediate removes them at once, so Update2DToggle below already sees rb as null
        // in the same call.
        if (enable)
        {
            if (!physics2D)
            {
                DestroyImmediate(rb);
                DestroyImmediate(sphereCollider);
                physics2D = true;
            }
        }
        else
        {
            // The reverse swap removes the 2D body and, if present, the 2D collider, leaving both
            // body fields null so the 3D pair can be rebuilt.
            if (physics2D)
            {
                DestroyImmediate(rb2d);
                if (myCollider2D != null)
                    DestroyImmediate(myCollider2D);
                physics2D = false;
            }
        }
        // Both body fields now compare null, so this call creates the component set that matches
        // the new physics2D flag.
        Update2DToggle();
    }

    /// <summary>
    /// Replaces any previous seat data with a fresh BedSeatData built from these arguments.
    /// </summary>
    public void InitBedSeatData(int _seat, bool _showTimer, bool _enterOnCollision = false)
    {
        bedData = new BedSeatData(_seat, _showTimer, _enterOnCollision);
    }

    public ToyBase activeToy;
    /// <summary>
    /// Exists only while physics2D is true; it is created by Update2DToggle and destroyed by
    /// Toggle2DPhysics(false).
    /// </summary>
    Rigidbody2D rb2d;
    public PhysicMaterial pMat;

    public PhysicsMaterial2D pMat2D;
    public PhysicsMaterial2D pMat2DSlide;

    public SkeletonAnimation skeletonAnimation;

    //Helper So Animation scripting isnt all over the place
    [HideInInspector]
    public SpineAnimationsController animController;

    //Animation Script
    public AnimationListBase baseAnimList;

    //Keep track of sleep cos they could potentially sleep a few times

    public bool selfSleep;
    //Collider used for 3d
    public SphereCollider sphereCollider;
    /// <summary>
    /// Created alongside rb2d in 2D mode, with its radius and upward offset taken from the cached
    /// colliderRadius.
    /// </summary>
    CircleCollider2D myCollider2D;
    [HideInInspector]
    public Vector2 destination;
    [HideInInspector]
    public Vector2 start;
    [HideInInspector]
    public Vector2 lastPos;

    //Interact type used to tell
    //ToyBase what to try and animate on
    //Only used by toyBase
    [HideInInspector]
    public InteractionTypes interact_type;

    //Timers
    float timer;
    /// <summary>
    /// Randomised to 1–3 seconds on entering Waiting; the shared timer field is also used by
    /// StopForFood and Dizzy, and each of those states resets it on entry.
    /// </summary>
    float waitTime;

    /// <summary>
    /// Captured from the Rigidbody in InitStart and restored when a drag is released.
    /// </summary>
    float defaultMass;

    //Ignore Collision from DorvaraTouchPhysics
    public CoolDownTimer coolDownTimer;

    //touch from DorvaraTouchController
    [HideInInspector]
    public DorvaraTouch touch;

    //Collider used for 2d
    public CircleCollider2D touchableCollider;
    public int bedSeat;


    //Debugging particle prefab
    public GameObject debugPrefab;

    //For making a baby scale up
    private float babyScale;

    //bubble shown above animal s
    public MindBubble mindBubble;

    //Data container class. hold type, id, lifetype=baby/adult
    [HideInInspector]
    public AnimalData animalData;

    /// <summary>
    /// Cast to UnicornTypes in ForceInit, where it becomes the AnimalData type and the prefix of
    /// the saved id key.
    /// </summary>
    public int initAs;

    //type, id, baby/adult
    public AnimalLifeTypes lifeType;

    /// <summary>
    /// When set, InitStart calls ForceInit so the animal builds its own data from initAs and
    /// lifeType instead of waiting for Init from outside.
    /// </summary>
    public bool forceInit;

    /// <summary>
    /// Tracks which physics pair is current; Toggle2DPhysics flips it and Update2DToggle reads it
    /// when rebuilding.
    /// </summary>
    private bool physics2D;

    [HideInInspector]
    public bool isRagdoll = false;

    public PhysicMaterial pMatRagdoll;

    [HideInInspector]
    public bool delayFrame;

    //Animal grounded on floor
    public bool isGrounded;

    //Jump trick in mid air
    float affectionTimer = 0f;
    /// <summary>
    /// Height passed to World.Parabola for the toy jump arc.
    /// </summary>
    public float jumpHeight;
    /// <summary>
    /// Jump progress from 0 to 1; AnimateFromTo advances it by 1.5 per second and finishes the jump
    /// once it reaches 1.
    /// </summary>
    [HideInInspector]
    public float jumpTime;
    public Vector3 startPos;
    /// <summary>
    /// Velocity state kept between calls to Mathf.SmoothDampAngle while the Z tilt is levelled in
    /// PhysicsTakeOver.
    /// </summary>
    private float rotVal;

    /// <summary>
    /// Depth recorded at the end of every FixedUpdate; ground contact while ragdolled snaps the
    /// body back to it.
    /// </summary>
    private float lastZ;

    //Toy data
    [HideInInspector]
    public GameObject machinePod;
    [HideInInspector]
    public ToyBase toy;

    //How hard the animal runs
    [HideInInspector]
    public float runForce;

    [HideInInspector]
    public float communicateTimer;
    //Counter for handling trash creating
    float trashTimer;
    /// <summary>
    /// Bounds for the random countdown to the next automatic trash drop, redrawn after every
    /// CreateTrash.
    /// </summary>
    public float trashTimeMin;
    public float trashTimeMax;
    /// <summary>
    /// Incremented each time Eating ends; SetState forces a poop pile once it reaches 3.
    /// </summary>
    int trashFeedTimes = 0;

    //Timer for baby animal turning to adult
    public float growUpTimer;
    /// <summary>
    /// Set by OnTouch when the growth bubble is tapped; from then on HandleBabyState scales the
    /// baby up.
    /// </summary>
    bool canGrow = false;

    //Counts the babys feeds
    //When count reached each animal needs to be fed at least X(3) times each to become adult
    float babyHungerTime = 0f;
    /// <summary>
    /// Seconds since the last baby hunger bubble or meal, compared against the random
    /// babyHungerTime.
    /// </summary>
    float babyHungerTimer = 0f;

    public float minBabyEatTime = 30f;
    public float maxBabyEatTime = 90f;
    /// <summary>
    /// Upper limit on throw speed when a dragged animal is released.
    /// </summary>
    [SerializeField] float maxThrowVelocity = 12f;

    /// <summary>
    /// Persisted per animal id on every baby meal; OnStateEnd compares it with babyFeedCount.
    /// </summary>
    int babyFeedCounter = 0;
    /// <summary>
    /// Number of meals after which finishing a meal shows the growth bubble.
    /// </summary>
    int babyFeedCount = 3;

    //Timer to tell adult animal they have to eat
    float adultHungerTime = 0f;
    /// <summary>
    /// Seconds since the last adult hunger prompt or meal.
    /// </summary>
    float adultHungerTimer = 0f;


    //Max speed which state will be made to waiting
    [SerializeField]
    float walkStuckSpeedThreshold;

    //Estimated time when animal get stucked
    [SerializeField]
    float walkStuckTimeout;

    //Time that animal started to walk
    float walkingTime;

    //The distance from start walking to ending the walking
    float walkingDistance;

    /// <summary>
    /// Phase of the toy jump driven by PerformJump; any value other than Neutral makes CanInteract
    /// return false.
    /// </summary>
    public JumpState jumpState;
    /// <summary>
    /// Spine entry PerformJump waits on to finish before it advances a phase.
    /// </summary>
    public TrackEntry trackEntry;

    public float minAdultEatTime = 90f;
    public float maxAdultEatTime = 180f;

    /// <summary>
    /// Base push force; Walking multiplies it by a random 1–2 and Dizzy by a random 0.5–1.
    /// </summary>
    public float moveForce = 1f;

    /// <summary>
    /// Rigidbody drag applied only while grounded, so thrown animals are not slowed in the air.
    /// </summary>
    public float moveDrag = 5f;

    public float draggingMass = 0.1f;

    public float dragingDrag = 100f;

    public float dragingAngularDrag = 1f;

    /// <summary>
    /// While positive, OnCollisionEnter ignores walls and other animals; it counts down only in
    /// Walking and Dizzy.
    /// </summary>
    float ignoreCollisionTimer = 10f;

    public float ignoreCollisionTime = 10f;

    public float affectionTime = 2f;

    /// <summary>
    /// Set through ToggleGroundedOnFalling; FixedUpdate skips the ground overlap test while it is
    /// on.
    /// </summary>
    bool isEnableGroundedOnFalling;

    private float poopTimer = 0f;

    /// <summary>
    /// Seconds spent in Pooping before the animal walks off.
    /// </summary>
    private float poopTime = 2f;

    public float smoothTime = 0.2f;

    //bedseat data
    public BedSeatData bedData;

    //Thinking data
    public Vector3 beginPos;
    public AnimalBedState animalBedState;

    //interested in a ball
    public bool interestedInBall;

    bool slide;

    [HideInInspector]
    public Rigidbody rb;

    /// <summary>
    /// Random whole number from 5 to 9 chosen when adult hunger starts, and added to
    /// hungryWaitTime.
    /// </summary>
    float hungerDisplayTime;
    float hungryWaitTimer;
    /// <summary>
    /// Base number of seconds an animal waits for food before giving up.
    /// </summary>
    float hungryWaitTime = 5f;
    /// <summary>
    /// Set after Talking starts or when walking stalls in OnCollisionStay; the next Walking or
    /// Dizzy start then picks its destination a second time and clears the flag.
    /// </summary>
    bool checkForObjectsInPath;

    [HideInInspector]
    public DialogType dialogType;
    [HideInInspector]
    public AnimalDialog dialog;

    //control minimum condition before communicate
    [HideInInspector]
    public float communicateMin = 2.5f;
    [HideInInspector]
    public float communicateMax = 5f;
    /// <summary>
    /// Collision angles below the minimum or above the maximum start a dialog; angles between them
    /// make both animals bump instead.
    /// </summary>
    private float minCommunicateAngle = 30f;
    private float maxCommunicateAngle = 150f;

    //Customization
    public GameObject hat;
    public Material matPostcard;
    [HideInInspector]
    public Material hatMaterial;
    public GameObject receiveHatFX;

    /// <summary>
    /// Cached in Awake so collider geometry survives the component being destroyed and rebuilt.
    /// </summary>
    private float colliderRadius;
    private Vector3 colliderCenter;

    //Setup for jump state
    protected bool jumpSetup = false;
    /// <summary>
    /// Start point of the current jump, fixed by SetupJump so later PerformJump calls reuse it.
    /// </summary>
    private Vector3 jumpStartPos;

    /// <summary>
    /// Sets up per-animal runtime values and must run after animalData exists; it also reads the
    /// Rigidbody found here.
    /// </summary>
    public void InitStart()
    {
        interact_type = InteractionTypes.None;
        rb = GetComponent<Rigidbody>();

        Vector3 pos = transform.position;
        // Places the animal on the ground height that World derives from its depth.
        pos.y = World.GetYFromZ(pos.z);
        transform.position = pos;

        //main Counter
        trashTimer = UnityEngine.Random.Range(trashTimeMin, trashTimeMax);

        // Must be read after rb is fetched above, because the Dragging release uses it to restore
        // the mass.
        defaultMass = rb.mass;

        // ForceInit calls Init, so animalData is filled in before the lifeType switch below reads
        // it.
        if (forceInit)
            ForceInit();

        switch (animalData.lifeType)
        {
            // A baby starts at -20 percent, which ScaleBy turns into a uniform scale of 0.8;
            // growing later raises babyScale back to 0, which is scale 1.
            case AnimalLifeTypes.Baby:
                babyScale = -20;
                ScaleBy(-20);

                break;
            case AnimalLifeTypes.Adult:
                babyScale = 0f;
                ScaleBy(0f);
                break;
        }

        // The first appearance of each id is stored under a per-id key, so only the very first
        // spawn plays ShowAffection and every later one starts in Waiting.
        if (CalneNor.SavedData.GetInt("animalId " + animalData.id + "_first_time_appear", 0) == 0)
        {
            SetState(AnimalState.ShowAffection);
            CalneNor.SavedData.SetInt("animalId " + animalData.id + "_first_time_appear", 1);
        }
        else
            SetState(AnimalState.Waiting);

        if (animalData.lifeType == AnimalLifeTypes.Baby)
        {
            // Restores the baby's meal count from saved data, falling back to 0, so progress
            // toward adulthood survives a restart.
            babyFeedCounter = CalneNor.SavedData.GetInt("babyFeedCounter" + animalData.id, 0);
            babyHungerTime = UnityEngine.Random.Range(minBabyEatTime, maxBabyEatTime);
        }
        else
        {
            adultHungerTime = UnityEngine.Random.Range(minAdultEatTime, maxAdultEatTime);
        }

        // Loading the hat last lets it use animalData.type, which is settled by now.
        LoadHat();
    }

    /// <summary>
    /// The id is read from a saved key made of the type name followed by "Number", with 0 as the
    /// fallback; Init then sets up Spine using this data.
    /// </summary>
    public virtual void ForceInit()
    {
        animalData = new AnimalData(initAs, lifeType);
        animalData.id = CalneNor.SavedData.GetInt(((UnicornTypes)initAs).ToString() + "Number", 0);
        Init(animalData);
    }

    public void Init(AnimalData _animalData)
    {
        animalData = _animalData;
        // The skeleton is initialised before a skin is set, because SetSkin below needs
        // skeletonAnimation.Skeleton to exist.
        skeletonAnimation.Initialize(false);

        //Choose correct skin/texture for Spine
        try
        {
            string skinString = ChooseSkin(true);
            skeletonAnimation.Skeleton.SetSkin(skinString);
        }
        catch (System.ArgumentException e)
        {
            Debug.LogError(e.Message);
            Destroy(gameObject);
        }
        skeletonAnimation.Skeleton.SetSlotsToSetupPose();
        skeletonAnimation.AnimationState.Apply(skeletonAnimation.Skeleton);
        // animController must be assigned before any PlayAnimation call, including the two just
        // below.
        animController = baseAnimList.Init();
        PlayAnimation(Animations.Idle, true);
        PlayAnimation(Animations.Neutral, true);
    }

    //Each animal may have multiple skins to choose from
    //This is where the code handles the one they will use
    public virtual string ChooseSkin(bool second = false)
    {
        return ((UnicornTypes)animalData.type).ToString();
    }

    //Small amount used to scale the baby over time
    private void ScaleBy(float _percent)
    {
        float scale = 1;
        float percentage = scale / 100f * _percent;

        scale += percentage;

        transform.localScale = new Vector3(scale, scale, scale);
    }

    /// <summary>
    /// Returns false while jumpState is not Neutral or the State is Dancing, Jumping or Dizzy;
    /// BeginCommunication requires both animals to pass before either reacts.
    /// </summary>
    public bool CanInteract()
    {
        bool can = true;

        if (
            mindBubble.IsShowing() &&
            State == AnimalState.PhysicsTakeOver
            && State == AnimalState.Talking
            || jumpState != JumpState.Neutral
            || State == AnimalState.Dancing
            || State == AnimalState.Jumping
            || State == AnimalState.Dizzy
        )
        {
            can = false;
        }
        return can;
    }

    //Check if the animal is stuck for some reasons when they are walking
    private void CheckForWalkStuck()
    {
        if(state == AnimalState.Walking)
        {
            walkingTime += Time.deltaTime;

            if(walkingTime > walkStuckTimeout)
            {
                float distance = Vector3.Distance(lastPos, destination);

                if ((walkingDistance - distance) < walkStuckSpeedThreshold && walkingDistance > 0)
                {
                    SetState(AnimalState.Waiting);
                    // Cleared after SetState because entering Waiting writes walkingDistance, and
                    // the next walk must start measuring again from zero.
                    walkingDistance = 0f;
                }
                else
                {
                    walkingDistance = distance;
                }
                walkingTime = 0f;
            }
        }
        else
        {
            // Leaving Walking resets both counters, so each walk is timed from its own start.
            walkingDistance = 0f;
            walkingTime = 0f;
        }
    }

    //Check if this animal can interact with an object
    public bool CanUseObject(GameObject _obj)
    {
        bool can = true;
        if (!coolDownTimer.IsCoolDownCompleteForObject(_obj))
            can = false;
        if (mindBubble.IsShowing())
        {
            mindBubble.Hide();
        }
        return can;
    }

    //When interacting with a toy we set the state to InToy and
    //set the toy passed in, this is only used for the animal
    //interacting with the toy directly, the toys state is
    //handled seperatley
    public void UseToy(ToyBase _toy)
    {
        // The toy reference is kept so that a swipe in Update, or a touch in OnTouch, can reach
        // the toy while the animal is in it.
        toy = _toy;
        // Rotation is cleared and gravity and velocity switched off so the toy can move the animal
        // without physics pulling against it.
        rb.transform.rotation = Quaternion.identity;
        rb.useGravity = false;
        rb.velocity = Vector3.zero;
        SetState(AnimalState.InToy);
    }

    //Place the animal in the machine pod and make it kinematic
    //
    //Set the animal position to the given position
    public void PutInsideTheMachine(Vector3 dest)
    {
        //Remove the request mindbubble
        mindBubble.Hide();

        //Stop all movement before insert
        rb.velocity = Vector3.zero;

        //Put this animal inside the pod
        transform.position = dest;

        //set Z rotation to 0
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);

        //set its state to in pod
        SetState(AnimalState.InPod);

        //Make the rigidbody kinematic
        rb.isKinematic = true;
        // Making the collider a trigger lets the pod hold the animal without pushes; OnStateEnd
        // turns the trigger off again when InPod ends.
        rb.useGravity = false;
        sphereCollider.isTrigger = true;
    }

    //Call when you need to sleep but not inside pod
    //simular to the pod sleep function
    public void Sleep()
    {
        // Changes no State; it only stops physics motion and levels the Z tilt.
        DisableRagdoll();
        rb.isKinematic = true;

        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
    }

    //Some states require the animal to be able to rotate
    //such as when the animal is thrown up in the air
    public void EnableRotation()
    {
        // Only the Z axis is left free, so a thrown animal tumbles in the screen plane and uses
        // the ragdoll physics material meanwhile.
        rb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
        sphereCollider.sharedMaterial = pMatRagdoll;
    }

    //Disable rotation on the rb when colliding with the ground
    //this will prevent them falling on their head
    public void DisableRotation()
    {
        // Freezes every rotation axis again and restores the normal physics material;
        // PhysicsTakeOver calls it once the animal is level.
        rb.constraints = RigidbodyConstraints.FreezeRotation;
        sphereCollider.sharedMaterial = pMat;
    }

    //Enable Ragdoll by making the rigidbody dynamic with gravity
    public void EnableRagdoll()
    {
        // Makes the body dynamic, colliding and falling; the Dragging release calls this just
        // before throwing.
        rb.isKinematic = false;
        rb.detectCollisions = true;
        rb.useGravity = true;
    }

    //Disable the ragdoll on the animal by freezing the rigidbody rotation
    public void DisableRagdoll()
    {
        // Clears the ragdoll flag, which re-enables the ground overlap test in FixedUpdate and
        // stops the depth snapping on Bottom contacts.
        rb.constraints = RigidbodyConstraints.FreezeRotation;
        isRagdoll = false;
    }

    //Update the position of the animal when dragging
    public void UpdatePosition()
    {
        // Converts the finger's screen point to a world point, lowers it by 0.5 and keeps the
        // animal's depth, then sets the velocity to 20 times the remaining offset. The body chases
        // the finger instead of teleporting and still collides; an offset of 0.3 gives a speed of
        // 6. Called from FixedUpdate in Dragging.
        Vector3 pos = new Vector3(touch.touch.position.x, touch.touch.position.y, 0);
        pos = World.instance.gameCamera.ScreenToWorldPoint(pos);
        pos.y -= 0.5f;
        pos.z = transform.position.z;

        Vector3 velo = (pos - transform.position);
        rb.velocity = velo * 20;
    }
    //Create trash
    //if you provide True as the param the animal makes a pile of trash
    public void CreateTrash(bool forcePoop = false, bool forceCoin = false)
    {

        //Get the trash type. Pile has a seperate identifier
        //this has to be skipped when random

        //0 - Pile
        int type = forcePoop ? (int)TrashType.Pile : UnityEngine.Random.Range(0, World.instance.prefabsTrash.Length - 1);

        if (type >= (int)TrashType.Coin)
            type += 1;

        // A forced coin overrides whatever type was rolled or forced above.
        if (forceCoin)
            type = (int)TrashType.Coin;

        // The drop point starts slightly in front of the animal along Z; a coin moves 0.5 back in
        // depth.
        Vector3 pos = transform.position + (Vector3.forward * 0.05f);

        if(forceCoin)
        {
            pos.z -= 0.5f;
        }

        // Depth is capped at 0.9 only for the ground-height lookup; the stored Z keeps its real
        // value.
        pos.y = World.GetYFromZ(Mathf.Min(pos.z,0.9f));

        //If we are at type pile, make sure the animal is infront of the pile
        //Also states the animal for a few seconds (Laugh, poop, wiping slime)
        if (forcePoop || type == (int)TrashType.Pile)
        {
            // Any pile, forced or rolled, also puts the animal into Pooping, which plays the
            // reaction animations and walks off after poopTime.
            SetState(AnimalState.Pooping);
            pos.z += 1f;
            pos.y = World.GetYFromZ(pos.z);
        }

        // The last argument is the amount: a forced coin that did not follow the animal's own
        // sleep takes this animal's entry from World.instance.coinsAfterSleep cast to a byte;
        // every other drop uses 1.
        TrashData newTrash = new TrashData(pos.x, pos.z, (byte)type, (forceCoin && !selfSleep) ? (byte)World.instance.coinsAfterSleep[animalData.id] : (byte)1);

        trashTimer = UnityEngine.Random.Range(trashTimeMin, trashTimeMax);
        // The trash record is saved at once, but the visible prefab only spawns a second later,
        // and the spawned object is given the same TrashData instance.
        World.instance.listTrash.list.Add(newTrash);
        World.instance.SaveTrash();
        StartCoroutine(DelayAction(1f, () =>
        {
            var clone = Instantiate(World.instance.prefabsTrash[type], pos, Quaternion.identity,
                World.instance.gameParent);
            clone.GetComponent<TrashBehaviour>().trashData = newTrash;
        }));
    }

    /// <summary>
    /// Runs the action after the given number of seconds; it stops if the coroutine is stopped or
    /// this object is destroyed first.
    /// </summary>
    private IEnumerator DelayAction(float delay, System.Action action)
    {
        yield return new WaitForSeconds(delay);
        action?.Invoke();
    }

    /// <summary>
    /// Acts only when both body fields compare null, which happens right after Toggle2DPhysics
    /// destroys one pair; Update also calls it every frame, but those calls do nothing once a body
    /// exists.
    /// </summary>
    private void Update2DToggle()
    {
        if (rb2d == null && rb == null)
        {
            if (physics2D)
            {
                // The 2D body has no drag and interpolates; the circle is lifted by its own radius
                // and uses the slide material when slide was requested.
                rb2d = gameObject.AddComponent<Rigidbody2D>();
                rb2d.angularDrag = 0;
                rb2d.drag = 0;
                rb2d.interpolation = RigidbodyInterpolation2D.Interpolate;
                myCollider2D = gameObject.AddComponent<CircleCollider2D>();
                myCollider2D.offset = Vector2.up * colliderRadius;
                myCollider2D.radius = colliderRadius;
                myCollider2D.sharedMaterial = slide ? pMat2DSlide : pMat2D;
            }
            else
            {
                // The rebuilt 3D body starts kinematic with frozen rotation, and its sphere takes
                // the center and radius cached in Awake, so it matches the original collider.
                rb = gameObject.AddComponent<Rigidbody>();
                rb.angularDrag = 0;
                rb.isKinematic = true;
                rb.interpolation = RigidbodyInterpolation.Interpolate;
                rb.constraints = RigidbodyConstraints.FreezeRotation;
                sphereCollider = gameObject.AddComponent<SphereCollider>();
                sphereCollider.center = colliderCenter;
                sphereCollider.radius = colliderRadius;
                sphereCollider.sharedMaterial = pMat;
            }
        }
    }
    /// <summary>
    /// Per-frame order: mirror the state, advance any dialog, pan the camera while dragging, run
    /// subclass logic, react to a toy swipe, respawn, hunger and growth, the physics swap, trash
    /// timing, ball interest, arrival checks, the state switch and stuck detection.
    /// </summary>
    void Update()
    {
        state = State;

        if (dialog != null)
        {
            dialog.Update();
        }

        HandleGettingDragged();

        //Per animal logic at the end of the frame
        ExtraActionsUpdate();

        //Interupt the toy being used by touching it
        if ((this.State == AnimalState.InToy) &&
            touch != null &&
            touch.gesture == TouchGesture.Swipe)
        {
            // A swipe while the animal is in a toy starts the toy's removal, and the touch is
            // cleared so the swipe is handled once.
            toy.notForcedEquip = false;
            toy.BeginRemove();
            touch = null;
        }

        //if the Respawn
        if (transform.position.y < -100)
        {
            // Anything that falls below -100 is put back at depth 1 on the ground height World
            // gives for that depth, with x at 0.
            Vector3 pos = Vector3.forward * 1f;
            pos.y = World.GetYFromZ(pos.z);
            transform.position = pos;
        }

        //Handling animal growing or getting hungry
        HandleBabyState();

        //handle toggling 2d
        Update2DToggle();

        //Trash stuff
        if (trashTimer > 0)
            trashTimer -= Time.deltaTime;

        // An idle or walking animal within 4 units of a ball whose interestTimer is positive
        // starts walking and sets interestedInBall. From then on the final branch below keeps
        // retargeting destination to the ball's x and z every frame.
        if (!interestedInBall)
        {
            if ((State == AnimalState.Waiting || State == AnimalState.Walking) &&
                World.instance.ball != null &&
                World.instance.ball.interestTimer > 0 &&
                Vector3.Distance(World.instance.ball.transform.position, transform.position) < 4)
            {
                SetState(AnimalState.Walking);
                interestedInBall = true;
            }
        }
        else if (World.instance.ball == null || World.instance.ball.interestTimer <= 0 ||
                Vector3.Distance(World.instance.ball.transform.position, transform.position) >= 4f)
        {
            interestedInBall = false;
        }
        else
        {
            Vector2 pos = new Vector2(transform.position.x, transform.position.z);
            Vector3 previousOffset = (destination - pos);
            destination = new Vector2(
                World.instance.ball.transform.position.x,
                World.instance.ball.transform.position.z);

            Vector3 next = (destination - pos);
            // When the sign of the horizontal offset to the ball flips, the walk animation is
            // restarted facing the new side; otherwise the current loop keeps playing.
            if ((previousOffset.x > 0) != (next.x > 0))
            {
                //we changed the directinos
                if (next.x < 0)
                {
                    PlayAnimation(Animations.WalkDirectionalRandom, true, Direction.Left);
                }
                else
                {
                    PlayAnimation(Animations.WalkDirectionalRandom, true, Direction.Right);
                }
            }
        }

        if ((State == AnimalState.Walking || State == AnimalState.Dizzy))
        {
            // The collision-ignore countdown only advances during Walking and Dizzy.
            if (ignoreCollisionTimer >= 0)
                ignoreCollisionTimer -= Time.deltaTime;
            // destination stores x and z in its x and y fields, so the depth difference is placed
            // in y here.
            Vector3 theDistance = destination;
            theDistance.x -= this.transform.position.x;
            theDistance.y -= this.transform.position.z;

            // Arriving within 0.3 units, or nearly stopping, picks Walking or Waiting at random;
            // picking Walking again reruns OnStateStart and chooses a new destination.
            if (theDistance.magnitude <= 0.3f ||
                rb.velocity.magnitude <= 0.01f
            )
            {
                SelectRandomState(AnimalState.Walking, AnimalState.Waiting);
            }
        }
        // States are processed after the arrival check, so a state chosen above already has its
        // first timer tick in this frame.
        HandleStates();
        CheckForWalkStuck();
    }

    /// <summary>
    /// functions to be override in child class
    /// don't remove this
    /// </summary>
    public virtual void ExtraActionsUpdate()
    {
    }

    /// <summary>
    /// Time-driven transitions for each state; states not listed change only through touches,
    /// collisions or other callers.
    /// </summary>
    void HandleStates()
    {
        switch (State)
        {
            case AnimalState.WaitingForFood:

                // The countdown starts at hungryWaitTime + hungerDisplayTime; with the defaults
                // that is 5 + a whole number from 5 to 9, so a hungry animal waits 10–14 s before
                // walking off.
                hungryWaitTimer -= Time.deltaTime;
                if (hungryWaitTimer <= 0)
                {
                    SetState(AnimalState.Walking);
                }
                break;
            case AnimalState.ShowAffection:
                // After affectionTime seconds, 2 by default, the animal goes to Waiting.
                affectionTimer += Time.deltaTime;
                if (affectionTimer >= affectionTime)
                {
                    SetState(AnimalState.Waiting);
                }
                break;
            case AnimalState.Pooping:
                poopTimer += Time.deltaTime;
                if(poopTimer >= poopTime)
                {
                    SetState(AnimalState.Walking);
                    poopTimer = 0f;
                }
                break;
            case AnimalState.Waiting:

                // Waiting is the only state where an expired trash timer actually drops trash.
                timer += Time.deltaTime;
                if (timer >= waitTime)
                {
                    SelectRandomState(AnimalState.Walking);
                }
                if (trashTimer <= 0)
                    CreateTrash();
                break;
            //Animal is in the air, if touch press ends set state to GetBackUp
            case AnimalState.Dragging:
                // On release the body becomes a falling ragdoll with its normal mass again. The
                // throw speed keeps its direction but is capped: a release at 20 with the default
                // cap of 12 leaves at 12, and a zero velocity stays zero.
                if (touch.touch.phase == TouchPhase.Ended)
                {
                    EnableRagdoll();
                    rb.mass = defaultMass;
                    interact_type = InteractionTypes.Drop;

                    Vector3 vel = rb.velocity;
                    rb.velocity = vel.normalized * Mathf.Min(vel.magnitude, maxThrowVelocity);
                    rb.useGravity = true;
                    SetState(AnimalState.GetBackUp);
                    // World is told about the release before the touch reference is cleared, so it
                    // still receives the touch.
                    World.OnAnimalRelease(this, touch);
                    touch = null;

                    World.instance.isDraggingObject = false;
                    World.instance.draggingObject = null;
                }
                break;
            //Animal is in the air be forced to being thrown (one bounce)
            case AnimalState.GetBackUp:
                // Requires a velocity of exactly zero; the usual exit is OnCollisionStay touching
                // an object tagged Bottom.
                if (rb.velocity == Vector3.zero)
                    SetState(AnimalState.Walking);
                break;
            //Wait until eating has finished and goto walking
            case AnimalState.Eating:
                // Waits for the EatEnd entry that PlayEatingAnimations registers; the eating track
                // is then reset and the registration dropped, so a later meal starts clean.
                if(animController.trackableEntry != null && animController.trackableEntry.IsComplete)
                {
                    animController.ResetTrack(baseAnimList.TrackEat);
                    animController.trackableEntry = null;

                    SetState(AnimalState.Walking);
                }
                break;
            //Wait until eating has finished and goto walking
            case AnimalState.StopForFood:
                // StopForFood only pauses: timer is zeroed on entry, and after waitTime the animal
                // walks again.
                timer += Time.deltaTime;
                if (timer >= waitTime)
                {
                    timer = 0;
                    SelectRandomState(AnimalState.Walking);
                }
                break;
            case AnimalState.Dizzy:
                // OnStateStart seeds timer with a random 0–1.5 s, so dizziness lasts 3.5–5 s
                // unless the arrival check in Update ends it first.
                timer += Time.deltaTime;
                if (timer >= 5f)
                {
                    timer = 0;
                    SelectRandomState(AnimalState.Walking);
                }
                break;
            case AnimalState.Dancing:
                DancingStateUpdate();
                break;
        }
    }
    /// <summary>
    /// Hooks that subclasses can override; the base versions do nothing, and the Dancing state runs
    /// them through OnStateStart, HandleStates and OnStateEnd.
    /// </summary>
    public virtual void DancingStateUpdate()
    {

    }

    public virtual void DancingStateStart()
    {

    }

    public virtual void DancingStateEnd()
    {

    }
    /// <summary>
    /// Babies show the hunger bubble when their random timer expires and they are not in a pod,
    /// toy, physics takeover or sleep. If they are busy, the timer keeps running and the bubble is
    /// retried every frame until the state allows it.
    /// </summary>
    void HandleBabyState()
    {
        if (animalData.lifeType == AnimalLifeTypes.Baby)
        {
            babyHungerTimer += Time.deltaTime;
            if (babyHungerTimer >= babyHungerTime)
            {
                if (!(State == AnimalState.InPod ||
                    State == AnimalState.InToy ||
                    State == AnimalState.PhysicsTakeOver ||
                    State == AnimalState.Sleeping))
                {
                    mindBubble.Show(1);
                    babyHungerTimer = 0;
                    babyHungerTime = UnityEngine.Random.Range(minBabyEatTime, maxBabyEatTime);
                }
            }


            // Growth adds 10 per second to babyScale, so -20 reaches 0 in 2 seconds while the
            // scale rises from 0.8 to 1. At the end the animal becomes an adult, the games UI is
            // unlocked and saved, and the new life type is stored under the type's name.
            if (canGrow)
            {
                babyScale += Time.deltaTime * 10f;
                ScaleBy(babyScale);
                if (babyScale >= 0)
                {
                    babyScale = 0;
                    lifeType = AnimalLifeTypes.Adult;
                    CalneNor.SavedData.SetInt("GamesUnlocked", 1);
                    World.instance.uiGames.SetActive(true);
                    animalData.lifeType = lifeType;

                    CalneNor.SavedData.SetInt(((UnicornTypes)animalData.type).ToString(), (int)lifeType);

                    Instantiate(World.instance.prefabStarExplode, transform.position, Quaternion.identity);
                }
            }
        }
        else
        {
            // An adult whose hunger timer has expired only reacts while walking or waiting.
            // hungerDisplayTime is set before SetState because OnStateStart for WaitingForFood
            // reads it.
            adultHungerTimer += Time.deltaTime;
            if (adultHungerTimer >= adultHungerTime)
            {
                if (State == AnimalState.Walking || State == AnimalState.Waiting)
                {
                    hungerDisplayTime = UnityEngine.Random.Range(5, 10);
                    mindBubble.Show(1);
                    adultHungerTime = UnityEngine.Random.Range(minAdultEatTime, maxAdultEatTime);
                    adultHungerTimer = 0;
                    SetState(AnimalState.WaitingForFood);
                }
            }
        }
    }
    //Move the camera while dragging near the screen edges
    void HandleGettingDragged()
    {
        if (State == AnimalState.Dragging)
        {

            if (touch.touch.position.x > Screen.width - 128)
            {
                //progress from 0 to 1 to define speed of camera moving
                float progress = (touch.touch.position.x - (Screen.width - 128)) / 128;
                World.instance.camMovement.MovePosition(Time.deltaTime * 16 * progress);
            }
            else if (touch.touch.position.x < 128)
            {
                float progress = (128 - touch.touch.position.x) / 128;
                World.instance.camMovement.MovePosition(-Time.deltaTime * 16 * progress);
            }
        }
    }

    /// <summary>
    /// Physics step: work out isGrounded, apply the movement for the current state, then record the
    /// depth for ragdoll landings.
    /// </summary>
    private void FixedUpdate()
    {
        if (isEnableGroundedOnFalling)
        {
            // In falling-through mode the animal counts as airborne until its downward speed
            // passes 0.01; then the mode is switched off and the collider becomes solid again.
            if (rb.velocity.y > -0.01f)
            {
                isGrounded = false;
            }
            else
            {
                ToggleGroundedOnFalling(false);
            }
        }
        else
        {
            if (sphereCollider != null && !isRagdoll)
            {
                // The ground probe is the sphere collider scaled by localScale.x and moved 0.02
                // down, so a standing animal overlaps the ground mask; a ragdolled animal, or one
                // without a sphere collider, is treated as airborne.
                Vector3 origin = transform.position + sphereCollider.center * transform.localScale.x + (Vector3.down * 0.02f);
                float radius = sphereCollider.radius * transform.localScale.x;
                isGrounded = Physics.OverlapSphere(origin, radius, World.instance.groundMask).Length != 0;

                rb.drag = isGrounded ? moveDrag : 0f;
            }
            else
            {
                isGrounded = false;
            }
        }

        switch (State)
        {
            //Animal move towards a particular position
            //Use these for tight control of the animal i.e. Controls
            case AnimalState.Walking:
                // The push is horizontal toward destination, whose y field holds the target z;
                // force is applied only on the ground, so airborne animals drift.
                Vector3 moveDirection = new Vector3(destination.x, 0, destination.y);
                moveDirection.x -= this.transform.position.x;
                moveDirection.z -= this.transform.position.z;
                moveDirection = moveDirection.normalized;
                lastPos = new Vector2(this.transform.position.x, this.transform.position.z);

                if (isGrounded)
                {
                    rb.AddForce(moveDirection * runForce, ForceMode.Force);
                }

                //Hacky way to clamp the animal near to the cameras view
                float p = Mathf.Clamp(rb.position.z, -5f, 3f);
                rb.transform.position = new Vector3(rb.position.x, rb.position.y, p);
                break;
            //Animal is following the position of the finger when being dragged
            case AnimalState.Dragging:
                UpdatePosition();
                break;
            case AnimalState.PhysicsTakeOver:
                // delayFrame skips one physics step, presumably so a launch velocity can be
                // applied before the near-stop test runs.
                if (delayFrame)
                {
                    delayFrame = false;
                    return;
                }
                // Once almost still, spin is cancelled and the Z tilt eased toward 0; within 1
                // degree of level, rotation is frozen again and the animal walks.
                if (rb.velocity.magnitude <= 0.02f)
                {
                    rb.angularVelocity = Vector3.zero;
                    transform.eulerAngles = new Vector3(0, 0, Mathf.SmoothDampAngle(transform.eulerAngles.z, 0, ref rotVal, 0.01f));
                    if (Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.z, 0)) < 1)
                    {
                        DisableRotation();
                        transform.rotation = Quaternion.identity;
                        SetState(AnimalState.Walking);
                    }
                }
                break;
            case AnimalState.Dizzy:
                // Same push as Walking, using the weaker dizzy runForce, but without the depth
                // clamp.
                moveDirection = new Vector3(destination.x, 0, destination.y);
                moveDirection.x -= this.transform.position.x;
                moveDirection.z -= this.transform.position.z;
                moveDirection = moveDirection.normalized;
                lastPos = new Vector2(this.transform.position.x, this.transform.position.z);
                if (isGrounded)
                {
                    rb.AddForce(moveDirection * runForce, ForceMode.Force);
                }
                break;
            case AnimalState.MidAir:
                break;
        }

        //Update lastZ for land detection
        if (rb != null)
        {
            // Recorded every step so collisions in the next step can snap the ragdolled body back
            // to the depth it had before.
            lastZ = rb.position.z;
        }
    }

    /// <summary>
    /// OnStateEnd runs before OnStateStart, and State is assigned last, so OnStateStart still sees
    /// the old state. Setting the same state again reruns both hooks, which is how walls and stalls
    /// pick a new destination. After the third meal a pile is forced: the counter is reset first,
    /// so the nested SetState(Pooping) inside CreateTrash does not repeat this, and the animal ends
    /// in Pooping instead of the requested state.
    /// </summary>
    public void SetState(AnimalState _state)
    {
        OnStateEnd(State);
        OnStateStart(_state);
        State = _state;
        if (trashFeedTimes >= 3)
        {
            trashFeedTimes = 0;
            CreateTrash(true);
        }
    }

    //Called when a state is about to be overwritten
    /// <summary>
    /// when need to execute something when the state is about to end
    /// for example
    /// to handling the last state at the end
    /// EX maybe to remove that bubble image
    /// </summary>
    ///
    /// <param name="oldState"></param>
    void OnStateEnd(AnimalState oldState)
    {
        // Undoes what the matching OnStateStart set up, such as hiding bubbles and making the body
        // dynamic again; listed states with a bare break need no cleanup.
        switch (oldState)
        {
            case AnimalState.WaitingForFood:
                mindBubble.Hide();
                hungryWaitTimer = 0;
                rb.isKinematic = false;
                break;
            case AnimalState.Talking:
                rb.isKinematic = false;
                ignoreCollisionTimer = ignoreCollisionTime;
                break;
            case AnimalState.Eating:
                rb.isKinematic = false;
                if (animalData.lifeType == AnimalLifeTypes.Baby)
                {
                    // After a baby's meal that reaches babyFeedCount, bubble 3 is shown; CanGrowUp
                    // consults the bubble when the player next taps.
                    if (babyFeedCounter >= babyFeedCount)
                    {
                        mindBubble.Show(3);
                    }
                }
                // Counts every finished meal, baby or adult, toward the forced pile in SetState.
                trashFeedTimes += 1;
                break;
            case AnimalState.InPod:
                sphereCollider.isTrigger = false;
                break;
            case AnimalState.Dancing:
                DancingStateEnd();
                break;
            case AnimalState.Dragging:
            case AnimalState.GetBackUp:
            case AnimalState.InToy:
            case AnimalState.Sleeping:
                break;
        }
    }

    //Called after states current exit state, has been executed
    /// <summary>
    /// when need to execute something when the state is about to start
    /// for example
    /// to handling the last state at the start
    /// EX maybe to play animation
    /// </summary>
    /// <param name="newState"></param>
    public void OnStateStart(AnimalState newState)
    {
        // The movement track's speed is reset for every new state; Walking raises it again below.
        baseAnimList.TrackMovement.setTimeScale(1);

        switch (newState)
        {
            case AnimalState.StopForFood:
                timer = 0;
                PlayAnimation(Animations.Idle, true);
                PlayAnimation(Animations.Neutral, true);
                rb.isKinematic = true;
                break;
            case AnimalState.WaitingForFood:
                PlayAnimation(Animations.Idle, true);
                PlayAnimation(Animations.Neutral, true);
                // Sets the countdown that HandleStates uses for WaitingForFood, including the
                // random display time chosen when hunger started.
                hungryWaitTimer = hungryWaitTime + hungerDisplayTime;
                rb.isKinematic = true;
                break;
            case AnimalState.Pooping:
                // All three tracks are cleared so the pile reaction plays without walk, emotion or
                // eat animations layered on it.
                poopTimer = 0;
                animController.ResetTrack(baseAnimList.TrackMovement);
                animController.ResetTrack(baseAnimList.TrackEmotion);
                animController.ResetTrack(baseAnimList.TrackEat);
                PlayAnimation(Animations.Idle, false);
                PlayAnimation(Animations.Surprise, false);
                break;
            case AnimalState.ShowAffection:
                PlayAnimation(Animations.InLove,false);
                // rb is made kinematic so the animal holds still during the affection animation.
                mindBubble.Show(5, 1.5f);
                rb.isKinematic = true;
                break;
            case AnimalState.Talking:
                rb.isKinematic = true;
                // Talking also sets the re-pick flag, so the walk after the conversation chooses
                // its destination a second time.
                ignoreCollisionTimer = ignoreCollisionTime;
                checkForObjectsInPath = true;
                break;
            case AnimalState.Walking:
                interact_type = InteractionTypes.None;
                lastPos = start = transform.position;
                walkingDistance = 0;

                // The destination comes from World; when checkForObjectsInPath is set, a second
                // destination is requested right after and the flag is cleared.
                destination = World.NewDestinationForAnimal(this);

                if (checkForObjectsInPath)
                {
                    destination = World.NewDestinationForAnimal(this);
                    checkForObjectsInPath = false;
                }
                timer = 0;
                // One random factor from 1 to 2 sets both the push and the animation speed: 1.4
                // gives runForce = 1.4 × moveForce and a time scale of 2.1.
                float mult = UnityEngine.Random.Range(1f, 2f);
                runForce = moveForce * mult;
                baseAnimList.TrackMovement.setTimeScale(mult * 1.5f);
                // Forces the 3D physics set before the body is made dynamic, so a 2D leftover
                // cannot remain.
                Toggle2DPhysics(false);
                rb.isKinematic = false;
                // The walk animation faces left or right from the sign of the horizontal offset
                // between start and destination.
                if ((destination - start).x < 0)
                {
                    PlayAnimation(Animations.WalkDirectionalRandom, true, Direction.Left);
                }
                else
                {
                    PlayAnimation(Animations.WalkDirectionalRandom, true, Direction.Right);
                }
                PlayAnimation(Animations.Neutral, true);
                break;
            case AnimalState.Waiting:
                // Storing the remaining distance here feeds the stuck check; CheckForWalkStuck
                // zeroes it right after it triggers a Waiting.
                walkingDistance = Vector3.Distance(lastPos, destination);
                rb.isKinematic = true;
                timer = 0;
                waitTime = UnityEngine.Random.Range(1f, 3f);
                animController.ResetTrack(baseAnimList.TrackMovement);
                PlayAnimation(Animations.Idle, true);
                PlayAnimation(Animations.ComunicationEmotions,true);

                // Waiting shortens the collision-ignore window to a third, 3.33 s with the default
                // of 10.
                ignoreCollisionTimer = ignoreCollisionTime / 3f;

                break;
            case AnimalState.Dragging:
                SoundController.instance.PlaySound(Sounds.AnimalPickup, 2f, false, 0f);
                PlayAnimation(Animations.Surprise, true);
                PlayAnimation(Animations.Neutral, false, Direction.Neutral, true);
                // Zeroing the ignore timer lets a dragged animal bump heads with others straight
                // away.
                ignoreCollisionTimer = 0f;
                PlayDraggingAnimations();
                // Gravity is off and the body dynamic, so UpdatePosition's velocity alone moves it
                // with the finger.
                rb.useGravity = false;
                rb.isKinematic = false;
                break;

            case AnimalState.MidAir:
                PlayAnimation(Animations.InTheAir, true);
                rb.useGravity = false;
                rb.isKinematic = false;
                break;
            case AnimalState.Eating:
                if (animalData.lifeType == AnimalLifeTypes.Baby)
                {
                    // A baby's meal raises and saves its meal count and restarts its hunger timer;
                    // every meal restarts the adult hunger timer.
                    babyFeedCounter += 1;
                    babyHungerTimer = 0;
                    CalneNor.SavedData.SetInt("babyFeedCounter" + animalData.id, babyFeedCounter);
                }
                adultHungerTimer = 0f;
                mindBubble.Show(6);
                animController.ResetTrack(baseAnimList.TrackEmotion);
                animController.ResetTrack(baseAnimList.TrackMovement);
                PlayEatingAnimations();

                // The animal is kinematic while chewing, and OnStateEnd for Eating makes it
                // dynamic again.
                rb.isKinematic = true;
                break;
            case AnimalState.InPod:
                animController.ResetTrack(baseAnimList.TrackMovement);
                animController.ResetTrack(baseAnimList.TrackEmotion);
                PlayAnimation(Animations.Neutral, true, Direction.Neutral, true);
                PlayAnimation(Animations.Idle, true);
                break;
            case AnimalState.Sleeping:
                PlayAnimation(Animations.Lay, true, Direction.Left);
                PlayAnimation(Animations.EyesClose, true, Direction.Left);
                break;
            case AnimalState.Dizzy:
                interact_type = InteractionTypes.None;
                lastPos = start = transform.position;
                destination = World.NewDestinationForAnimal(this);
                walkingDistance = 0;
                if (checkForObjectsInPath)
                {
                    destination = World.NewDestinationForAnimal(this);
                    checkForObjectsInPath = false;
                }
                // Dizziness starts partway through its 5-second timer and pushes at only 0.5–1
                // times moveForce, with the walk animation at normal speed.
                timer = UnityEngine.Random.Range(0f, 1.5f);
                float dizzyMult = UnityEngine.Random.Range(0.5f, 1f);
                runForce = moveForce * dizzyMult;
                baseAnimList.TrackMovement.setTimeScale(1f);
                Toggle2DPhysics(false);
                rb.isKinematic = false;
                if ((destination - start).x < 0)
                {
                    PlayAnimation(Animations.WalkDizzyDirectional, true, Direction.Left);
                }
                else
                {
                    PlayAnimation(Animations.WalkDizzyDirectional, true, Direction.Right);
                }
                break;
            case AnimalState.Dancing:
                DancingStateStart();
                break;
            case AnimalState.Running:
            case AnimalState.GetBackUp:
            case AnimalState.InToy:
            case AnimalState.PhysicsTakeOver:
            case AnimalState.InBed:
                break;
        }
    }


    //Jump on toys.
    //Jump Begin
    //Jump Middle
    //Jump Exit
    //State Exit
    public void PerformJump(Vector3 startPos, Vector3 targetPos, System.Action onFinish)
    {
        if (!jumpSetup)
        {
            SetupJump(startPos);
        }

        switch (jumpState)
        {
            case JumpState.Start:
                //Started jumping
                if (trackEntry != null)
                {
                    if (trackEntry.IsComplete)
                    {
                        jumpState = JumpState.InAir;
                        trackEntry = PlayAnimation(Animations.InTheAir, true);
                    }
                }
                break;
            //We are dont jumping
            case JumpState.InAir:
                // From 85% of the flight onward the squat is restarted on every call, so End waits
                // on the entry from the last airborne frame.
                if (jumpTime >= 0.85f)
                {
                    trackEntry = PlayAnimation(Animations.Squat);
                }

                if (AnimateFromTo(jumpStartPos, targetPos))
                {
                    jumpState = JumpState.End;
                }
                break;
            case JumpState.End:
                if (trackEntry != null)
                {
                    if (trackEntry.IsComplete)
                    {
                        jumpSetup = false;
                        rb.isKinematic = false;
                        trackEntry = null;
                        jumpState = JumpState.Neutral;
                        onFinish?.Invoke();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Stores the start point and makes the body kinematic on every setup, but plays the squat and
    /// enters Start only if no jump phase is active.
    /// </summary>
    private void SetupJump(Vector3 startPos)
    {
        jumpSetup = true;
        rb.isKinematic = true;
        jumpTime = 0;
        jumpStartPos = startPos;
        if (jumpState == JumpState.Neutral)
        {
            animController.ResetTrack(baseAnimList.TrackMovement);
            trackEntry = PlayAnimation(Animations.Squat);
            jumpState = JumpState.Start;
        }
    }

    /// <summary>
    /// The jump sound plays on the first frame, while jumpTime is still 0. Progress rises by 1.5
    /// per second, so a flight takes about 0.67 s, around 40 frames at 60 fps. At 1 the drop sound
    /// plays, the animal is placed exactly on the end point and the method returns true.
    /// </summary>
    public bool AnimateFromTo(Vector3 _startPos, Vector3 _endPos)
    {
        if (jumpTime <= 0)
        {
            SoundController.instance.PlaySound(Sounds.AnimalJump, 2f, true, transform.position.x);
        }

        //Pushing off ground
        //Jump down to floor
        jumpTime += Time.deltaTime * 1.5f;
        transform.position = World.Parabola(_startPos, _endPos, jumpHeight, jumpTime);
        if (jumpTime >= 1)
        {
            SoundController.instance.PlaySound(Sounds.AnimalDrop, 1f, true, transform.position.x);
        }
        if (jumpTime >= 1)
        {
            transform.position = _endPos;
            return true;
        }
        return false;
    }

    //Play Animation relevant to interacting with the toy
    public virtual void PlayDraggingAnimations()
    {
        PlayAnimation(Animations.InTheAir, true);
    }

    //Play The Chewing animation. Adjust speed and number of times animation is played
    public virtual void PlayEatingAnimations()
    {
        if (DoesHatExist())
        {
            PlayAnimation(Animations.EatStartSide, true);
        }
        else
        {
            PlayAnimation(Animations.EatStart, true);
        }

        PlayAnimation(Animations.Chew, true);
        SoundController.instance.PlaySound(Sounds.AnimalChewing, 1f, true, transform.position.x);

        PlayAnimation(Animations.Eat, false, Direction.Neutral, true);

        animController.TrackEntry(PlayAnimation(Animations.EatEnd, false, Direction.Neutral, true));
    }

    /// <summary>
    /// Picks one of the given states with equal chance and sets it. At least one state must be
    /// passed: with none, Range(0, 0) returns 0 and indexing the empty array throws.
    /// </summary>
    public void SelectRandomState(params AnimalState[] states)
    {
        int r = UnityEngine.Random.Range(0, states.Length);
        SetState(states[r]);
    }
    /// <summary>
    /// Holds the continuous contact rules: landing from GetBackUp on Bottom, keeping a ragdolled
    /// body at its recorded depth, and restarting a walk that has stalled against something.
    /// </summary>
    private void OnCollisionStay(Collision collision)
    {
        //Check for groudn collision when throws up;
        if (State == AnimalState.GetBackUp && collision.gameObject.CompareTag("Bottom"))
        {
            // The walk starts before the drop sound and poof effect, so the landing effects play
            // from the new state.
            SetState(AnimalState.Walking);
            SoundController.instance.PlaySound(Sounds.AnimalDrop, 1f, true, transform.position.x);
            GameObject go = Instantiate(World.instance.poofFX);
            go.transform.position = transform.position;
        }

        //To prevent fall when animal is ragdoll 
        //Freeze the z axes before releasing collider
        if (isRagdoll)
        {
            // Ground contact while ragdolled removes any depth velocity and puts the body back at
            // the depth from the last physics step.
            if (collision.gameObject.CompareTag("Bottom"))
            {
                Vector3 velo = rb.velocity;
                velo.z = 0f;
                rb.velocity = velo;

                Vector3 pos = rb.position;
                pos.z = lastZ;
                rb.position = pos;
            }
        }

        if (State == AnimalState.Walking)
        {
            // A walking animal pushing against something at 0.1 or less sets the re-pick flag and
            // restarts Walking, which picks a fresh destination twice.
            if (rb.velocity.magnitude <= 0.1)
            {
                checkForObjectsInPath = true;
                SetState(AnimalState.Walking);
            }

        }
    }

    public virtual void OnTriggerStay(Collider collision)
    {
        // An animal waiting inside a NoStanding trigger walks away, with collisions ignored for
        // half the usual time, 5 s by default.
        if (State == AnimalState.Waiting && collision.gameObject.CompareTag("NoStanding"))
        {
            ignoreCollisionTimer = ignoreCollisionTime / 2;
            SetState(AnimalState.Walking);
        }
    }

    public virtual void OnTriggerEnter(Collider collision)
    {
        // Entering NoStanding returns early, so the Foreground check below is skipped for that
        // collider.
        if (collision.gameObject.CompareTag("NoStanding"))
        {
            ignoreCollisionTimer = ignoreCollisionTime / 2;
            return;
        }

        if (isEnableGroundedOnFalling && collision.gameObject.CompareTag("Foreground"))
        {
            ToggleGroundedOnFalling(false);
        }
    }

    public virtual void OnTriggerExit(Collider collision)
    {
        // Leaving NoStanding clears the ignore window straight away.
        if (collision.gameObject.CompareTag("NoStanding"))
        {
            ignoreCollisionTimer = 0;
        }
    }
    //Collision with other animal
    //or Collision with groudn when ragdoll
    //For Ground Collision this will bounce the animal once when being thrown
    private void OnCollisionEnter(Collision hit)
    {
        if (isRagdoll)
        {
            if (hit.gameObject.CompareTag("Bottom"))
            {
                Vector3 velo = rb.velocity;
                velo.z = 0f;
                rb.velocity = velo;

                Vector3 pos = rb.position;
                pos.z = lastZ;
                rb.position = pos;
            }
        }

        //Animal bumping into another animal after being thrown
        if (State == AnimalState.GetBackUp)
        {
            // Other animals are recognised by sharing this object's tag.
            if (hit.gameObject.CompareTag(this.gameObject.tag))
            {
                SoundController.instance.PlaySound(Sounds.AnimalOuch, 1f, false, 0f);
                GameObject go = Instantiate(World.instance.poofFX);
                go.transform.position = transform.position;
            }
        }

        if (State == AnimalState.MidAir && hit.gameObject.CompareTag("Bottom"))
        {
            SetState(AnimalState.Walking);
            SoundController.instance.PlaySound(Sounds.AnimalDrop, 1f, true, transform.position.x);
        }
        else
        {
            if (ignoreCollisionTimer > 0)
            {
                return;
            }

            if (State == AnimalState.PhysicsTakeOver)
                return;

            //Animal Hitting walls when walking
            if (hit.gameObject.CompareTag("Bounds") && State == AnimalState.Walking)
            {
                // Hitting Bounds while walking restarts Walking, which picks a new destination.
                SetState(AnimalState.Walking);
            }

            //Animal Hit each other
            else
            if (hit.gameObject.CompareTag(this.gameObject.tag) &&
                World.ObjectIsInCameraView(gameObject) &&
                World.ObjectIsInCameraView(hit.gameObject))
            {
                // Animal encounters are handled only when both animals are inside the camera view.
                BaseAnimalBehaviour other = (BaseAnimalBehaviour)hit.gameObject.GetComponent(typeof(BaseAnimalBehaviour));
                //Animal communication
                if (State == AnimalState.Waiting ||
                    State == AnimalState.Walking)
                {
                    if (other.State == AnimalState.Waiting ||
                        other.State == AnimalState.Walking)
                    {
                        //Get the angle between this animal and the one they collided with
                        float angle = Vector3.Angle(other.transform.position - transform.position, Vector3.right);
                        BeginCommunication(this, other, angle);
                    }
                }
                //Animals bump head
                else if (State == AnimalState.Dragging)
                {
                    if (other.State == AnimalState.Waiting ||
                        other.State == AnimalState.Walking)
                    {
                        AnimalCollision();
                        other.AnimalCollision();
                    }
                }
            }
        }
    }

    /// <summary>
    /// The dialog is stored on the animal whose collision handler ran; Update advances it each
    /// frame until it is replaced or cleared.
    /// </summary>
    void BeginCommunication(BaseAnimalBehaviour _animal1, BaseAnimalBehaviour _animal2, float _angle)
    {
        if (!_animal1.CanInteract() || !_animal2.CanInteract()) return;

        if (_angle < minCommunicateAngle || _angle > maxCommunicateAngle)
        {
            dialog = new AnimalDialog();
            dialog.Init(_animal1, _animal2, _angle);
        }
        else
        {
            _animal1.AnimalCollision();
            _animal2.AnimalCollision();
        }


    }

    /// <summary>
    /// Plays a collision emotion and resets the neutral face, without changing State.
    /// </summary>
    public void AnimalCollision()
    {
        PlayAnimation(Animations.CollisionEmotions, true);
        PlayAnimation(Animations.Neutral, true, Direction.Neutral, true);
    }

    /// <summary>
    /// Only puts this animal into Talking; the other animal is not changed here.
    /// </summary>
    public void InteractWithOtherAnimal(BaseAnimalBehaviour other)
    {
        SetState(AnimalState.Talking);
    }

    /// <summary>
    /// Ignored while the machine runs with this animal in its pod, or during a jump. A tap while
    /// the growth bubble shows starts growing. Otherwise a toy animal passes the touch to its toy,
    /// and the listed states begin a drag that World tracks as the dragged object.
    /// </summary>
    public void OnTouch(DorvaraTouch _touch)
    {
        if (IsMachineWorking() || jumpSetup) return;
        if (CanGrowUp())
        {
            canGrow = true;
            mindBubble.Hide();
        }
        else
        {
            if (State == AnimalState.InToy)
            {
                touch = _touch;
                if (toy != null)
                {
                    toy.OnTouch(_touch);
                }

            }
            if (State == AnimalState.MidAir ||
                State == AnimalState.Walking ||
                State == AnimalState.Waiting ||
                State == AnimalState.GetBackUp ||
                State == AnimalState.InPod ||
                State == AnimalState.Talking ||
                State == AnimalState.WaitingForFood
            )
            {
                // The interaction cooldown restarts with each pick-up.
                coolDownTimer.Reset();
                touch = _touch;
                interact_type = InteractionTypes.None;
                SetState(AnimalState.Dragging);
                World.instance.isDraggingObject = true;
                World.instance.draggingObject = this.gameObject;
            }
        }
    }

    /// <summary>
    /// True only when a machine exists, it is working, and this animal is in the pod.
    /// </summary>
    bool IsMachineWorking()
    {
        bool working = false;
        if (World.instance.machine == null) return working;

        if (State == AnimalState.InPod && World.instance.machine.working)
        {
            working = true;
        }

        return working;
    }

    /// <summary>
    /// Growth is allowed only while the mind bubble is showing and it reports that growing is
    /// possible; a missing bubble means no growth.
    /// </summary>
    bool CanGrowUp()
    {
        bool can = false;

        if (mindBubble != null)
        {
            if (mindBubble.IsShowing() && mindBubble.CanGrowUp())
            {
                can = true;
            }
        }
        return can;
    }

    /// <summary>
    /// Feeding is accepted only while the animal is idle, walking, waiting for food or stopped for
    /// food.
    /// </summary>
    public bool CanEat()
    {
        return (this.State == AnimalState.Waiting) ||
            (this.State == AnimalState.Walking) ||
            (this.State == AnimalState.WaitingForFood) ||
            (this.State == AnimalState.StopForFood);
    }
}
