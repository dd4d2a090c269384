/*
 * Runs a drum kit the equipped animal jumps across, playing one drum sound per landing. Drum
 * targets are held in a queue: equipping fills it with a random number of entries, and each tap
 * while equipped adds one more, up to maxJumps. Update sends the animal toward the target at the
 * front, and the landing callback removes it. The animal leaves only after timeInToy has passed
 * with the queue empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ToyDrums : ToyBase
{
    [Header("Drums")]
    public Transform[] drumPositions;

    public int minJumps;
    public int maxJumps;

    public AudioClip[] drumSounds;

    public Queue<Transform> jumpSequence;

    public override void Awake()
    {
        base.Awake();       
        
        jumpSequence = new Queue<Transform>();

    }

    public override void BeginToyAnimation()
    {
        // The integer Random.Range excludes its upper bound, so the count runs from minJumps to
        // maxJumps - 1.
        int count = UnityEngine.Random.Range(minJumps, maxJumps);

        for (int i = 0; i < count; i++)
        {
            jumpSequence.Enqueue(drumPositions[UnityEngine.Random.Range(0, drumPositions.Length)]);
        }
    }

    public override void OnTouch(DorvaraTouch _touch)
    {
        base.OnTouch(_touch);

        if(animal == null)
        {
            return;
        }
        // The cap keeps taps from growing the queue beyond maxJumps entries.
        if (state == ToyState.Equipped && jumpSequence.Count < maxJumps)
        {
            jumpSequence.Enqueue(drumPositions[UnityEngine.Random.Range(0, drumPositions.Length)]);

        }
    }
    public override void Update()
    {
        base.Update();

        if (state == ToyState.Equipped && jumpSequence.Count > 0)
        {
            // The front target is only peeked here. It is dequeued in the landing callback, so the
            // queue still holds the drum being jumped to. When the last one lands, the animal goes
            // idle.
            animal.PerformJump(animal.transform.position, jumpSequence.Peek().position, () => 
            {
                jumpSequence.Dequeue();
                SoundController.instance.PlaySound(drumSounds, true, transform.position.x);
                if (jumpSequence.Count == 0 && state == ToyState.Equipped)
                {
                    animal.PlayAnimation(Animations.Idle, true, Direction.Neutral);
                }
            });
        }
    }

    public override void EquipedUpdate()
    {
        equipedTimer += Time.deltaTime;
        // The removal waits for the queue to empty, so taps keep the animal playing past
        // timeInToy.
        if (equipedTimer >= timeInToy && jumpSequence.Count == 0)
        {
            BeginRemove();
            equipedTimer = 0;
        }
    }

    public override void EndRemove()
    {
        animal.sphereCollider.enabled = true;

        base.EndRemove();
    }

    public override void EndEquip()
    {
        // Re-enabling the hover collider lets taps reach the toy while equipped. The animal's
        // sphere collider is turned off for the stay and turned back on in EndRemove.
        base.EndEquip();
        hoverFeedback.GetComponent<Collider2D>().enabled = true;
        animal.sphereCollider.enabled = false;

        BeginToyAnimation();
    }
}
