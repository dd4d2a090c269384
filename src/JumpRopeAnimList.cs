/*
 * Builds the jump rope's animation controller from four weighted-asset arrays: idle, active, and
 * an end variant of each. Init converts each array into its hidden WeightedAnimList with AddRefs,
 * all with index 0, and binds TrackMovement to that index.
 */
using UnityEngine;
using Spine.Unity;

public class JumpRopeAnimList : AnimationListBase
{
    public Spine.Unity.SkeletonAnimation skeleton;
    public WeightedAsset[]      idleRefs;
    public WeightedAsset[]      activeRefs;
    public WeightedAsset[]      idleEndRefs;
    public WeightedAsset[]      activeEndRefs;
    [HideInInspector]
    public WeightedAnimList     idles;
    [HideInInspector]
    public WeightedAnimList     actives;
    [HideInInspector]
    public WeightedAnimList     idleEnds;
    [HideInInspector]
    public WeightedAnimList     activeEnds;


    public override SpineAnimationsController Init()
    {
        actions             = new SpineAnimationsController(skeleton);
        AddRefs(ref idles, idleRefs, 0);
        AddRefs(ref actives, activeRefs, 0);
        AddRefs(ref idleEnds, idleEndRefs, 0);
        AddRefs(ref activeEnds, activeEndRefs, 0);
        
        
        TrackMovement       = actions.GetTrackByIndex(0);



        return actions;
    }
}
