/*
 * Runs a toy piano whose keys the player taps to make the equipped animal hop to them and play
 * their notes. Tapped keys join a queue of up to maxCountOfInputs. Update sends the animal to the
 * key at the front, and the landing callback plays that note and removes it. Each accepted tap
 * resets equipedTimer. The animal leaves once timeInToy passes with no taps and an empty queue. A
 * looping backing sound runs while the toy is active.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class ToyPiano : ToyBase
{
    [Header("Piano")]
    public InstrumentNote[] notes;
    public PianoAnimList animList;

    private Queue<InstrumentNote> playerInputSequence;

    public int maxCountOfInputs;
    public override void Awake()
    {
        base.Awake();
        animList.skeleton.Initialize(false);

        animController = animList.Init();
        StopToyAnimation();
        playerInputSequence = new Queue<InstrumentNote>();
    }

    public override void StopToyAnimation()
    {
        // Skips stopping the loop sound when no SoundController instance exists.
        if(SoundController.instance != null)
        {
            SoundController.instance.StopLoopSound(Sounds.PianoDrums);
        }
        animController.PlayAnimation(animList.idles.RandomAnim(false), true, Direction.Neutral);
    }

    public override void BeginToyAnimation()
    {
        SoundController.instance.PlayLoopSound(Sounds.PianoDrums, true, transform.position.x);

        animController.PlayAnimation(animList.actives.RandomAnim(false), true, Direction.Neutral);
    }

    /// <summary>
    /// Without an animal, the tap is handled by the base only. With one, each accepted tap while
    /// equipped queues a key and restarts the stay timer.
    /// </summary>
    public override void OnTouch(DorvaraTouch _touch)
    {
        if (animal == null)
        {
            base.OnTouch(_touch);
            return;
        }
        base.OnTouch(_touch);
        if (state == ToyState.Equipped && playerInputSequence.Count < maxCountOfInputs)
        {
            QueueTouchedNote(_touch);
            equipedTimer = 0;

        }

    }
    /// <summary>
    /// Queues the first key in the notes array whose collider lies under the touch and then stops,
    /// so a touch queues at most one note. A touch in its Ended phase queues nothing.
    /// </summary>
    private void QueueTouchedNote(DorvaraTouch _touch)
    {
        foreach (InstrumentNote tile in notes)
        {
            if (_touch.touch.phase != TouchPhase.Ended && IsIntersectingColliderAtPos(_touch.touch.position, tile.myCollider))
            {
                equipedTimer = 0;
                playerInputSequence.Enqueue(tile);
                return;
            }
        }
    }

    public bool IsIntersectingColliderAtPos(Vector3 pos, Collider2D _colliderToFind)
    {
        // Converts the screen position to world space with the game camera, then checks every 2D
        // collider at that point.
        Collider2D[] cols = Physics2D.OverlapPointAll((Vector2)World.instance.gameCamera.ScreenToWorldPoint(pos));

        foreach (Collider2D col in cols)
        {
            if (col == _colliderToFind)
            {
                return true;
            }
        }
        return false;
    }

    public override void Update()
    {
        base.Update();

        if (state == ToyState.Equipped && playerInputSequence.Count > 0)
        {
            // The key is only peeked so that it stays in the queue during the jump. On landing it
            // is dequeued and played, and the animal idles once the queue is empty.
            animal.PerformJump(animal.transform.position, playerInputSequence.Peek().snapPoint.position, () =>
            {
                playerInputSequence.Dequeue().Play();

                if (playerInputSequence.Count == 0)
                {
                    animal.PlayAnimation(Animations.Idle, true, Direction.Neutral);
                }
            }
            );
   
        }
    }

    public override void EquipedUpdate()
    {
        equipedTimer += Time.deltaTime;
        // Removal waits for both the timer and an empty queue, so queued notes are always played
        // first.
        if (equipedTimer >= timeInToy && playerInputSequence.Count == 0)
        {
            BeginRemove();
            equipedTimer = 0;
        }
    }

    public override void EndEquip()
    {
        base.EndEquip();
        BeginToyAnimation();
    }

    public override void EndRemove()
    {
        base.EndRemove();
        StopToyAnimation();
    }
}
