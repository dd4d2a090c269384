/*
 * Runs a jump rope that makes the equipped animal jump in place a random number of times.
 * Equipping picks the count and moves the rope from an idle-end clip into an active clip. Each
 * jump's landing counts down and queues another active rope clip, and starts the removal at zero.
 * Rope animation events play the up and down sounds.
 */
using UnityEngine;
using UnityEngine.Rendering;
using Spine.Unity;

public class ToyJumpRope : ToyBase
{
    [Header("JumpRope")]
    public JumpRopeAnimList animList;
    public int minJumps;
    public int maxJumps;

    int jumpCount;
    public AudioClip ropeUpSound;
    public AudioClip ropeDownSound;

    private Spine.TrackEntry trackEntry;
    public override void Awake()
    {
        base.Awake();
        animList.skeleton.Initialize(false);
        animController = animList.Init();
        animController.skeletonAnimation.AnimationState.Event += HandleEvent;
        StopToyAnimation();
    }

    public override void StopToyAnimation()
    {
        // Plays the active-end transition once, then loops an idle after it.
        animController.PlayAnimation(animList.activeEnds.RandomAnim(false), false, Direction.Neutral);
        animController.AddToPlaySequence(animList.idles.RandomAnim(false), true);
    }

    public override void BeginToyAnimation()
    {
        // Plays the idle-to-active transition once and queues the first active swing behind it.
        trackEntry = animController.PlayAnimation(animList.idleEnds.RandomAnim(false), false, Direction.Neutral);
        animController.AddToPlaySequence(animList.actives.RandomAnim(false), false);

    }

    public override void EquipedUpdate()
    {
        // Start and end are both the snap position, so each jump lands in place. The callback
        // removes one jump, starts removal once none remain, and queues another active swing.
        animal.PerformJump(toySnapPosition.position, toySnapPosition.position, () => 
        {
            jumpCount--;
            if (jumpCount <= 0)
                BeginRemove();
            animController.AddToPlaySequence(animList.actives.RandomAnim(false), false);
        });
      
    }

    public override void EndEquip()
    {
        base.EndEquip();
        // The upper bound is raised by one because the integer Random.Range excludes it, making
        // the count minJumps to maxJumps inclusive.
        jumpCount = UnityEngine.Random.Range(minJumps, maxJumps+1);
        BeginToyAnimation();
    }

    public override void EndRemove()
    {
        base.EndRemove();
        StopToyAnimation();
    }

    void HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "ropeUp")
            SoundController.instance.PlaySound(ropeUpSound, true, transform.position.x);

        if (e.Data.Name == "ropeDown")
            SoundController.instance.PlaySound(ropeDownSound, true, transform.position.x);
    }
}
