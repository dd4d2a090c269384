/*
 * Controls an adult unicorn's animation choice and its group dance. PlayAnimation maps each
 * Animations value to a random entry of the UnicornAnimList that ChooseSkin caches, so ChooseSkin
 * must run first. The dance spans several callbacks: OnTriggerStay gathers eligible same-tagged
 * unicorns in closeUnicorns and, when it holds exactly three, gives all four a formation slot and
 * sets jumpToDance; ExtraActionsUpdate jumps them in and enters Dancing; DancingStateStart plays
 * the dance; DancingStateUpdate sets jumpBack when it completes; ExtraActionsUpdate jumps back,
 * clears the group and restarts the cooldown that gates canDance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Spine;
using UnityEngine;
using CalneNor;
using Spine.Unity;
using Hc.LevelEditor;

public class UnicornBehaviour : BaseAnimalBehaviour
{
    /// <summary>
    /// Spacing unit for formation slots; every offset in DancingPosition is a multiple of it.
    /// </summary>
    public float dancingDistance;
    /// <summary>
    /// Seconds between dances: canDance turns true after the timer counts down from this value.
    /// </summary>
    public float danceCooldownTime;

    protected Vector3 dancingTarget;

    private UnicornAnimList unicornAnimList;
    private bool isDancing;
    private bool canDance;
    private float danceTimer;
    private bool jumpToDance;
    /// <summary>
    /// Other eligible unicorns touching this one's trigger; a dance starts when it holds exactly
    /// three.
    /// </summary>
    private List<UnicornBehaviour> closeUnicorns;
    private Vector3 dancingStartPos;
    /// <summary>
    /// Set when the dance completes; while set, ExtraActionsUpdate calls PerformJump toward
    /// dancingStartPos.
    /// </summary>
    private bool jumpBack;

    public override void Awake()
    {
        this.canDance = false;
        // Starts at a quarter of the cooldown, so with a cooldown of 20 the first dance becomes
        // possible after about 5 seconds.
        this.danceTimer = this.danceCooldownTime/4;
        this.isDancing = false;
        base.Awake();
        this.closeUnicorns = new List<UnicornBehaviour>();
    }

    public override string ChooseSkin(bool second = false)
    {
        // Cached here because PlayAnimation reads this field; the cast fails if baseAnimList is
        // another list type.
        unicornAnimList = (UnicornAnimList)baseAnimList;
        return AnimalData.GetUnicornTypesToString((UnicornTypes)animalData.type, second);
    }

    public override Spine.TrackEntry PlayAnimation(Animations anim, bool loop = false, Direction dir = Direction.Neutral, bool sequence = false, bool isInToy = false)
    {
        float timeScale = 1f;
        SpineAni body = unicornAnimList.bodyIdles.RandomAnim();
        switch (anim)
        {
            case Animations.Idle:
                body = unicornAnimList.bodyIdles.RandomAnim(isInToy && loop);
                break;
            case Animations.IdleDirectional:
                body = unicornAnimList.bodyIdles.RandomAnim();
                break;
            case Animations.Walk:
                // Int Range excludes its upper bound, so rnd is a valid index 0..Count-1; index 2,
                // the third walk, plays at half speed, and every other animation at normal speed.
                var rnd = UnityEngine.Random.Range(0, unicornAnimList.bodyWalks.Count);
                body = unicornAnimList.bodyWalks.Anim(rnd);
                if (rnd == 2)
                {
                    timeScale = 0.5f;
                }
                break;
            case Animations.DirectionResponse:
                body = unicornAnimList.bodyIdles
                                      .Chain(unicornAnimList.bodyHeadNods)
                                      .Chain(unicornAnimList.bodyHeadShakes)
                                      .RandomAnim();
                break;
            case Animations.ComunicationEmotions:
                body = unicornAnimList.faceHappies
                                      .Chain(unicornAnimList.faceSads)
                                      .Chain(unicornAnimList.faceSurprises)
                                      .RandomAnim();
                break;
            case Animations.Neutral:
                body = unicornAnimList.faceEmpties.RandomAnim();
                break;
            case Animations.DirectionAnim:
                body = unicornAnimList.bodyHeadNods
                                      .Chain(unicornAnimList.bodyHeadShakes)
                                      .Chain(unicornAnimList.bodyIdles)
                                      .Chain(unicornAnimList.bodyFawns)
                                      .RandomAnim();
                break;
            case Animations.Talk:
                body = unicornAnimList.faceTalks.RandomAnim();
                break;
            case Animations.Lay:
                body = unicornAnimList.bodyLays.RandomAnim();
                break;
            case Animations.EyesClose:
                body = unicornAnimList.faceEyesCloses.RandomAnim();
                break;
            case Animations.InTheAir:
                body = unicornAnimList.bodyInTheAirs.RandomAnim();
                break;
            case Animations.ClickEmotions:
                body = unicornAnimList.faceHappies
                                     .Chain(unicornAnimList.faceSurprises)
                                     .RandomAnim();
                break;
            case Animations.Surprise:
                body = unicornAnimList.faceSurprises.RandomAnim();
                break;
            case Animations.TongueOut:
                body = unicornAnimList.faceTongueOuts.RandomAnim();
                break;
            case Animations.WalkDirectionalRandom:
                body = unicornAnimList.bodyWalks.RandomAnim();
                break;
            case Animations.Run:
                body = unicornAnimList.bodyRuns.RandomAnim();
                break;
            case Animations.TreadmillRun:
                body = unicornAnimList.bodyTreadmillRuns.RandomAnim();
                break;
            case Animations.TongueEyes:
                body = unicornAnimList.facePantings.RandomAnim();
                break;
            case Animations.Eat:
                body = unicornAnimList.bodyEats.RandomAnim();
                break;
            case Animations.CollisionEmotions:
                body = unicornAnimList.faceHappies
                                     .Chain(unicornAnimList.faceSurprises)
                                     .Chain(unicornAnimList.faceEyesCloses)
                                     .Chain(unicornAnimList.faceTongueOuts)
                                     .RandomAnim();
                break;
            case Animations.Pickup:
                body = unicornAnimList.bodyPickups.RandomAnim();
                break;
            case Animations.Dance:
                body = unicornAnimList.bodyDances.SpecificAnim(1);
                break;
            case Animations.Squat:
                body = unicornAnimList.bodySquats.RandomAnim();
                break;
            case Animations.WalkDizzyDirectional:
                body = unicornAnimList.bodyDizzies.RandomAnim();
                break;
        }
        // The time scale is applied whether the animation was queued or played at once; dir is
        // used only for immediate playback.
        Spine.TrackEntry playedAnim = sequence ? animController.AddToPlaySequence(body, loop) : animController.PlayAnimation(body, loop, dir);
        playedAnim.TimeScale = timeScale;
        return playedAnim;
    }

    public override void ForceInit()
    {
        animalData = new AnimalData(initAs, lifeType);
        // The id is read from saved data under the type name followed by "Number".
        animalData.id = CalneNor.SavedData.GetInt(((UnicornTypes)initAs).ToString() + "Number");
        Init(animalData);
    }

    public override void PlayEatingAnimations()
    {
        SoundController.instance.PlaySound(Sounds.AnimalChewing, 1, true, transform.position.x);
        // The eat entry is handed to animController.TrackEntry; eating refs sit on track 2 in
        // UnicornAnimList.
        animController.TrackEntry(PlayAnimation(Animations.Eat));
    }

    public override void PlayDraggingAnimations()
    {
        PlayAnimation(Animations.Pickup, true);
    }

    /// <summary>
    /// Sums this unicorn's position with the others and divides by 4, matching the one caller,
    /// where the list holds exactly three; x positions 0, 2, 4 and 6 give 3. Only x is kept: z is
    /// fixed at -3.86 and y comes from World.GetYFromZ for that z.
    /// </summary>
    private Vector3 GetAveragePosition(List<UnicornBehaviour> closeUnicorns)
    {
        Vector3 averagePosition = transform.position;
        foreach(UnicornBehaviour unicorn in closeUnicorns)
        {
            averagePosition += unicorn.gameObject.transform.position;
        }
        averagePosition /= 4;
        return new Vector3(averagePosition.x, World.GetYFromZ(-3.86f), -3.86f);
    }

    public override void ExtraActionsUpdate()
    {
        // While jumpToDance is set, PerformJump is called each update toward dancingTarget; its
        // callback clears the flag and enters Dancing.
        if(jumpToDance)
        {
            PerformJump(transform.position, dancingTarget, () => {
                jumpToDance = false;
                SetState(AnimalState.Dancing);
            });
        }

        // The jump-back callback ends the dance: it clears the flags, restarts the cooldown,
        // empties closeUnicorns and passes Walking and Waiting to SelectRandomState.
        if(jumpBack)
        {
            PerformJump(transform.position, dancingStartPos, () => {
                jumpBack = false;
                isDancing = false;
                canDance = false;
                danceTimer = danceCooldownTime;
                closeUnicorns = new List<UnicornBehaviour>();
                SelectRandomState(AnimalState.Walking, AnimalState.Waiting);
            });
        }

        // While canDance is false the timer counts down; once it drops below 0 the else branch
        // sets canDance and reloads the timer. That branch then runs every frame while canDance
        // stays true, holding the timer at danceCooldownTime until the jump back clears canDance.
        if(danceTimer >= 0 && !canDance)
        {
            danceTimer -= Time.deltaTime;
            canDance = false;
        }
        else
        {
            canDance = true;
            danceTimer = danceCooldownTime;
        }
    }

    /// <summary>
    /// Returns the slot for index 0–3 of the formation, offset from dancingCenter; any other index
    /// or formation returns the center. y offsets come from World.GetYFromZ of each z offset, and
    /// flip (±1) mirrors the z offsets of Diagonal and Arrow.
    /// </summary>
    private Vector3 DancingPosition(int index, Vector3 dancingCenter, DanceFormation formation, int flip)
    {
        switch(formation)
        {
            // Slots 0 and 2 are offset on z by -d and +d, slots 1 and 3 on x by -d and +d.
            case DanceFormation.Diamond:
                switch (index)
                {
                    case 0:
                        return dancingCenter + new Vector3(0, World.GetYFromZ(-dancingDistance), -dancingDistance);
                    case 1:
                        return dancingCenter + new Vector3(-dancingDistance, 0, 0);
                    case 2:
                        return dancingCenter + new Vector3(0, World.GetYFromZ(dancingDistance), dancingDistance);
                    case 3:
                        return dancingCenter + new Vector3(dancingDistance, 0, 0);
                }
                break;
            // Evenly spaced on x: with dancingDistance 2 the offsets are -3, -1, 1 and 3.
            case DanceFormation.Line:
                switch (index)
                {
                    case 0:
                        return dancingCenter + new Vector3(-1.5f * dancingDistance, 0, 0);
                    case 1:
                        return dancingCenter + new Vector3(-0.5f * dancingDistance, 0, 0);
                    case 2:
                        return dancingCenter + new Vector3(0.5f * dancingDistance, 0, 0);
                    case 3:
                        return dancingCenter + new Vector3(1.5f * dancingDistance, 0, 0);
                }
                break;
            // x and z offsets share the factors ±0.9375 and ±0.3125, so the four slots lie on one
            // slanted line whose slope sign is flip.
            case DanceFormation.Diagonal:
                switch (index)
                {
                    case 0:
                        return dancingCenter + new Vector3(-0.9375f * dancingDistance, World.GetYFromZ(- flip * 0.9375f * dancingDistance), - flip * 0.9375f * dancingDistance);
                    case 1:
                        return dancingCenter + new Vector3(-0.3125f * dancingDistance, World.GetYFromZ(- flip * 0.3125f * dancingDistance), - flip * 0.3125f * dancingDistance);
                    case 2:
                        return dancingCenter + new Vector3(0.3125f * dancingDistance, World.GetYFromZ(flip * 0.3125f * dancingDistance), flip * 0.3125f * dancingDistance);
                    case 3:
                        return dancingCenter + new Vector3(0.9375f * dancingDistance, World.GetYFromZ(flip * 0.9375f * dancingDistance), flip * 0.9375f * dancingDistance);
                }
                break;
            // The outer slots 0 and 3 are pushed along z by 0.9375 × flip × d; the inner two keep
            // a zero z offset.
            case DanceFormation.Arrow:
                switch (index)
                {
                    case 0:
                        return dancingCenter + new Vector3(-dancingDistance, World.GetYFromZ(flip * 0.9375f * dancingDistance), flip * 0.9375f * dancingDistance);
                    case 1:
                        return dancingCenter + new Vector3(-0.5f * dancingDistance, 0, 0);
                    case 2:
                        return dancingCenter + new Vector3(0.5f * dancingDistance, 0, 0);
                    case 3:
                        return dancingCenter + new Vector3(dancingDistance, World.GetYFromZ(flip * 0.9375f * dancingDistance), flip * 0.9375f * dancingDistance);
                }
                break;
        }
        return dancingCenter;
    }

    public override void DancingStateStart()
    {
        // Guards against starting twice; the flag stays set until the jump-back callback clears
        // it.
        if(isDancing)
        {
            return;
        }
        isDancing = true;
        // A kinematic rigidbody keeps physics from moving the unicorn during the dance.
        rb.isKinematic = true;

        // A neutral face plays first, then the dance facing left is handed to TrackEntry so
        // DancingStateUpdate can watch for completion.
        PlayAnimation(Animations.Neutral, false, Direction.Neutral);
        animController.TrackEntry(PlayAnimation(Animations.Dance, false, Direction.Left));
    }

    public override void DancingStateUpdate()
    {
        // Once the tracked entry completes, the movement track is reset, tracking is cleared and
        // the unicorn switches to Jumping with jumpBack set, which ExtraActionsUpdate acts on.
        if (animController.trackableEntry != null && animController.trackableEntry.IsComplete)
        {
            animController.ResetTrack(baseAnimList.TrackMovement);
            animController.trackableEntry = null;
            jumpBack = true;
            SetState(AnimalState.Jumping);
        }
    }

    public override void OnTriggerStay(Collider other)
    {
        base.OnTriggerStay(other);

        // Only an idle unicorn can start a group: not dancing, off cooldown, not setting up a
        // jump, and Walking or Waiting.
        if(isDancing || !canDance || jumpSetup || !IsCorrectState(this))
        {
            return;
        }

        if(other.CompareTag(gameObject.tag))
        {
            // Any object with the same tag is expected to carry a UnicornBehaviour; the other must
            // also be grounded.
            UnicornBehaviour otherUnicorn = other.GetComponent<UnicornBehaviour>();
            if(!otherUnicorn.isDancing && otherUnicorn.canDance && !otherUnicorn.jumpSetup && otherUnicorn.isGrounded && IsCorrectState(otherUnicorn))
            {
                // Contains keeps each partner in the list once, since OnTriggerStay fires
                // repeatedly.
                if (!closeUnicorns.Contains(otherUnicorn))
                {
                    closeUnicorns.Add(otherUnicorn);
                }

                // Exactly three partners give four dancers, which is what DancingPosition's four
                // slots and GetAveragePosition's divisor expect.
                if(closeUnicorns.Count == 3)
                {
                    int unicornIndex = 0;
                    Vector3 dancingCenter = GetAveragePosition(closeUnicorns);
                    // The formation is drawn over all DanceFormation names, so the later cast
                    // relies on the enum values running 0..n-1.
                    int randomFormation = UnityEngine.Random.Range(0, Enum.GetNames(typeof(DanceFormation)).Length);
                    // Range(0, 2) yields 0 or 1, mapped below to -1 or +1.
                    int flip = UnityEngine.Random.Range(0, 2);
                    if(flip == 1)
                    {
                        flip = 1;
                    }
                    else
                    {
                        flip = -1;
                    }

                    // This unicorn takes slot 0 and the partners 1–3 in list order; each
                    // SetupDance call returns the next index.
                    unicornIndex = SetupDance(unicornIndex, dancingCenter, randomFormation, flip, this);

                    foreach (UnicornBehaviour unicorn in closeUnicorns)
                    {
                        unicornIndex = SetupDance(unicornIndex, dancingCenter, randomFormation, flip, unicorn);
                    }
                }
            }
            else if (closeUnicorns.Contains(otherUnicorn))
            {
                // A partner that stops being eligible is dropped, so a stale entry cannot count
                // toward the three.
                closeUnicorns.Remove(otherUnicorn);
            }
        }
    }

    /// <summary>
    /// Records the unicorn's position for the jump back, assigns the slot at index and requests
    /// Jumping; returns index + 1, so 0 in gives 1 out.
    /// </summary>
    private int SetupDance(int index, Vector3 center, int formationIndex, int flip, UnicornBehaviour unicorn)
    {
        unicorn.dancingStartPos = unicorn.transform.position;
        unicorn.dancingTarget = DancingPosition(index++, center, (DanceFormation)formationIndex, flip);
        unicorn.jumpToDance = true;
        unicorn.SetState(AnimalState.Jumping);
        return index;
    }

    private bool IsCorrectState(UnicornBehaviour unicorn)
    {
        // Only Walking and Waiting count, so a unicorn already Jumping or Dancing is not grouped.
        return unicorn.State == AnimalState.Walking || unicorn.State == AnimalState.Waiting;
    }

    public override void OnTriggerExit(Collider other)
    {
        base.OnTriggerExit(other);
        if (other.CompareTag(gameObject.tag) && closeUnicorns.Contains(other.GetComponent<UnicornBehaviour>()))
        {
            closeUnicorns.Remove(other.GetComponent<UnicornBehaviour>());
        }
    }
}
