/*
 * Picks and plays Spine animations for the winged variant of the unicorn behaviour. ChooseSkin
 * caches the animation list as PegasiAnimList and returns the skin name; PlayAnimation then maps
 * each Animations value to a random body or face animation from that list and, before playing it,
 * starts one of four looping wing animations. ChooseSkin must run before PlayAnimation, since only
 * it assigns the cached list.
 */
using CalneNor;
using UnityEngine;

public class PegasiBehaviour : UnicornBehaviour
{
    /// <summary>
    /// Wing pose chosen alongside the body animation; each value maps to one looping wing list in
    /// PlayAnimation.
    /// </summary>
    enum WingState
    {
        Idle,
        IdleRun,
        Up,
        Down
    }

    private PegasiAnimList pegasiAnimList;

    public override string ChooseSkin(bool second = false)
    {
        // This override does not call the base ChooseSkin, so selection here relies on
        // pegasiAnimList alone; the cast throws InvalidCastException if baseAnimList holds another
        // list type.
        pegasiAnimList = (PegasiAnimList)baseAnimList;
        return AnimalData.GetUnicornTypesToString((UnicornTypes)animalData.type, second); 
    }

    /// <summary>
    /// Returns the entry for the body or face animation only; the wing animation is started
    /// separately and its entry is not returned.
    /// </summary>
    public override Spine.TrackEntry PlayAnimation(Animations anim, bool loop = false, Direction dir = Direction.Neutral, bool sequence = false, bool isInToy = false)
    {
        // Default for any Animations value without a case below: a random body idle.
        SpineAni body = pegasiAnimList.bodyIdles.RandomAnim();
        // Wings stay Idle unless a case changes them: Lay and Dance use Down, Run and TreadmillRun
        // use IdleRun, Pickup uses Up.
        WingState state = WingState.Idle;
        switch (anim)
        {
            case Animations.Idle:
                // The flag is true only when both isInToy and loop are set.
                body = pegasiAnimList.bodyIdles.RandomAnim(isInToy && loop);
                break;
            case Animations.IdleDirectional:
                body = pegasiAnimList.bodyIdles.RandomAnim();
                break;
            case Animations.Walk:
                body = pegasiAnimList.bodyWalks.RandomAnim();
                break;
            case Animations.DirectionResponse:
                body = pegasiAnimList.bodyIdles
                                     .Chain(pegasiAnimList.bodyHeadNods)
                                     .Chain(pegasiAnimList.bodyHeadShakes)
                                     .RandomAnim();
                break;
            case Animations.ComunicationEmotions:
                // Face cases such as this one still pass through the wing switch below, so they
                // also restart the idle wing loop.
                body = pegasiAnimList.faceHappies
                                     .Chain(pegasiAnimList.faceSads)
                                     .Chain(pegasiAnimList.faceSurprises)
                                     .RandomAnim();
                break;
            case Animations.Neutral:
                body = pegasiAnimList.faceEmpties.RandomAnim();
                break;
            case Animations.DirectionAnim:
                body = pegasiAnimList.bodyHeadNods
                                     .Chain(pegasiAnimList.bodyHeadShakes)
                                     .Chain(pegasiAnimList.bodyIdles)
                                     .Chain(pegasiAnimList.bodyFawns)
                                     .RandomAnim();
                break;
            case Animations.Talk:
                body = pegasiAnimList.faceTalks.RandomAnim();
                break;
            case Animations.Lay:
                body = pegasiAnimList.bodyLays.RandomAnim();
                state = WingState.Down;
                break;
            case Animations.EyesClose:
                body = pegasiAnimList.faceEyesCloses.RandomAnim();
                break;
            case Animations.InTheAir:
                body = pegasiAnimList.bodyInTheAirs.RandomAnim();
                break;
            case Animations.ClickEmotions:
                body = pegasiAnimList.faceHappies
                                     .Chain(pegasiAnimList.faceSurprises)
                                     .RandomAnim();
                break;
            case Animations.Surprise:
                body = pegasiAnimList.faceSurprises.RandomAnim();
                break;
            case Animations.TongueOut:
                body = pegasiAnimList.faceTongueOuts.RandomAnim();
                break;
            case Animations.WalkDirectionalRandom:
                body = pegasiAnimList.bodyWalks.RandomAnim();
                break;
            case Animations.Run:
                body = pegasiAnimList.bodyRuns.RandomAnim();
                state = WingState.IdleRun;
                break;
            case Animations.TreadmillRun:
                body = pegasiAnimList.bodyTreadmillRuns.RandomAnim();
                state = WingState.IdleRun;
                break;
            case Animations.TongueEyes:
                body = pegasiAnimList.facePantings.RandomAnim();
                break;
            case Animations.Eat:
                body = pegasiAnimList.bodyEats.RandomAnim();
                break;
            case Animations.CollisionEmotions:
                body = pegasiAnimList.faceHappies
                                     .Chain(pegasiAnimList.faceSurprises)
                                     .Chain(pegasiAnimList.faceEyesCloses)
                                     .Chain(pegasiAnimList.faceTongueOuts)
                                     .RandomAnim();
                break;
            case Animations.Pickup:
                body = pegasiAnimList.bodyPickups.RandomAnim();
                state = WingState.Up;
                break;
            case Animations.Dance:
                // Dance always plays the entry at index 1 rather than a random one.
                body = pegasiAnimList.bodyDances.SpecificAnim(1);
                state = WingState.Down;
                break;
            case Animations.Squat:
                body = pegasiAnimList.bodySquats.RandomAnim();
                break;
            case Animations.WalkDizzyDirectional:
                body = pegasiAnimList.bodyDizzies.RandomAnim();
                break;
        }
        // The wing loop starts before the body animation, always with Direction.Neutral whatever
        // dir was passed.
        switch (state)
        {
            case WingState.Idle:
                animController.PlayAnimation(pegasiAnimList.wingIdles.RandomAnim(), true, Direction.Neutral);
                break;
            case WingState.IdleRun:
                animController.PlayAnimation(pegasiAnimList.wingIdleRuns.RandomAnim(), true, Direction.Neutral);
                break;
            case WingState.Up:
                animController.PlayAnimation(pegasiAnimList.wingUps.RandomAnim(), true, Direction.Neutral);
                break;
            case WingState.Down:
                animController.PlayAnimation(pegasiAnimList.wingDowns.RandomAnim(), true, Direction.Neutral);
                break;
        }
        // With sequence true the animation is queued through AddToPlaySequence and dir is not
        // used; otherwise it plays at once in direction dir. Unlike the base override, no time
        // scale is set on the entry.
        return sequence ? animController.AddToPlaySequence(body, loop) : animController.PlayAnimation(body, loop, dir);
    }
}
