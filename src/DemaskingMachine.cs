/*
 * Runs a machine that takes an animal's hat off and spawns a coin. PutAnimalInPod seats an animal
 * that still has a hat, copies the hat onto the machine's own renderer and calls BeginMatching,
 * which starts HatRemovalRoutine; that routine moves and shrinks the copy over workingTime
 * seconds, then FinishHatRemoval hides it, removes the animal's hat and starts
 * RemoveAnimalRoutine, which spawns the coin, plays reaction animations and throws the animal out
 * of the pod. The animal field marks the pod occupied from PutAnimalInPod until
 * RemoveAnimalRoutine ends, and working blocks a second removal while the hat animates.
 */
using System.Collections;
using UnityEngine;

public class DemaskingMachine : MonoBehaviour
{
    public MeshRenderer                hat;
    public GameObject                  poofFx;
    public ParticleSystem              smokeFx;
    public Transform                   podSnap;
    public bool                        working = false;
    /// <summary>
    /// Local to the machine; it is converted with TransformPoint when the coin is created.
    /// </summary>
    public Vector3                     initialLocalCoinPosition;
    public Vector3                     finalMaskPosition;
    public Vector3                     smokeFXPosition;
    /// <summary>
    /// Sampled with the elapsed fraction of workingTime, from 0 to 1, and its output is used
    /// directly as the Lerp factor for both position and scale.
    /// </summary>
    public AnimationCurve              interpolationCurve;
    /// <summary>
    /// Seconds the animal's parabolic jump out of the pod takes.
    /// </summary>
    public float                       removeAnimalTimer = 1f;

    public float                       workingTime = 3f;

    BaseAnimalBehaviour                animal;
    DemaskingMachineAnimationsList     animList;
    GameObject                         coin;
    SpineAnimationsController          animController;
    ParticleSystem                     smoke;


    Vector3                            initialMaskPosition;
    Vector3                            initialMaskScale;
    Vector3                            initialMaskRotation;

    void Awake()
    {
        // The smoke is created once, parented to the machine, and kept stopped until a removal
        // begins.
        smoke                = Instantiate(smokeFx, Vector3.zero, Quaternion.identity, transform);
        smoke.transform.localPosition = smokeFXPosition;
        smoke.Stop();

        // Captures the hat's resting transform so HideHat can restore it after each removal.
        initialMaskPosition  = hat.transform.localPosition;
        initialMaskRotation  = hat.transform.localEulerAngles;
        initialMaskScale     = hat.transform.localScale;
    }

    void OnDisable()
    {
        if (animal != null)
        {
            Vector3 randomPos = animal.transform.position;
            randomPos.x += Random.Range(-2f, 2f);
            randomPos.z = Mathf.Clamp(randomPos.z, -3f, 0f);
            randomPos.y = World.GetYFromZ(randomPos.z);
        }
    }

    void Start()
    {
        animList = GetComponent<DemaskingMachineAnimationsList>();
        // The skeleton is initialized before Init builds the controller around it; false is
        // Spine's overwrite flag.
        animList.skeleton.Initialize(false);

        animController = animList.Init();

        StopToyAnimation();
    }

    void StopToyAnimation()
    {
        animController.ClearTrack(animList.TrackMovement);
        animController.PlayAnimation(animList.Idle, true);
        animList.TrackMovement.setTimeScale(1);
    }

    void BeginToyAnimation()
    {
        animController.ClearTrack(animList.TrackMovement);
        animController.PlayAnimation(animList.Active, true);
        animList.TrackMovement.setTimeScale(1);
    }

    public Vector3 GetPodPos()
    {
        return podSnap.transform.position;
    }

    public bool IsPodOcupied()
    {
        return animal != null;
    }

    public void PutAnimalInPod(BaseAnimalBehaviour animal)
    {
        // Animals without a hat are refused and the pod stays empty.
        if (!animal.DoesHatExist())
            return;

        this.animal = animal;
        animal.PutInsideTheMachine(GetPodPos());
        animal.PlayAnimation(Animations.EyesClose, true);
        // The pod's 2D collider stays off until RemoveAnimalRoutine turns it back on through
        // animal.machinePod.
        podSnap.gameObject.GetComponent<BoxCollider2D>().enabled = false;
        animal.machinePod = podSnap.gameObject;

        SoundController.instance.PlaySound(Sounds.AnimalDrop, 1f, true, transform.position.x);

        // The machine's hat renderer takes over the animal's hat position and material, and the
        // animal's own hat is hidden, so only the copy is animated.
        hat.transform.position = animal.hat.transform.position;
        hat.sharedMaterial = animal.hatMaterial;
        hat.gameObject.SetActive(true);
        animal.hat.SetActive(false);

        BeginMatching();
    }

