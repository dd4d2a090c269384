/*
 * Turns Spine animation reference assets set in the Inspector into SpineAni handles on a
 * SpineAnimationsController, then groups some handles into pools for random choice. Init must run
 * before any handle, pool or track field is read, since all of them stay unset until then. It
 * builds the controller from the skeleton of the BaseAnimalBehaviour on the same GameObject,
 * registers each reference, fills the pools and stores three tracks. Callers then pick one entry
 * from a pool with GetRandom.
 */
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;


public class AnimalAnimationsList : AnimationListBase
{

    /// <summary>
    /// Assigned in the Inspector. Init passes each one to AddRef once, and the pairing with handle
    /// fields is written by hand there, so ToungeOutRef feeds TongueOut and WalkDirectionalRef
    /// feeds walkDirectional.
    /// </summary>
    public AnimationReferenceAsset IdleRef;
    public AnimationReferenceAsset LayRef;
    public AnimationReferenceAsset ChewRef;
    public AnimationReferenceAsset EatRef;
    public AnimationReferenceAsset EatEndRef;
    public AnimationReferenceAsset EatStartRef;
    public AnimationReferenceAsset EyesCloseRef;
    public AnimationReferenceAsset FawnDirectionalRef;
    public AnimationReferenceAsset HappyRef;
    public AnimationReferenceAsset HeadShakeRef;
    public AnimationReferenceAsset HeadShakeDirectionalRef;
    public AnimationReferenceAsset IdleDirectionalRef;
    public AnimationReferenceAsset InLoveRef;
    public AnimationReferenceAsset InTheAirRef;
    public AnimationReferenceAsset LookAroundRef;
    public AnimationReferenceAsset NeutralRef;
    public AnimationReferenceAsset NodRef;
    public AnimationReferenceAsset NodDirectionalRef;
    public AnimationReferenceAsset SadRef;
    public AnimationReferenceAsset SquatRef;
    public AnimationReferenceAsset SurpriseRef;
    public AnimationReferenceAsset TalkRef;
    public AnimationReferenceAsset ToungeOutRef;
    public AnimationReferenceAsset WalkRef;
    public AnimationReferenceAsset WalkDirectionalRef;
    public AnimationReferenceAsset WaveRef;
    public AnimationReferenceAsset WaveDirectionalRef;
    public AnimationReferenceAsset GalopRunRef;
    public AnimationReferenceAsset TongueEyesRef;
    public AnimationReferenceAsset AirplaneRef;
    public AnimationReferenceAsset SlideRef;
    public AnimationReferenceAsset SwingDirectionalRef;
    public AnimationReferenceAsset TunnelWalkRef;
    public AnimationReferenceAsset TunnelJumpRef;
    public AnimationReferenceAsset WalkDizzyDirectionalRef;
    public AnimationReferenceAsset SingRef;
    public AnimationReferenceAsset EatStartSideRef;

    /// <summary>
    /// Filled by Init and null until it runs. HideInInspector keeps these runtime handles out of
    /// the Inspector next to the authored Ref fields.
    /// </summary>
    [HideInInspector]
    public SpineAni Chew;
    [HideInInspector]
    public SpineAni Eat;
    [HideInInspector]
    public SpineAni EatEnd;
    [HideInInspector]
    public SpineAni EatStart;
    [HideInInspector]
    public SpineAni EyesClose;
    [HideInInspector]
    public SpineAni FawnDirectional;
    [HideInInspector]
    public SpineAni Happy;
    [HideInInspector]
    public SpineAni HeadShake;
    [HideInInspector]
    public SpineAni HeadShakeDirectional;
    [HideInInspector]
    public SpineAni Idle;
    [HideInInspector]
    public SpineAni IdleDirectional;
    [HideInInspector]
    public SpineAni InLove;
    [HideInInspector]
    public SpineAni InTheAir;
    [HideInInspector]
    public SpineAni Lay;
    [HideInInspector]
    public SpineAni LookAround;
    [HideInInspector]
    public SpineAni Neutral;
    [HideInInspector]
    public SpineAni Nod;
    [HideInInspector]
    public SpineAni NodDirectional;
    [HideInInspector]
    public SpineAni Sad;
    [HideInInspector]
    public SpineAni Squat;
    [HideInInspector]
    public SpineAni Surprise;
    [HideInInspector]
    public SpineAni Talk;
    [HideInInspector]
    public SpineAni TongueOut;
    [HideInInspector]
    public SpineAni Walk;
    [HideInInspector]
    public SpineAni walkDirectional;
    [HideInInspector]
    public SpineAni Wave;
    [HideInInspector]
    public SpineAni WaveDirectional;
    [HideInInspector]
    public SpineAni GalopRun;
    [HideInInspector]
    public SpineAni TongueEyes;
    [HideInInspector]
    public SpineAni Airplane;
    [HideInInspector]
    public SpineAni Slide;
    [HideInInspector]
    public SpineAni SwingDirectional;
    [HideInInspector]
    public SpineAni TunnelWalk;
    [HideInInspector]
    public SpineAni TunnelJump;
    [HideInInspector]
    public SpineAni WalkDizzyDirectional;
    [HideInInspector]
    public SpineAni Sing;
    [HideInInspector]
    public SpineAni EatStartSide;

    /// <summary>
    /// Pools for GetRandom, rebuilt as new lists on each Init call. One animation can sit in
    /// several pools: Happy and Surprise are in the click, collision and communication pools.
    /// Within a pool each entry has the same chance of being picked.
    /// </summary>
    [HideInInspector]
    public List<SpineAni> actionClickEmotions;
    [HideInInspector]
    public List<SpineAni> actionOnCollisionEmotions;
    [HideInInspector]
    public List<SpineAni> actionCommunicationEmotions;
    [HideInInspector]
    public List<SpineAni> directionAnim;
    [HideInInspector]
    public List<SpineAni> directionResponse;
    [HideInInspector]
    public List<SpineAni> walkDirectionalRandom;

