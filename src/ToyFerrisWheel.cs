using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Ferris wheel: spins only while every seat holds an animal; a touch queues one extra spin.
/// </summary>
public class ToyFerrisWheel : MonoBehaviour, ITouchable
{
    private SpineAnimationsController animController;

    [SerializeField]
    List<FerrisWheelSeatBase> seats;

    private int seated;

    private AudioSource audioSource;

    private bool isQueued;
    private Spine.TrackEntry queuedSpin;
    public FerrisWheelAnimList animList;

    private void Awake()
    {
        animList.skeleton.Initialize(false);
        animController = animList.Init();
        animController.skeletonAnimation.AnimationState.Complete += entry => isQueued &= entry != queuedSpin;

        StopSpinning();
    }
    public void SeatEquipped(FerrisWheelSeatBase seat)
    {
        // AreAllSeatsFilled is true only when all seats are filled, so the spin starts as the
        // last seat fills and stops as soon as one seat empties.
        if (AreAllSeatsFilled())
        {
            audioSource = SoundController.instance.PlayLoopSound(Sounds.ToyCarousel, true, transform.position.x);
            MusicController.instance.mainMusic.DecreaseBeachMusicVolume();
            animController.PlayAnimation(animList.spins.RandomAnim(false), false, Direction.Neutral);
            isQueued = false;
            // The seat timers are reset so that every animal's ride time counts from the moment
            // the wheel starts.
            ResetEquippedTimers();
        }
    }
    public void SeatUnequipped(FerrisWheelSeatBase seat)
    {
        // Only a spinning wheel, the one with a loop sound, is stopped.
        if (!AreAllSeatsFilled() && audioSource != null)
        {
            SoundController.instance.StopLoopSound(audioSource);
            audioSource = null;
            MusicController.instance.mainMusic.ResetBeachMusicVolume();
            StopSpinning();
        }
    }

    private void StopSpinning()
    {
        // Checked because StopSpinning also runs from Awake, when the sound controller may not
        // exist yet.
        if(SoundController.instance != null)
        {
            SoundController.instance.PlaySound(Sounds.StopFerrisWheel, 1, isSpatial: true, positionX: transform.position.x);

        }
        animController.PlayAnimation(animList.idles.RandomAnim(false), true, Direction.Neutral);
        isQueued = false;
    }

    private void ResetEquippedTimers()
    {
        for (int i = 0; i < seats.Count; i++)
        {
            seats[i].equipedTimer = 0;
        }
    }

    private bool AreAllSeatsFilled()
    {
        seated = 0;
        if(seats.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < seats.Count; i++)
        {
            if (seats[i].HasAnimal)
            {
                seated++;
            }
        }

        return seated == seats.Count;
    }

    public void OnTouch(DorvaraTouch touch)
    {
        QueueUpOneMoreRound();
    }

    private void QueueUpOneMoreRound()
    {
        // One extra round at a time: isQueued is cleared when the queued spin completes (Awake), or
        // when the wheel starts or stops and so drops it (SeatEquipped, StopSpinning).
        if(isQueued)
        {
            return;
        }
        isQueued = true;
        queuedSpin = animController.AddToPlaySequence(animList.spins.RandomAnim(false), false);
    }
}
