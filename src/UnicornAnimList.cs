/*
 * Turns inspector-assigned weighted Spine assets into the runtime animation lists the unicorn
 * behaviours pick from. Init creates a SpineAnimationsController for the sibling
 * BaseAnimalBehaviour's skeleton, registers every Refs array on it as a WeightedAnimList, and
 * caches three tracks: body lists use track 0, face lists track 1 and eating track 2. Init must
 * run before any list field is read, since the lists are only built there.
 */
using UnityEngine;
using Spine.Unity;

public class UnicornAnimList : AnimationListBase
{
    /// <summary>
    /// Editor-facing source data: each entry carries an asset, a weight and an in-toy flag, read by
    /// Init.
    /// </summary>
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
    public WeightedAsset[] BodyTreadMillrunRefs;
    public WeightedAsset[] FaceSurpriseRefs;
    public WeightedAsset[] FaceSadRefs;
    public WeightedAsset[] FaceEyesCloseRefs;
    public WeightedAsset[] FaceTongueOutRefs;
    public WeightedAsset[] FacePantingRefs;
    public WeightedAsset[] FaceEmptyRefs;

    /// <summary>
    /// Built by Init from the matching Refs arrays; each call to Init replaces them.
    /// </summary>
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

    public override SpineAnimationsController Init()
    {
        // The controller must exist before any AddRefs call, because each asset is registered
        // through it. Needs a BaseAnimalBehaviour on the same GameObject; without one GetComponent
        // returns null and reading skeletonAnimation throws.
        this.actions = new SpineAnimationsController(base.GetComponent<BaseAnimalBehaviour>().skeletonAnimation);

        // Body movement lists share track 0, apart from the face track, so a body and a face
        // animation can play together.
        this.AddRefs(ref this.bodyWalks, this.BodyWalkRefs, 0);
        this.AddRefs(ref this.bodySquats, this.BodySquatRefs, 0);
        this.AddRefs(ref this.bodyPickups, this.BodyPickupRefs, 0);
        this.AddRefs(ref this.bodyInTheAirs, this.BodyInTheAirRefs, 0);
        // Eating goes on track 2, the one cached below as TrackEat, so it layers apart from
        // movement.
        this.AddRefs(ref this.bodyEats, this.BodyEatRefs, 2);
        this.AddRefs(ref this.bodyFawns, this.BodyFawnRefs, 0);
        this.AddRefs(ref this.bodyLays, this.BodyLayRefs, 0);
        this.AddRefs(ref this.bodyIdles, this.BodyIdleRefs, 0);
        this.AddRefs(ref this.bodyDances, this.BodyDanceRefs, 0);
        this.AddRefs(ref this.bodyHeadShakes, this.BodyHeadShakeRefs, 0);
        this.AddRefs(ref this.bodyHeadNods, this.BodyHeadNodRefs, 0);
        this.AddRefs(ref this.bodyLookArounds, this.BodyLookAroundRefs, 0);
        this.AddRefs(ref this.bodyRuns, this.BodyRunRefs, 0);
        this.AddRefs(ref this.bodyTreadmillRuns, this.BodyTreadMillrunRefs, 0);
        this.AddRefs(ref this.bodyDizzies, this.BodyDizzyRefs, 0);

        // Every face list uses track 1, cached below as TrackEmotion.
        this.AddRefs(ref this.faceTalks, this.FaceTalkRefs, 1);
        this.AddRefs(ref this.faceHappies, this.FaceHappyRefs, 1);
        this.AddRefs(ref this.faceSurprises, this.FaceSurpriseRefs, 1);
        this.AddRefs(ref this.faceSads, this.FaceSadRefs, 1);
        this.AddRefs(ref this.faceEyesCloses, this.FaceEyesCloseRefs, 1);
        this.AddRefs(ref this.faceTongueOuts, this.FaceTongueOutRefs, 1);
        this.AddRefs(ref this.facePantings, this.FacePantingRefs, 1);
        this.AddRefs(ref this.faceEmpties, this.FaceEmptyRefs, 1);

        // Tracks are looked up after all refs are registered; UnicornBehaviour resets
        // TrackMovement when a dance ends.
        this.TrackMovement = this.actions.GetTrackByIndex(0);
        this.TrackEmotion = this.actions.GetTrackByIndex(1);
        this.TrackEat = this.actions.GetTrackByIndex(2);
        return this.actions;
    }
}
