/*
 * Runs the two-pod breeding machine. Animals are placed into pods through TryPutAnimalInPod. Each
 * placement or removal re-runs DisplayResult, which asks MatchingScheme for the pair's result and
 * shows Correct only when that type isn't already in the world. BeginMatching starts processing
 * only from Correct, and it saves the pod contents in SavedData so Start can resume after a
 * reload. Update runs a two-second working timer and then calls FinishMatchingSequence. That
 * method spawns the baby and launches both animals out of the pods with RemoveAnimalRoutine.
 * Update also watches for animals whose state is no longer InPod and frees their slot.
 */
using System.Collections;
using UnityEngine;
using Spine.Unity;
public class Machine : MonoBehaviour, ITouchable
{
    public Timer timer;
    /// <summary>
    /// Seconds of processing between BeginMatching and FinishMatchingSequence.
    /// </summary>
    float workingTime = 2f;

    //animal components
    public Transform pod1Snap;
    public Transform pod2Snap;

    public Transform transformClouds;
    private BaseAnimalBehaviour animal1;
    private BaseAnimalBehaviour animal2;

    #region Animations
    public Spine.Unity.AnimationReferenceAsset machineIdle;
    public Spine.Unity.AnimationReferenceAsset machineIdleQuestionMark;
    public Spine.Unity.AnimationReferenceAsset machineCorrect;
    
    public Spine.Unity.AnimationReferenceAsset machineWrong;
    
    public Spine.Unity.AnimationReferenceAsset machineProcessing;

    private SpineAni machineIdleAni;
    private SpineAni machineIdleQuestionMarkAni;
    private SpineAni machineCorrectAni;
    private SpineAni machineWrongAni;
    private SpineAni machineProcessingAni;
    public SkeletonAnimation machineSpineObj;
    private SpineAnimationsController animator;
    #endregion

    [HideInInspector]
    public MachineResults result;

    UnicornTypes matchingResult;
    public Hint tapHint;
    public PopupMatchingHint matchingHint;
    public bool working;
    float workingTimer;
    /// <summary>
    /// After a finish, cooldown blocks another finish until cooldownTimer counts down from
    /// cooldownTime.
    /// </summary>
    float cooldownTime = 2;
    float cooldownTimer = 2;
    bool cooldown;

    void Start()
    {
        Vector3 position = transform.position;
        // y is recomputed from z with World.GetYFromZ, the same rule RemoveAnimalRoutine uses for
        // landing spots.
        position.y = World.GetYFromZ(position.z);
        transform.position = position;
        result = MachineResults.Waiting;
        machineSpineObj.Initialize(false);
        InitAnimations();
        transformClouds.gameObject.SetActive(false);

        // A saved flag of 1 means processing was under way. The animals are looked up by their
        // saved ids, and working is set so BeginMatching is ignored. workingTimer starts from
        // zero, so the full workingTime runs again.
        if (CalneNor.SavedData.GetInt("MatchingMachineActive") == 1)
        {
            working = true;
            animal1 = World.instance.FindAnimalByID(CalneNor.SavedData.GetInt("MatchingAnimal1"));
            animal2 = World.instance.FindAnimalByID(CalneNor.SavedData.GetInt("MatchingAnimal2"));
            if (animal1 != null)
            {
                PutAnimalInPod(animal1, Pod.First);
            }
            if (animal2 != null)
            {
                PutAnimalInPod(animal2, Pod.Second);
            }
            DisplayResult();
        }
        else
        {
            timer.Hide();
        }
        // This runs in both branches, so the idle loop and the cleared egg slot replace whatever
        // DisplayResult showed during the restore.
        SetMachineIdleAnim();
    }

    void InitAnimations()
    {
        // All five clips are registered with the same 0 argument and played one at a time through
        // this controller.
        animator = new SpineAnimationsController(machineSpineObj);

        machineIdleAni = animator.AddRef(machineIdle, 0);
        machineIdleQuestionMarkAni = animator.AddRef(machineIdleQuestionMark, 0);
        machineCorrectAni = animator.AddRef(machineCorrect, 0);
        machineWrongAni = animator.AddRef(machineWrong, 0);
        machineProcessingAni = animator.AddRef(machineProcessing, 0);
    }