    IEnumerator HatRemovalRoutine()
    {
        WaitForEndOfFrame frame = new WaitForEndOfFrame();
        working = true;
        float workingTimer = 0f;

        smoke.Play();

        // With workingTime 3, after 1.5 seconds the curve is sampled at 0.5; the timer is clamped
        // to 3 on the last pass, so the final sample is exactly 1.
        while (workingTimer < workingTime)
        {
            workingTimer += Time.deltaTime;
            if (workingTimer > workingTime)
                workingTimer = workingTime;

            hat.transform.localPosition = Vector3.Lerp(initialMaskPosition, finalMaskPosition, interpolationCurve.Evaluate(workingTimer / workingTime));
            hat.transform.localScale = Vector3.Lerp(initialMaskScale, Vector3.zero, interpolationCurve.Evaluate(workingTimer / workingTime));
            yield return frame;
        }

        FinishHatRemoval();
    }

    public void BeginMatching()
    {
        // A call while a removal is running is ignored.
        if (working)
            return;

        if (animal != null)
        {
            // The animal's touch collider stays off until the end of RemoveAnimalRoutine.
            animal.touchableCollider.enabled = false;
            BeginToyAnimation();
            StartCoroutine(HatRemovalRoutine());
            SoundController.instance.PlaySound(Sounds.MachineClick);
            SoundController.instance.PlaySound(Sounds.DemaskingMachine);
        }
    }

    private void FinishHatRemoval()
    {
        // A coroutine runs up to its first yield at once, so RemoveAnimalRoutine creates the coin
        // and reads the animal's start position before HideHat calls animal.RemoveHat.
        StartCoroutine(RemoveAnimalRoutine());
        StopToyAnimation();
        HideHat();
        // Clearing working does not free the pod: animal stays assigned until RemoveAnimalRoutine
        // finishes.
        working = false;
    }

    void HideHat()
    {
        // The material is cleared, so the next PutAnimalInPod must supply it again.
        hat.sharedMaterial = null;
        hat.gameObject.SetActive(false);
        hat.transform.localPosition = initialMaskPosition;
        hat.transform.localEulerAngles = initialMaskRotation;
        hat.transform.localScale = initialMaskScale;

        animal.RemoveHat();
    }

    IEnumerator RemoveAnimalRoutine()
    {
        WaitForEndOfFrame frame = new WaitForEndOfFrame();

        // The coin is created hidden at the machine-relative spawn point and is shown only when
        // the animal jumps.
        coin = World.instance.CreateCoinInstance(transform.TransformPoint(initialLocalCoinPosition));
        coin.SetActive(false);

        smoke.Stop();

        float timer = 0;

        var startPos = animal.transform.position;
        var endPos = startPos;
        // The landing point is up to 2 units left or right, with z clamped to [-3, 0] and y
        // derived from z; a start z of 1.5 lands at z = 0 with y = World.GetYFromZ(0).
        endPos.x += Random.Range(-2f, 2f);
        endPos.z = Mathf.Clamp(endPos.z, -3f, 0f);
        endPos.y = World.GetYFromZ(endPos.z);

        // Both tracks are reset before the idle and emotion loops start, so earlier animations
        // don't carry over.
        animal.animController.ResetTrack(animal.baseAnimList.TrackEmotion);
        animal.animController.ResetTrack(animal.baseAnimList.TrackMovement);
        animal.PlayAnimation(Animations.Idle, true);
        animal.PlayAnimation(Animations.ClickEmotions, true);
        yield return new WaitForSeconds(2f);
        animal.animController.ResetTrack(animal.baseAnimList.TrackEmotion);
        animal.PlayAnimation(Animations.Squat, false);
        // The wait lasts the squat's duration, so InTheAir starts as the squat ends.
        yield return new WaitForSeconds(animal.PlayAnimation(Animations.Squat, false).Animation.Duration);
        animal.PlayAnimation(Animations.InTheAir, true);

        coin.SetActive(true);
        GameObject poof = Instantiate(poofFx);
        poof.transform.position = coin.transform.position;

        // The fraction timer / removeAnimalTimer runs from 0 to 1 and is clamped, so the last
        // sample along the parabola is taken at 1.
        while (timer < removeAnimalTimer)
        {
            timer += Time.deltaTime;
            if (timer > removeAnimalTimer)
                timer = removeAnimalTimer;

            animal.transform.position = World.Parabola(startPos, endPos, 1, timer / removeAnimalTimer);
            yield return frame;
        }

        // Re-enables the pod and touch colliders switched off earlier, hands the animal back to
        // walking with gravity and a non-kinematic rigidbody, and clears animal so IsPodOcupied
        // reports false.
        animal.machinePod.GetComponent<BoxCollider2D>().enabled = true;
        animal.touchableCollider.enabled = true;
        animal.SetState(AnimalState.Walking);
        animal.sphereCollider.enabled = true;
        animal.rb.useGravity = true;
        animal.rb.isKinematic = false;
        animal.machinePod = null;
        animal = null;
    }
}
