/*
 * Wraps a Spine SkeletonAnimation so callers work with SpineAni handles, each an animation asset
 * or name paired with a track index. The controller creates a SpineTrack per index on first use,
 * starting it with an empty animation. Play, queue, clear and reset calls go through
 * AnimationState. SpineTrack keeps a per-track time scale that it reapplies to each entry handed
 * to it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;

public class SpineAni {
  public AnimationReferenceAsset referenceAnimation;
  public string refAniName;
  public int index;

  public SpineAni(AnimationReferenceAsset anim, int ind) {
    referenceAnimation = anim;
    index = ind;
  }
  public SpineAni(string name, int ind) {
    refAniName = name;
    index = ind;
  }
}

public class SpineAnimationsController {
  public SkeletonAnimation skeletonAnimation;
  int animationIndex;
  Dictionary<int, SpineTrack> tracks = new Dictionary<int, SpineTrack>();
  public TrackEntry trackableEntry;

  public SpineAnimationsController(SkeletonAnimation skeleton) {
    skeletonAnimation = skeleton;
    animationIndex = 0;
  }

  public SpineTrack GetTrackByIndex(int ind) {
    SpineTrack track;
    if (!tracks.TryGetValue(ind, out track)) {
      track = new SpineTrack(ind);
      // An empty animation with zero mix and delay gives the new SpineTrack an entry to hold from
      // the start.
      track.setAnimation(skeletonAnimation.AnimationState.AddEmptyAnimation(ind, 0, 0));
      tracks.Add(ind, track);
      return track;
    }
    return track;
  }

  public TrackEntry AddToPlaySequence(SpineAni animation, bool loop = false, float delay = 0) {
    SpineTrack trak = GetTrackByIndex(animation.index);
    // The queued entry is returned but not given to the SpineTrack. Its time scale is therefore
    // not applied, and pause or setTimeScale still act on the earlier entry.
    return skeletonAnimation.AnimationState.AddAnimation(trak.index, animation.referenceAnimation, loop, delay);
  }
  public void TrackEntry(TrackEntry _entry) {
    trackableEntry = _entry;
  }

  public TrackEntry PlayAnimation(SpineAni animation, bool loop = false, Direction dir = Direction.Neutral) {
    Turn(dir);
    SpineTrack trak = GetTrackByIndex(animation.index);
    TrackEntry entry = skeletonAnimation.AnimationState.SetAnimation(animation.index, animation.referenceAnimation, loop);
    // Handing the entry to the track applies the track's stored time scale to it.
    trak.setAnimation(entry);
    return entry;
  }

  void Turn(Direction dir) {
    switch (dir) {
      case Direction.Right:
        // Right mirrors the skeleton, Left restores the unmirrored scale, and Neutral keeps the
        // current facing.
        skeletonAnimation.skeleton.ScaleX =  -1f;
        break;
      case Direction.Left:
        skeletonAnimation.skeleton.ScaleX = 1f;
        break;
      default:
        break;
    }
  }

  public void ClearTrack(SpineTrack track) {
    skeletonAnimation.AnimationState.ClearTrack(track.index);
    TrackEntry entry = skeletonAnimation.AnimationState.AddEmptyAnimation(track.index, 0, 0);

    track.setAnimation(entry);
  }

  public void ResetTrack(SpineTrack track) {
    skeletonAnimation.AnimationState.ClearTrack(track.index);
    // Unlike ClearTrack, this also returns the bones to the setup pose and updates once so that
    // pose shows at once.
    skeletonAnimation.skeleton.SetToSetupPose();
    skeletonAnimation.Update(Time.deltaTime);
    TrackEntry entry = skeletonAnimation.AnimationState.AddEmptyAnimation(track.index, 0, 0);

    track.setAnimation(entry);
  }

  public void RemoveAnimation(SpineAni animation) {
    skeletonAnimation.AnimationState.ClearTrack(animation.index);
    SpineTrack track = GetTrackByIndex(animation.index);
    skeletonAnimation.skeleton.SetToSetupPose();
    skeletonAnimation.Update(Time.deltaTime);
    TrackEntry entry = skeletonAnimation.AnimationState.AddEmptyAnimation(track.index, 0, 0);
    track.setAnimation(entry);
  }

  public SpineAni AddRef(AnimationReferenceAsset refAni) {
    SpineAni ani = new SpineAni(refAni, animationIndex);
    // Handles from this overload get consecutive indices 0, 1, 2 and so on.
    animationIndex++;
    return ani;
  }

  public SpineAni AddRef(AnimationReferenceAsset refAni, int _trackInd) {
    // Moves the counter past the given index: after AddRef(a, 3), AddRef(b) assigns index 4.
    animationIndex = _trackInd + 1;
    return new SpineAni(refAni, _trackInd);
  }

  public SpineAni AddRef(String refAni, int _trackInd) {
    animationIndex = _trackInd + 1;
    return new SpineAni(refAni, _trackInd);
  }

  /// <summary>
  /// All animations in the list share one track index.
  /// </summary>
  public List<SpineAni> AddRef(List<AnimationReferenceAsset> refAnis, int _trackInd) {
    List<SpineAni> anis = new List<SpineAni>();
    foreach (AnimationReferenceAsset refAni in refAnis) {
      anis.Add(new SpineAni(refAni, _trackInd));
    }
    animationIndex = _trackInd + 1;
    return anis;
  }
}

public class SpineTrack {
  public TrackEntry track;
  public int index;
  float timeScale;

  public SpineTrack(int ind) {
    index = ind;
    timeScale = 1f;
  }

  public void setAnimation(TrackEntry _track) {
    track = _track;
    // Each new entry takes the stored scale, so a pause on the previous entry does not carry over.
    track.TimeScale = timeScale;
  }

  public void pause() {
    // Pausing zeroes only the current entry and keeps the stored scale for continueT.
    track.TimeScale = 0;
  }

  public void continueT() {
    track.TimeScale = timeScale;
  }

  public void setTimeScale(float _timeScale) {
    timeScale = _timeScale;
    track.TimeScale = timeScale;
  }
}