    /// <summary>
    /// Returns false and changes nothing if the requested pod is occupied. Any pod value other than
    /// Pod.First is treated as the second pod.
    /// </summary>
    public bool TryPutAnimalInPod(BaseAnimalBehaviour animal, Pod pod)
    {
        if (pod == Pod.First)
        {
            if (animal1 == null)
            {
                PutAnimalInPod(animal, pod);
                return true;
            }
        }
        else
        {
            if (animal2 == null)
            {
                PutAnimalInPod(animal, pod);
                return true;
            }
        }
        return false;
    }

    void PutAnimalInPod(BaseAnimalBehaviour animal, Pod pod)
    {
        // The animal is made kinematic and the pod's BoxCollider2D is disabled while it sits
        // there. Update and RemoveAnimalRoutine re-enable that collider through machinePod when
        // the animal leaves.
        animal.rb.isKinematic = true;
        if (pod == Pod.First)
        {
            animal1 = animal;
            animal.PutInsideTheMachine(pod1Snap.transform.position);
            pod1Snap.gameObject.GetComponent<BoxCollider2D>().enabled = false;
            animal.machinePod = pod1Snap.gameObject;
        }
        else
        {
            animal2 = animal;
            animal.PutInsideTheMachine(pod2Snap.transform.position);
            pod2Snap.gameObject.GetComponent<BoxCollider2D>().enabled = false;
            animal.machinePod = pod2Snap.gameObject;
        }

        animal.sphereCollider.isTrigger = false;
        DisplayResult();
        SoundController.instance.PlaySound(Sounds.AnimalDrop, 1f, true, transform.position.x);
    }

    public void OnTouch(DorvaraTouch _touch)
    {

    }

    void DisplayResult()
    {
        if ((animal1 != null && animal2 != null))
        {
            // Pair order doesn't matter in TryMatch. A match whose result type already exists in
            // the world still counts as wrong.
            matchingResult = MatchingScheme.instance.TryMatch((UnicornTypes)animal1.animalData.type, (UnicornTypes)animal2.animalData.type);
            if (matchingResult != UnicornTypes.None)
            {
                if (World.instance.AnimalExists(matchingResult.ToString()) == false)
                {
                    // The egg attachment is named after the result's enum name, passed through
                    // FirstLetterLowercase.
                    machineSpineObj.skeleton.SetAttachment("egg", matchingResult.ToString().FirstLetterLowercase());
                    SetResultCorrect();
                }
                else
                {
                    SetResultWrong();
                }

            }
            else
            {
                SetResultWrong();
            }
        }
        else
        {
            // With a pod empty there is no result to show, so the egg is cleared and the machine
            // idles.
            machineSpineObj.skeleton.SetAttachment("egg", null);
            SetMachineIdleAnim();
        }
    }

    public void SetMachineIdleAnim()
    {
        // The question-mark idle plays only when CanMatch is false and CanMatchOptional is true.
        // Every other combination plays the plain idle.
        if (!matchingHint.CanMatch())
        {
            if (matchingHint.CanMatchOptional())
            {
                animator.PlayAnimation(machineIdleQuestionMarkAni, true, Direction.Neutral);
            }
            else
            {
                animator.PlayAnimation(machineIdleAni, true, Direction.Neutral);
            }
        }
        else
        {
            animator.PlayAnimation(machineIdleAni, true, Direction.Neutral);
        }
        machineSpineObj.skeleton.SetAttachment("egg", null);
    }

    void SetResultWrong()
    {
        animator.PlayAnimation(machineWrongAni);
        result = MachineResults.Wrong;
        SoundController.instance.PlaySound(Sounds.MachineNegative);
        // A wrong result shows the hint only for optional-hint popups.
        if (matchingHint.popupType == PopupType.OptionalHint)
        {
            matchingHint.TryShowHint();
        }
    }

