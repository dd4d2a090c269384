using System;
using UnityEngine;

/// <summary>
/// A bed with seats. An animal dropped on it lies in its seat (InBed, then Sleeping) until the
/// seat's timer runs out; then it wakes, walks on, drops its coins after sleep, and keeps away
/// from beds for its cooldown.
/// </summary>
public class BedBehaviour : MonoBehaviour, ITouchable
{
    // One timer and one seat position per seat.
    public Timer[] timers;
    public Transform[] seats;
    public float sleepTime = 30f;
    // How long an animal lies in the bed before it falls asleep.
    public float settleTime = 0.5f;
    public HoverFeedback hoverFeedback;

    BaseAnimalBehaviour[] seatAnimals;
    float[] settleTimers;

    void Start()
    {
        foreach (var timer in timers)
        {
            timer.Hide();
        }
    }

    void InitSeats()
    {
        if (seatAnimals == null || seatAnimals.Length != timers.Length)
        {
            seatAnimals = new BaseAnimalBehaviour[timers.Length];
            settleTimers = new float[timers.Length];
        }
    }

    public bool IsSeatEmpty(int seat)
    {
        InitSeats();
        return seat >= 0 && seat < seatAnimals.Length && seatAnimals[seat] == null;
    }

    /// <summary>
    /// The animal takes the seat in its bedData. Nothing happens if that seat is taken or the
    /// animal is still cooling down from a bed.
    /// </summary>
    public void BeginEquip(BaseAnimalBehaviour animal)
    {
        if (animal == null || animal.bedData == null)
        {
            return;
        }

        int seat = animal.bedData.seat;
        if (!IsSeatEmpty(seat) || !animal.CanUseObject(gameObject))
        {
            return;
        }

        seatAnimals[seat] = animal;
        settleTimers[seat] = settleTime;

        if (animal.rb != null)
        {
            animal.rb.velocity = Vector3.zero;
        }
        animal.Sleep();
        animal.transform.position = GetSeatPosition(seat);
        animal.SetState(AnimalState.InBed);

        timers[seat].SetTime(TimeSpan.FromSeconds(sleepTime), false, "BedTimer" + gameObject.name + seat);
        if (animal.bedData.showTimer)
        {
            timers[seat].Show();
        }
        else
        {
            timers[seat].Hide();
        }

        PlaySound(Sounds.AnimalDropOnBed);
    }

    void Update()
    {
        if (seatAnimals == null)
        {
            return;
        }

        for (int i = 0; i < seatAnimals.Length; i++)
        {
            BaseAnimalBehaviour animal = seatAnimals[i];
            if (ReferenceEquals(animal, null))
            {
                continue;
            }

            // An animal that was destroyed or taken out of the bed frees its seat.
            if (animal == null || (animal.State != AnimalState.InBed && animal.State != AnimalState.Sleeping))
            {
                ClearSeat(i);
                continue;
            }

            if (animal.State == AnimalState.InBed)
            {
                settleTimers[i] -= Time.deltaTime;
                if (settleTimers[i] <= 0f)
                {
                    animal.SetState(AnimalState.Sleeping);
                    PlaySound(Sounds.AnimalSleeping);
                }
            }

            animal.transform.position = GetSeatPosition(i);

            if (timers[i].IsDone())
            {
                WakeUp(i);
            }
        }
    }

    void WakeUp(int seat)
    {
        BaseAnimalBehaviour animal = seatAnimals[seat];
        ClearSeat(seat);

        // The animal gets up on the floor in front of its seat, as toys let animals out.
        Vector3 pos = GetSeatPosition(seat);
        pos.z = Mathf.Clamp(pos.z, -4f, 1.5f);
        pos.y = World.GetYFromZ(pos.z);
        animal.transform.position = pos;

        animal.SetState(AnimalState.Walking);
        // Not a self-started sleep, so the coin holds World.coinsAfterSleep for this animal.
        animal.CreateTrash(forceCoin: true);
        animal.coolDownTimer.StartTimer(gameObject);
    }

    void ClearSeat(int seat)
    {
        seatAnimals[seat] = null;
        timers[seat].started = false;
        timers[seat].Hide();
    }

    Vector3 GetSeatPosition(int seat)
    {
        if (seat < seats.Length && seats[seat] != null)
        {
            return seats[seat].position;
        }
        return transform.position;
    }

    void PlaySound(Sounds sound)
    {
        if (SoundController.instance != null)
        {
            SoundController.instance.PlaySound(sound, 1f, true, transform.position.x);
        }
    }

    public void OnTouch(DorvaraTouch touch)
    {
        // The bed swells while it is held, like a toy.
        if (hoverFeedback != null)
        {
            hoverFeedback.hoverTouch = touch;
            hoverFeedback.hoveringTouch = true;
            hoverFeedback.hovering = hoverFeedback.canHover;
        }
    }
}
