/*
 * Builds the treadmill's animation controller by converting the idle and run WeightedAsset arrays
 * into the hidden idles and runs lists through AddRefs, which are filled only by Init.
 */
using UnityEngine;
using Spine.Unity;




public class AnimationListTreadmill : AnimationListBase
{
    public Spine.Unity.SkeletonAnimation skeleton;
    public WeightedAsset[]      idleRefs;
    public WeightedAsset[]      runRefs;


    [HideInInspector]
    public WeightedAnimList     idles;
    [HideInInspector]
    public WeightedAnimList     runs;



    public override SpineAnimationsController Init()
    {
        actions             = new SpineAnimationsController(skeleton);
        // AddRefs takes the list by ref, so it can assign the field itself; both lists use index
        // 0, the index TrackMovement is bound to below.
        AddRefs(ref idles, idleRefs, 0);
        AddRefs(ref runs, runRefs, 0);
        


        TrackMovement       = actions.GetTrackByIndex(0);



        return actions;
    }
}
