/*
 * Turns an Animations value into one SpineAni from the animal's base list and hands it to
 * animController, which either plays it now or queues it. Values backed by a list of clips draw
 * one through GetRandom on each call, so the same value can play a different clip each time.
 * Several values share one clip, and a value with no case plays Idle.
 */
using UnityEngine;

/// <summary>
/// The part of BaseAnimalBehaviour that maps an Animations value to the animal's own list and plays
/// it; UnicornBehaviour and PegasiBehaviour override it with their own lists.
/// </summary>
public partial class BaseAnimalBehaviour
{
    public virtual Spine.TrackEntry PlayAnimation(Animations anim, bool loop = false, Direction dir = Direction.Neutral, bool sequence = false, bool isInToy = false)
    {
        // The explicit cast expects baseAnimList to hold an AnimalAnimationsList; if it holds
        // another type, the cast throws.
        AnimalAnimationsList list = (AnimalAnimationsList)baseAnimList;
        // Idle is the fallback: Idle itself and any value without a case below keep this clip.
        SpineAni body = list.Idle;
        switch (anim)
        {
            case Animations.IdleDirectional:
                body = list.IdleDirectional;
                break;
            case Animations.Walk:
                body = list.Walk;
                break;
            case Animations.WalkDirectionalRandom:
                // The directional walk is drawn through GetRandom, so it can differ on each call.
                body = list.GetRandom(list.walkDirectionalRandom);
                break;
            case Animations.WalkDizzyDirectional:
                body = list.WalkDizzyDirectional;
                break;
            case Animations.Run:
            // Run and TreadmillRun fall through to the same galloping clip.
            case Animations.TreadmillRun:
                body = list.GalopRun;
                break;
            case Animations.InTheAir:
            // Being picked up plays the same clip as being in the air.
            case Animations.Pickup:
                body = list.InTheAir;
                break;
            case Animations.Squat:
                body = list.Squat;
                break;
            case Animations.Lay:
                body = list.Lay;
                break;
            // Dance plays the Wave clip, since the list has no separate dance entry.
            case Animations.Dance:
                body = list.Wave;
                break;
            case Animations.Slide:
                body = list.Slide;
                break;
            case Animations.SwingDirectional:
                body = list.SwingDirectional;
                break;
            case Animations.DirectionAnim:
                body = list.GetRandom(list.directionAnim);
                break;
            case Animations.DirectionResponse:
                body = list.GetRandom(list.directionResponse);
                break;
            case Animations.ComunicationEmotions:
                body = list.GetRandom(list.actionCommunicationEmotions);
                break;
            case Animations.ClickEmotions:
                body = list.GetRandom(list.actionClickEmotions);
                break;
            case Animations.CollisionEmotions:
                body = list.GetRandom(list.actionOnCollisionEmotions);
                break;
            case Animations.Neutral:
                body = list.Neutral;
                break;
            case Animations.Talk:
                body = list.Talk;
                break;
            case Animations.EyesClose:
                body = list.EyesClose;
                break;
            case Animations.Surprise:
                body = list.Surprise;
                break;
            case Animations.InLove:
                body = list.InLove;
                break;
            case Animations.TongueOut:
                body = list.TongueOut;
                break;
            case Animations.TongueEyes:
                body = list.TongueEyes;
                break;
            case Animations.EatStart:
                body = list.EatStart;
                break;
            case Animations.EatStartSide:
                body = list.EatStartSide;
                break;
            case Animations.Chew:
                body = list.Chew;
                break;
            case Animations.Eat:
                body = list.Eat;
                break;
            case Animations.EatEnd:
                body = list.EatEnd;
                break;
        }
        // With sequence set, the clip is appended through AddToPlaySequence and dir is not passed.
        // Otherwise it plays at once facing dir. Either way, the caller gets that call's
        // TrackEntry.
        return sequence ? animController.AddToPlaySequence(body, loop) : animController.PlayAnimation(body, loop, dir);
    }
}