    void SetResultCorrect()
    {
        animator.PlayAnimation(machineCorrectAni);
        result = MachineResults.Correct;
        SoundController.instance.PlaySound(Sounds.MachineApprove);
    }

    public void BeginMatching()
    {
        // This guard means a press during processing, or after a restore in Start, does nothing.
        if (working)
        {
            return;
        }
        if ((animal1 != null && animal2 != null))
        {
            if (result == MachineResults.Correct)
            {
                // The animals' touch colliders stay off until RemoveAnimalRoutine turns them back
                // on.
                animal1.touchableCollider.enabled = false;
                animal2.touchableCollider.enabled = false;
                StartTimer();
                // Moving result off Correct stops Update's already-exists check from aborting the
                // run once processing has begun.
                result = MachineResults.Waiting;
                working = true;
                SoundController.instance.PlaySound(Sounds.MachineClick);
                SoundController.instance.PlaySound(Sounds.MachineWorking);
            }
            else
            {
                // A pending CoolDown state is cleared first, so the hint request is made from
                // Inactive.
                if (matchingHint.state == PopupState.CoolDown)
                {
                    matchingHint.state = PopupState.Inactive;
                }
                matchingHint.TryShowHint();
            }
        }
        else
        {
            if (matchingHint.state == PopupState.CoolDown)
            {
                matchingHint.state = PopupState.Inactive;
            }
            matchingHint.TryShowHint();
        }
    }

    /// <summary>
    /// These three SavedData keys are what Start reads to resume processing.
    /// </summary>
    void StartTimer()
    {
        if ((animal1 != null && animal2 != null))
        {
            animator.PlayAnimation(machineProcessingAni);

            CalneNor.SavedData.SetInt("MatchingMachineActive", 1);
            CalneNor.SavedData.SetInt("MatchingAnimal1", animal1.animalData.id);
            CalneNor.SavedData.SetInt("MatchingAnimal2", animal2.animalData.id);
            matchingHint.Hide();
        }
    }


    void Update()
    {
        if (cooldown)
        {
            if (cooldownTimer <= 0f)
            {
                cooldown = false;
                cooldownTimer = cooldownTime;
            }
            cooldownTimer -= Time.deltaTime;
        }

        // Leaving InPod frees the pod collider and the slot, then re-evaluates the display.
        // Clearing animal1 keeps this from repeating on later frames.
        if (animal1 != null && animal1.State != AnimalState.InPod)
        {
            animal1.machinePod.GetComponent<BoxCollider2D>().enabled = true;
            animal1 = null;
            DisplayResult();
        }
        if (animal2 != null && animal2.State != AnimalState.InPod)
        {
            animal2.machinePod.GetComponent<BoxCollider2D>().enabled = true;
            animal2 = null;
            DisplayResult();
        }

        if ((animal1 != null && animal2 != null))
        {
            // Before processing starts, if the result type appears in the world while Correct is
            // shown, the machine flips to Wrong.
            if (World.instance.AnimalExists(matchingResult.ToString()) && result == MachineResults.Correct)
            {
                SetResultWrong();
                working = false;
                matchingHint.Hide();
                return;
            }

            if (working)
            {
                workingTimer += Time.deltaTime;
            }

            // The sequence finishes once workingTimer reaches workingTime, unless cooldown is
            // still active.
            if (working && workingTimer >= workingTime && !cooldown)
            {
                FinishMatchingSequence();
                cooldown = true;
            }
        }
    }

