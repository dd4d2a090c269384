/*
 * Builds the bathtub's animation controller, turning the idle and active weighted-asset arrays
 * into the idles and actives lists through AddRefs, all with index 0, and binding TrackMovement to
 * that index.
 */
using UnityEngine;
using Spine.Unity;

public class BathtubAnimList : AnimationListBase
{
    public Spine.Unity.SkeletonAnimation skeleton;
    public WeightedAsset[]      idleRefs;
    public WeightedAsset[]      activeRefs;


    [HideInInspector]
    public WeightedAnimList     idles;
    [HideInInspector]
    public WeightedAnimList     actives;



    public override SpineAnimationsController Init()
    {
        actions             = new SpineAnimationsController(skeleton);
        AddRefs(ref idles, idleRefs, 0);
        AddRefs(ref actives, activeRefs, 0);
        


        TrackMovement       = actions.GetTrackByIndex(0);



        return actions;
    }
}