    /// <summary>
    /// Builds the controller, stores it in the base class field actions and returns it.
    /// GetComponent must find a BaseAnimalBehaviour on this GameObject, otherwise reading
    /// skeletonAnimation throws. Calling Init again replaces the controller and every handle and
    /// pool.
    /// </summary>
    public override SpineAnimationsController Init()
    {
        actions = new SpineAnimationsController(GetComponent<BaseAnimalBehaviour>().skeletonAnimation);

        // Some references pass 1 and the eating ones pass 2. These numbers match the indices later
        // read into TrackEmotion (1) and TrackEat (2). The other references call AddRef without a
        // second argument.
        Chew = actions.AddRef(ChewRef, 1);
        Eat = actions.AddRef(EatRef, 2);
        EatEnd = actions.AddRef(EatEndRef, 2);
        EatStart = actions.AddRef(EatStartRef, 2);
        EatStartSide = actions.AddRef(EatStartSideRef, 2);
        EyesClose = actions.AddRef(EyesCloseRef, 1);
        FawnDirectional = actions.AddRef(FawnDirectionalRef);
        Happy = actions.AddRef(HappyRef, 1);
        HeadShake = actions.AddRef(HeadShakeRef);
        HeadShakeDirectional = actions.AddRef(HeadShakeDirectionalRef);
        Idle = actions.AddRef(IdleRef);
        IdleDirectional = actions.AddRef(IdleDirectionalRef);
        InLove = actions.AddRef(InLoveRef, 1);
        InTheAir = actions.AddRef(InTheAirRef);
        Lay = actions.AddRef(LayRef);
        LookAround = actions.AddRef(LookAroundRef);
        Neutral = actions.AddRef(NeutralRef, 1);
        Nod = actions.AddRef(NodRef);
        NodDirectional = actions.AddRef(NodDirectionalRef);
        Sad = actions.AddRef(SadRef, 1);
        Squat = actions.AddRef(SquatRef);
        Surprise = actions.AddRef(SurpriseRef, 1);
        Talk = actions.AddRef(TalkRef, 1);
        TongueOut = actions.AddRef(ToungeOutRef, 1);
        Walk = actions.AddRef(WalkRef);
        walkDirectional = actions.AddRef(WalkDirectionalRef);
        Wave = actions.AddRef(WaveRef);
        WaveDirectional = actions.AddRef(WaveDirectionalRef);
        GalopRun = actions.AddRef(GalopRunRef);
        TongueEyes = actions.AddRef(TongueEyesRef, 1);
        Airplane = actions.AddRef(AirplaneRef);
        Slide = actions.AddRef(SlideRef);
        SwingDirectional = actions.AddRef(SwingDirectionalRef);
        TunnelWalk = actions.AddRef(TunnelWalkRef);
        TunnelJump = actions.AddRef(TunnelJumpRef);
        WalkDizzyDirectional = actions.AddRef(WalkDizzyDirectionalRef);
        Sing = actions.AddRef(SingRef);

        actionClickEmotions = new List<SpineAni>();
        actionClickEmotions.Add(InLove);
        actionClickEmotions.Add(Happy);
        actionClickEmotions.Add(Surprise);

        actionOnCollisionEmotions = new List<SpineAni>();
        actionOnCollisionEmotions.Add(Happy);
        actionOnCollisionEmotions.Add(Surprise);
        actionOnCollisionEmotions.Add(EyesClose);
        actionOnCollisionEmotions.Add(TongueEyes);

        // Holds only walkDirectional, so GetRandom on this pool always returns that handle.
        walkDirectionalRandom = new List<SpineAni>();
        walkDirectionalRandom.Add(walkDirectional);

        actionCommunicationEmotions = new List<SpineAni>();
        actionCommunicationEmotions.Add(InLove);
        actionCommunicationEmotions.Add(Talk);
        actionCommunicationEmotions.Add(Surprise);
        actionCommunicationEmotions.Add(Neutral);
        actionCommunicationEmotions.Add(Happy);
        actionCommunicationEmotions.Add(Sad);
        actionCommunicationEmotions.Add(TongueOut);
        actionCommunicationEmotions.Add(TongueEyes);

        // directionResponse below is a subset of this pool, without FawnDirectional and
        // WaveDirectional.
        directionAnim = new List<SpineAni>();
        directionAnim.Add(NodDirectional);
        directionAnim.Add(FawnDirectional);
        directionAnim.Add(IdleDirectional);
        directionAnim.Add(WaveDirectional);
        directionAnim.Add(HeadShakeDirectional);

        directionResponse = new List<SpineAni>();
        directionResponse.Add(NodDirectional);
        directionResponse.Add(IdleDirectional);
        directionResponse.Add(HeadShakeDirectional);

        // These assign base class fields that callers use to address one track, as AnimalDialog
        // does with ResetTrack on TrackMovement.
        TrackMovement = actions.GetTrackByIndex(0); 
        TrackEmotion = actions.GetTrackByIndex(1);
        TrackEat = actions.GetTrackByIndex(2);

        return actions;
    }

    /// <summary>
    /// The int overload of Random.Range excludes its upper bound, so every index is valid. With a
    /// count of 3, the index is 0, 1 or 2. An empty list throws. Any of the lists can be passed in.
    /// </summary>
    internal SpineAni GetRandom(List<SpineAni> pool)
    {
        return pool[UnityEngine.Random.Range(0, pool.Count)];
    }
}