    void FinishMatchingSequence()
    {
        workingTimer = 0f;
        matchingHint.BeginCoolDown();
        // Each coroutine keeps its own animal reference, so the fields can be cleared on the next
        // lines. That also stops Update's not-InPod check from touching these animals.
        StartCoroutine(RemoveAnimalRoutine(animal1));
        StartCoroutine(RemoveAnimalRoutine(animal2));
        animal1 = null;
        animal2 = null;

        // World.instance.animalId is stored under the result name plus "Number" and under
        // "AnimalId" before SpawnBaby runs.
        CalneNor.SavedData.SetInt(matchingResult.ToString() + "Number", World.instance.animalId);
        CalneNor.SavedData.SetInt("AnimalId", World.instance.animalId);
        AnalyticsWrapper.TrackEventOnce("UsedMatchingMachine", "Used Matching Machine", World.instance.animalId.ToString());

        if(matchingResult == UnicornTypes.TallWavy)
        {
            PlayerPrefs.SetInt("ShopTallWavy", 1);
        }
        if(matchingResult == UnicornTypes.PegasieAmethyst)
        {
            PlayerPrefs.SetInt("ShopPegasieAmethyst", 1);
        }

        // The small-unicorn prefab stays as the default if the category matches none of the cases.
        GameObject prefab = World.instance.prefabSmallUnicornBaby;

        switch (AnimalData.GetUnicornTypeFromAnimalType((int)matchingResult))
        {
            case UnicornCategory.Small: prefab = World.instance.prefabSmallUnicornBaby; break;
            case UnicornCategory.Tall: prefab = World.instance.prefabTallUnicornBaby; break;
            case UnicornCategory.Flying: prefab = World.instance.prefabFlyingUnicornBaby; break;
        }

        World.instance.SpawnBaby(new SpawnData() { animalType = (int)matchingResult, spawnType = SpawnType.Animal, prefab = prefab });
        working = false;
        SetMachineIdleAnim();
        // Clearing the active flag stops Start from resuming after a reload. MatchingCount counts
        // finished runs.
        CalneNor.SavedData.SetInt("MatchingMachineActive", 0);
        CalneNor.SavedData.SetInt("MatchingCount", CalneNor.SavedData.GetInt("MatchingCount") + 1);
        matchingHint.TryShowHint();
    }

    /// <summary>
    /// Plays idle and click emotions, waits 0.75–1.25 seconds, squats for the squat clip's
    /// duration, and then arcs to a landing spot. The landing spot is up to 2 units left or right,
    /// with z clamped to [-3, 0] and y taken from z. For example, an animal at z 1.5 lands at z 0.
    /// Afterwards the pod collider, touch, physics and Walking state are restored.
    /// </summary>
    IEnumerator RemoveAnimalRoutine(BaseAnimalBehaviour animal)
    {
        WaitForEndOfFrame frame = new WaitForEndOfFrame();

        float elapsed = 0;
        Vector3 startPos = animal.transform.position;
        Vector3 endPos = startPos;
        endPos.x += Random.Range(-2f, 2f);
        endPos.z = Mathf.Clamp(endPos.z, -3f, 0f);
        endPos.y = World.GetYFromZ(endPos.z);

        animal.animController.ResetTrack(animal.baseAnimList.TrackEmotion);
        animal.animController.ResetTrack(animal.baseAnimList.TrackMovement);
        animal.PlayAnimation(Animations.Idle, true, Direction.Neutral, false);
        animal.PlayAnimation(Animations.ClickEmotions, true, Direction.Neutral, false);

        yield return new WaitForSeconds(Random.Range(0.75f, 1.25f));
        animal.animController.ResetTrack(animal.baseAnimList.TrackEmotion);
        animal.PlayAnimation(Animations.Squat, false, Direction.Neutral, false);

        // The wait length comes from the duration of the squat entry that PlayAnimation returns.
        yield return new WaitForSeconds(animal.PlayAnimation(Animations.Squat, false, Direction.Neutral, false).Animation.Duration);
        animal.PlayAnimation(Animations.InTheAir, true, Direction.Neutral, false);

        while (elapsed < 1f)
        {
            elapsed += Time.deltaTime;
            if (elapsed > 1)
            {
                elapsed = 1;
            }
            // A one-second arc; elapsed is clamped so it ends on endPos exactly.
            animal.transform.position = World.Parabola(startPos, endPos, 1f, elapsed / 1f);
            yield return frame;
        }

        animal.machinePod.GetComponent<BoxCollider2D>().enabled = true;
        animal.touchableCollider.enabled = true;
        animal.SetState(AnimalState.Walking);
        animal.sphereCollider.enabled = true;
        animal.rb.useGravity = true;
        animal.rb.isKinematic = false;
        animal.machinePod = null;
    }
}
