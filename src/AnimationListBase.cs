/*
 * Base for Spine animation lists: a subclass's Init creates the controller, then AddRefs builds
 * weighted lists from asset arrays.
 */
using UnityEngine;
using Spine.Unity;

public class AnimationListBase : MonoBehaviour
{
    [HideInInspector] public SpineTrack TrackMovement;
    [HideInInspector] public SpineTrack TrackEmotion;
    [HideInInspector] public SpineTrack TrackEat;
    [HideInInspector] public SpineAnimationsController actions;
    public virtual SpineAnimationsController Init() { return null; }
    protected void AddRefs(ref WeightedAnimList anims, WeightedAsset[] refs, int track = 0)
    {
        // Replaces anims with a fresh list, dropping earlier entries; actions must already be set.
        anims = new WeightedAnimList();
        for(int i = 0; i < refs.Length; i++)
        {
            anims.Add(actions.AddRef(refs[i].asset, track), refs[i].weight, refs[i].playInToy);
        }
    }

}
