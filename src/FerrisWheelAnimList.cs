/*
 * Builds the Ferris wheel's animation controller: IdleRefs and spinRefs become the idles and spins
 * weighted lists, all added with index 0, which Init also resolves into TrackMovement.
 */
using UnityEngine;
using Spine.Unity;

public class FerrisWheelAnimList : AnimationListBase
{

    [SerializeField]
    public Spine.Unity.SkeletonAnimation skeleton;
    public WeightedAsset[] IdleRefs;
    public WeightedAsset[] spinRefs;


    [HideInInspector]
    public WeightedAnimList idles;
    [HideInInspector]
    public WeightedAnimList spins;


    public override SpineAnimationsController Init()
    {
        actions             = new SpineAnimationsController(skeleton);
        AddRefs(ref idles, IdleRefs, 0);
        AddRefs(ref spins, spinRefs, 0);

        TrackMovement       = actions.GetTrackByIndex(0);

        return actions;
    }
}
