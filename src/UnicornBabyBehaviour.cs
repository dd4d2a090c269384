/*
 * Drives the egg and newborn stages of a unicorn: picks Spine animations by stage, applies the
 * type's skin with a category fallback, spawns the adult and records progress. InitAnimators must
 * run first, since it stores both the cast list and the controller its Init returns, which
 * GetAnimation and ClickOnEgg rely on.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

public class UnicornBabyBehaviour : BaseBabyBehaviour
{
    private NewbornUnicornAnimList derivedAnimList;
    public override void ClickOnEgg()
    {
        // The counter's value picks the click entry, clamped: with three click animations and a
        // counter of 5, the third plays. It loops until replaced.
        animator.PlayAnimation(GetAnimation(BabyAnimation.EggClick, tapToHatchCounter), true, Direction.Neutral);
    }

    /// <summary>
    /// An index of -1 picks a random entry; any other is clamped to 0..Count-1, so 7 on a list of 4
    /// gives 3 and -2 gives 0. Every case follows this pattern.
    /// </summary>
    public override SpineAni GetAnimation(BabyAnimation anim, int index = -1)
    {
        switch (anim)
        {
            case BabyAnimation.EggIdle: 
                return index == -1 ? derivedAnimList.eggIdles.RandomAnim() :
                                      derivedAnimList.eggIdles.SpecificAnim(Mathf.Clamp(index, 0, derivedAnimList.eggIdles.Count - 1));
            case BabyAnimation.EggClick:
                return index == -1 ? derivedAnimList.eggClicks.RandomAnim() :
                                      derivedAnimList.eggClicks.SpecificAnim(Mathf.Clamp(index, 0, derivedAnimList.eggClicks.Count - 1));
            case BabyAnimation.EggHatch:
                return index == -1 ? derivedAnimList.eggHatches.RandomAnim() :
                                      derivedAnimList.eggHatches.SpecificAnim(Mathf.Clamp(index, 0, derivedAnimList.eggHatches.Count - 1));
            case BabyAnimation.BabyEat:
                return index == -1 ? derivedAnimList.babyEats.RandomAnim() :
                                      derivedAnimList.babyEats.SpecificAnim(Mathf.Clamp(index, 0, derivedAnimList.babyEats.Count - 1));
            case BabyAnimation.BabyEatEnd:
                return index == -1 ? derivedAnimList.babyEatEnds.RandomAnim() :
                                      derivedAnimList.babyEatEnds.SpecificAnim(Mathf.Clamp(index, 0, derivedAnimList.babyEatEnds.Count - 1));
            case BabyAnimation.BabyIdle:
                return index == -1 ? derivedAnimList.babyIdles.RandomAnim() :
                                     derivedAnimList.babyIdles.SpecificAnim(Mathf.Clamp(index, 0, derivedAnimList.babyIdles.Count- 1));
            case BabyAnimation.BabySleep:
                return index == -1 ? derivedAnimList.babySleeps.RandomAnim() :
                                     derivedAnimList.babySleeps.SpecificAnim(Mathf.Clamp(index, 0, derivedAnimList.babySleeps.Count - 1));
            case BabyAnimation.BabySleepEnd:
                return index == -1 ? derivedAnimList.babySleepEnds.RandomAnim() :
                                     derivedAnimList.babySleepEnds.SpecificAnim(Mathf.Clamp(index, 0, derivedAnimList.babySleepEnds.Count - 1));
            // Any other BabyAnimation value falls back to a random egg idle and ignores index.
            default:
                return derivedAnimList.eggIdles.RandomAnim();
        }
    }

    public override void InitAnimators()
    {
        derivedAnimList = (NewbornUnicornAnimList)animationList;
        animator = derivedAnimList.Init();
    }

    public override void SetSkin(bool second = false)
    {
        try
        {
            // The skin name comes from the unicorn type and the second flag; it is printed before
            // being applied.
            print(AnimalData.GetUnicornTypesToString((UnicornTypes)animalData.type, second) + "--------------------");
            spine.Skeleton.SetSkin(AnimalData.GetUnicornTypesToString((UnicornTypes)animalData.type, second));
        }
        catch (System.Exception e)
        {
            // If applying that skin throws, a fixed fallback skin is set by category; a category
            // not listed leaves the skin unchanged, and the exception message is logged either
            // way.
            switch (AnimalData.GetUnicornTypeFromAnimalType(animalData.type))
            {
                case UnicornCategory.Small:
                    spine.Skeleton.SetSkin("smallBlue");
                    break;
                case UnicornCategory.Tall:
                    spine.Skeleton.SetSkin(UnicornTypes.TallPinky.ToString());
                    break;
                case UnicornCategory.Flying:
                    spine.Skeleton.SetSkin(UnicornTypes.PegasieAngel.ToString());
                    break;
            }
            Debug.LogError(e.Message);
        }

        // Resetting slots to setup pose and reapplying the animation state makes the new skin's
        // attachments show at once.
        spine.Skeleton.SetSlotsToSetupPose();
        spine.AnimationState.Apply(spine.Skeleton);
    }

    public override void SpawnAdult()
    {
        // The adult appears at the baby's position with no rotation, under
        // World.instance.gameParent, with the same animalData.
        World.instance.LoadAdult(transform.position, Quaternion.identity, World.instance.gameParent, animalData, false);
    }

    public override void UpdateSavedData()
    {
        // A stored value of 0 under the type name triggers the egg effect and sound; the next line
        // then stores (int)type, so later calls skip the effect unless that value is itself 0.
        if(CalneNor.SavedData.GetInt(((UnicornTypes)animalData.type).ToString()) == 0)
        {
            Instantiate(prefabFXEgg, transform.position, Quaternion.identity);
            SoundController.instance.PlaySound(Sounds.AnimalEggAppear);
        }
        CalneNor.SavedData.SetInt(((UnicornTypes)animalData.type).ToString(), (int)type);
        World.instance.SavePosition(((UnicornTypes)animalData.type).ToString(), transform.position);
    }
}
