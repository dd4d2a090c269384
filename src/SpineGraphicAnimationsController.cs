/*
 * Drives a SkeletonGraphic's Spine AnimationState by track index. AddRef binds an asset to a
 * track. PlayAnimation faces the skeleton and sets the animation on that track. GetTrackByIndex
 * creates and caches one SpineTrack per index on first use, so later calls share the same wrapper.
 */
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpineGraphicAnimationsController
{
    private Dictionary<int, SpineTrack> tracks = new Dictionary<int, SpineTrack>();

    public SkeletonGraphic skeletonGraphic;

    private int animationIndex;

    public TrackEntry trackableEntry;

    public SpineGraphicAnimationsController(SkeletonGraphic skeleton)
    {
        skeletonGraphic = skeleton;
        animationIndex = 0;
    }

    public SpineAni AddRef(AnimationReferenceAsset refAni, int _trackInd)
    {
        animationIndex = _trackInd + 1;
        return new SpineAni(refAni, _trackInd);
    }

    public TrackEntry PlayAnimation(SpineAni animation, bool loop = false, Direction dir = Direction.Neutral)
    {
        Turn(dir);

        SpineTrack track = GetTrackByIndex(animation.index);

        // SetAnimation replaces whatever is playing or queued on that track.
        TrackEntry newAnimation = skeletonGraphic.AnimationState.SetAnimation(animation.index, animation.referenceAnimation, loop);

        track.setAnimation(newAnimation);

        return newAnimation;
    }

    public SpineTrack GetTrackByIndex(int ind)
    {
        // A cached wrapper is returned as is, so each index maps to a single SpineTrack.
        if (tracks.TryGetValue(ind, out SpineTrack track))
        {
            return track;
        }
        else
        {
            track = new SpineTrack(ind);
            // A new wrapper starts out holding an empty animation queued on its own track.
            track.setAnimation(skeletonGraphic.AnimationState.AddEmptyAnimation(ind, 0, 0));
            tracks.Add(ind, track);
            return track;
        }
    }
    void Turn(Direction dir)
    {
        switch (dir)
        {
            // Neutral leaves the current facing. Left sets ScaleX to 1, the skeleton's default
            // facing, and Right mirrors it with -1.
            case Direction.Neutral:
                break;
            case Direction.Left:
                skeletonGraphic.Skeleton.ScaleX = 1;
                break;
            case Direction.Right:
                skeletonGraphic.Skeleton.ScaleX = -1;
                break;
        }
    }
}
