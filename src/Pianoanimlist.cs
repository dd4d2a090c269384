/*
 * Builds the piano's Spine animation controller. It wraps the skeleton, fills the weighted idle
 * and active lists from inspector assets, and takes track 0 as the movement track.
 */
using Spine.Unity;
using UnityEngine;

public class PianoAnimList : AnimationListBase
{
    public SkeletonAnimation skeleton;
    public WeightedAsset[] idleRefs;
    public WeightedAsset[] activeRefs;

    [HideInInspector] public WeightedAnimList idles;
    [HideInInspector] public WeightedAnimList actives;

    public override SpineAnimationsController Init()
    {
        actions = new SpineAnimationsController(skeleton);

        AddRefs(ref idles, idleRefs);
        AddRefs(ref actives, activeRefs);

        TrackMovement = actions.GetTrackByIndex(0);

        return actions;
    }
}
