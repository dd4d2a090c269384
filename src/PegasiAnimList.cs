/*
 * Builds an adult animal's animation controller from the SkeletonAnimation of the
 * BaseAnimalBehaviour on this object, without initializing it first. It then fills weighted clip
 * lists for the body, face, eating and wings. Each group goes to its own Spine track, and Init
 * names those tracks so callers can play a face, eat or wing clip without replacing the body clip.
 */
using Spine;
using Spine.Unity;
using static World;
using UnityEngine;

public class PegasiAnimList : AnimationListBase
{
    public WeightedAsset[] BodyWalkRefs;
    public WeightedAsset[] BodySquatRefs;
    public WeightedAsset[] BodyPickupRefs;
    public WeightedAsset[] BodyInTheAirRefs;
    public WeightedAsset[] BodyEatRefs;
    public WeightedAsset[] BodyFawnRefs;
    public WeightedAsset[] BodyLayRefs;
    public WeightedAsset[] BodyIdleRefs;
    public WeightedAsset[] BodyDanceRefs;
    public WeightedAsset[] BodyDizzyRefs;
    public WeightedAsset[] FaceTalkRefs;
    public WeightedAsset[] FaceHappyRefs;
    public WeightedAsset[] BodyHeadShakeRefs;
    public WeightedAsset[] BodyHeadNodRefs;
    public WeightedAsset[] BodyLookAroundRefs;
    public WeightedAsset[] BodyRunRefs;
    public WeightedAsset[] BodyTreadmillRunRefs;
    public WeightedAsset[] FaceSurpriseRefs;
    public WeightedAsset[] FaceSadRefs;
    public WeightedAsset[] FaceEyesCloseRefs;
    public WeightedAsset[] FaceTongueOutRefs;
    public WeightedAsset[] FacePantingRefs;
    public WeightedAsset[] FaceEmptyRefs;
    public WeightedAsset[] WingDownRefs;
    public WeightedAsset[] WingIdleRefs;
    public WeightedAsset[] WingIdleRunRefs;
    public WeightedAsset[] WingUpRefs;


    [HideInInspector] public WeightedAnimList bodyWalks;
    [HideInInspector] public WeightedAnimList bodySquats;
    [HideInInspector] public WeightedAnimList bodyPickups;
    [HideInInspector] public WeightedAnimList bodyInTheAirs;
    [HideInInspector] public WeightedAnimList bodyEats;
    [HideInInspector] public WeightedAnimList bodyFawns;
    [HideInInspector] public WeightedAnimList bodyLays;
    [HideInInspector] public WeightedAnimList bodyIdles;
    [HideInInspector] public WeightedAnimList bodyDances;
    [HideInInspector] public WeightedAnimList bodyDizzies;
    [HideInInspector] public WeightedAnimList faceTalks;
    [HideInInspector] public WeightedAnimList faceHappies;
    [HideInInspector] public WeightedAnimList bodyHeadShakes;
    [HideInInspector] public WeightedAnimList bodyHeadNods;
    [HideInInspector] public WeightedAnimList bodyLookArounds;
    [HideInInspector] public WeightedAnimList bodyRuns;
    [HideInInspector] public WeightedAnimList bodyTreadmillRuns;
    [HideInInspector] public WeightedAnimList faceSurprises;
    [HideInInspector] public WeightedAnimList faceSads;
    [HideInInspector] public WeightedAnimList faceEyesCloses;
    [HideInInspector] public WeightedAnimList faceTongueOuts;
    [HideInInspector] public WeightedAnimList facePantings;
    [HideInInspector] public WeightedAnimList faceEmpties;
    [HideInInspector] public WeightedAnimList wingDowns;
    [HideInInspector] public WeightedAnimList wingIdles;
    [HideInInspector] public WeightedAnimList wingIdleRuns;
    [HideInInspector] public WeightedAnimList wingUps;

    /// <summary>
    /// Wing track handle, set in Init to track 3.
    /// </summary>
    [HideInInspector] public SpineTrack WingTrack;

    public override SpineAnimationsController Init()
    {
        // Unlike the baby lists, this does not call Initialize on the skeleton before wrapping it.
        actions = new SpineAnimationsController(GetComponent<BaseAnimalBehaviour>().skeletonAnimation);

        // Body lists pass no track argument; eating uses track 2, face clips track 1 and wing
        // clips track 3.
        AddRefs(ref bodyWalks, BodyWalkRefs);
        AddRefs(ref bodySquats, BodySquatRefs);
        AddRefs(ref bodyPickups, BodyPickupRefs);
        AddRefs(ref bodyInTheAirs, BodyInTheAirRefs);
        AddRefs(ref bodyEats, BodyEatRefs, 2);
        AddRefs(ref bodyFawns, BodyFawnRefs);
        AddRefs(ref bodyLays, BodyLayRefs);
        AddRefs(ref bodyIdles, BodyIdleRefs);
        AddRefs(ref bodyDances, BodyDanceRefs);
        AddRefs(ref bodyHeadShakes, BodyHeadShakeRefs);
        AddRefs(ref bodyHeadNods, BodyHeadNodRefs);
        AddRefs(ref bodyLookArounds, BodyLookAroundRefs);
        AddRefs(ref bodyRuns, BodyRunRefs);
        AddRefs(ref bodyTreadmillRuns, BodyTreadmillRunRefs);
        AddRefs(ref bodyDizzies, BodyDizzyRefs);
        // Spine applies higher-numbered tracks over lower ones, so face clips on track 1 override
        // the body clip only on the bones they key.
        AddRefs(ref faceTalks, FaceTalkRefs, 1);
        AddRefs(ref faceHappies, FaceHappyRefs, 1);
        AddRefs(ref faceSurprises, FaceSurpriseRefs, 1);
        AddRefs(ref faceSads, FaceSadRefs, 1);
        AddRefs(ref faceEyesCloses, FaceEyesCloseRefs, 1);
        AddRefs(ref faceTongueOuts, FaceTongueOutRefs, 1);
        AddRefs(ref facePantings, FacePantingRefs, 1);
        AddRefs(ref faceEmpties, FaceEmptyRefs, 1);
        // Wing clips sit on the highest track used here, so they apply over body, face and eat
        // clips.
        AddRefs(ref wingDowns, WingDownRefs, 3);
        AddRefs(ref wingIdles, WingIdleRefs, 3);
        AddRefs(ref wingIdleRuns, WingIdleRunRefs, 3);
        AddRefs(ref wingUps, WingUpRefs, 3);


        // The named track handles match the indices passed to AddRefs above: 0 movement, 1
        // emotion, 2 eat and 3 wings.
        TrackMovement = actions.GetTrackByIndex(0);
        TrackEmotion = actions.GetTrackByIndex(1);
        TrackEat = actions.GetTrackByIndex(2);
        WingTrack = actions.GetTrackByIndex(3);

        return actions;
    }
}
