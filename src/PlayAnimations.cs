/*
 * Plays a fixed set of Spine animations on a UI skeleton when it starts. Init wraps the skeleton
 * in a controller, binds each inspector entry to its track as a SpineAni, and caches the four
 * named tracks. PlayAllAnims then starts every entry with its own loop flag and facing.
 */
using Spine.Unity;
using UnityEngine;

[System.Serializable]
public class PlayableAnimation
{
    public AnimationReferenceAsset asset;
    public AnimationTrack track;
    public bool loop;
    public Direction dir;

    /// <summary>
    /// Filled by Init and null until then, so PlayAllAnims must run after Init.
    /// </summary>
    [HideInInspector] public SpineAni anim;
}

public class PlayAnimations : MonoBehaviour
{
    public SkeletonGraphic skeleton;
    public PlayableAnimation[] playableAnims;

    [HideInInspector] public SpineGraphicAnimationsController actions;

    [HideInInspector] public SpineTrack TrackMovement;
    [HideInInspector] public SpineTrack TrackEmotion;
    [HideInInspector] public SpineTrack TrackEat;
    [HideInInspector] public SpineTrack TrackWings;

    private void Start()
    {
        Init();
        PlayAllAnims();

    }

    void PlayAllAnims()
    {
        foreach (var playable in playableAnims)
        {
            actions.PlayAnimation(playable.anim, playable.loop, playable.dir);
        }
    }

    public void Init()
    {
        actions = new SpineGraphicAnimationsController(skeleton);

        foreach (var playable in playableAnims)
        {
            // The track enum value, cast to int, becomes the Spine track index.
            playable.anim = actions.AddRef(playable.asset, (int)playable.track);

        }

        // Fetching a track creates it, with an empty animation queued, if it does not exist yet.
        TrackMovement = actions.GetTrackByIndex((int)AnimationTrack.movement);
        TrackEmotion = actions.GetTrackByIndex((int)AnimationTrack.emotion);
        TrackEat = actions.GetTrackByIndex((int)AnimationTrack.eat);
        TrackWings = actions.GetTrackByIndex((int)AnimationTrack.wings);


    }

}
