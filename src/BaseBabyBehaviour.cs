/*
 * Drives one baby animal through the egg, newborn and adult life stages, saving its progress in
 * CalneNor.SavedData under keys suffixed with animalData.id so a reload resumes at the same point.
 * Start restores the counters, state and status, then Init applies the life type. An egg waits on
 * its hatch timer and then on taps. A newborn runs a timed eat-sleep cycle in Update until it has
 * been fed enough, and an adult spawns the grown animal and destroys this object. Init ends in
 * ChangeType, which records the stage and starts or restores the egg timer. OnTouch, also reached
 * through the mind bubble, turns taps into crack progress or the final growth step.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using static World;

public class BaseBabyBehaviour : MonoBehaviour, ITouchable
{
    public AnimalBabyStatus status;
    /// <summary>
    /// Stage within a life type, such as CanGrow, CanInteract or ShowAffection; ChangeState saves
    /// it under "babyState"+id.
    /// </summary>
    AnimalBabyState state;
    /// <summary>
    /// Phase of the newborn's feeding cycle that Update counts down with eatStateTimer; unlike
    /// state and status it is not saved.
    /// </summary>
    AnimalBabyEatState eatState;

    public AnimalData animalData;

    protected AnimalLifeTypes type;
    /// <summary>
    /// Seconds left in the current eatState; Update only counts it down while eatState is not None.
    /// </summary>
    float eatStateTimer;

    public Timer timer;

    /// <summary>
    /// Taps needed to hatch once the timer is done; tapToHatchCounter holds the taps counted so far
    /// and is saved under "tapToHatchCounter"+id.
    /// </summary>
    public int tapToHatchCount;
    protected int tapToHatchCounter;
    /// <summary>
    /// OnTouch sets this to 0.5 s and Update counts it down, so rapid taps still play crack effects
    /// but add at most one to the counter per half second.
    /// </summary>
    float tapToHatchCooldown;

    /// <summary>
    /// Feedings needed before the newborn may grow; the counter rises in ChangeStatus(Eat) and is
    /// checked when a sleep ends.
    /// </summary>
    public int feedToGrowCount;
    int feedToGrowCounter;

    public AnimationListBase animationList;
    public SkeletonAnimation spine;
    protected SpineAnimationsController animator;

    public float minEatTime;
    public float maxEatTime;
    public float minSleepTime;
    public float maxSleepTime;
    public float affectionTime = 3.0f;
    public ParticleSystem FXStarExplosion;
    public GameObject prefabFXEgg;

    public MindBubble mindBubble;
    /// <summary>
    /// Time spent in ShowAffection, compared against affectionTime before the newborn turns hungry.
    /// </summary>
    float affectionTimer;

    public Hint tapHint;
    private void OnDestroy()
    {
        // Mirrors the registration done in Awake, so World.babyAnimals holds no destroyed babies.
        World.instance.babyAnimals.Remove(this);
    }

    void Awake()
    {
        World.instance.babyAnimals.Add(this);
        // Starts invisible; Update grows the scale by 4 per second, so it reaches full size after
        // 0.25 s.
        transform.localScale = Vector3.zero;
        currentTap = 0;
    }

    private void Start()
    {
        // Registered as a newborn even while still an egg; Init's adult branch removes it again.
        World.instance.newborns.Add(this);

        status = AnimalBabyStatus.Idle;

        InitAnimators();

        var pos = transform.position;
        // Height is derived from depth through World.GetYFromZ, so the y placed in the scene is
        // replaced.
        pos.y = World.GetYFromZ(pos.z);
        transform.position = pos;

        // Counters and stages must be loaded before Init, because Init's egg and newborn branches
        // act on them.
        tapToHatchCounter = CalneNor.SavedData.GetInt("tapToHatchCounter" + animalData.id, 0);
        feedToGrowCounter = CalneNor.SavedData.GetInt("feedToGrowCounter" + animalData.id, 0);

        // When the keys are missing, both state and status default to enum value 1.
        state = (AnimalBabyState)CalneNor.SavedData.GetInt("babyState" + animalData.id, 1);
        status = (AnimalBabyStatus)CalneNor.SavedData.GetInt("babyStatus" + animalData.id, 1);

        Init(animalData);
    }

    public virtual void InitAnimators()
    {
        // Every animation call in this class goes through animator, so an override must return a
        // working controller.
        animator = animationList.Init();
    }

    public void SetAnimalData(AnimalData _animalData)
    {
        animalData = _animalData;
    }

    public void Init(AnimalData _animalData, bool second = false)
    {
        type = _animalData.lifeType;

        // Runs before the switch, so an adult's life type and position are stored before the
        // object is destroyed.
        UpdateSavedData();
        SetSkin(second);

        switch (type)
        {
            case AnimalLifeTypes.Egg:
                // A reloaded egg that already has taps counted gets its crack attachment back; for
                // example, counter 2 of 3 shows "crack2".
                if (tapToHatchCounter > 0 && tapToHatchCounter <= tapToHatchCount)
                {
                    ClickOnEgg();
                }
                else
                {
                    animator.PlayAnimation(GetAnimation(BabyAnimation.EggIdle), true);
                }

                break;
            case AnimalLifeTypes.Newborn:

                // The saved babyType still holds the previous stage until ChangeType runs at the
                // end of Init. This tells a fresh hatch (default "Egg") apart from a newborn
                // restored after a reload.
                if (CalneNor.SavedData.GetString("babyType" + animalData.id, AnimalLifeTypes.Egg.ToString()) != AnimalLifeTypes.Newborn.ToString())
                {
                    ChangeState(AnimalBabyState.ShowAffection);
                    mindBubble.Show(5, 1.5f, false);
                    PlayStarEffect();
                    ChangeStatus(AnimalBabyStatus.Idle);

                    //show affection
                }
                else
                {
                    // Replays the saved status and state, which brings back their animations and
                    // bubbles.
                    ChangeStatus(status);
                    ChangeState(state);
                }

                World.instance.newbornsHatched.Add(this);
                break;
            case AnimalLifeTypes.Adult:
                // ToyGiftIndex is written before each CreateGift call, so each of the two calls
                // runs with a different saved index.
                if (World.instance.animals.Count == 0)
                {
                    CalneNor.SavedData.SetInt("ToyGiftIndex", 1);
                    World.instance.CreateGift(GiftboxType.ItemLevel, true, transform.position);

                    CalneNor.SavedData.SetInt("ToyGiftIndex", 2);
                    World.instance.CreateGift(GiftboxType.ItemLevel, true, transform.position);
                }
                CalneNor.SavedData.SetInt("GamesUnlocked", 1);
                World.instance.uiGames.SetActive(true);

                SpawnAdult();
                SoundController.instance.PlaySound(Sounds.AnimalBirthday);

                // Removed from both newborn lists here, because OnDestroy only removes it from
                // babyAnimals.
                World.instance.newborns.Remove(this);
                World.instance.newbornsHatched.Remove(this);
                World.instance.ActivateMilkBottleUI();

                var starExp = Instantiate(World.instance.prefabStarExplode, transform.position, Quaternion.identity);
                // Unity destroys the object at the end of the frame, so ChangeType below and the
                // gift code in OnTouch still run with this transform.
                Destroy(gameObject);
                break;
        }

        // Saves babyType; for an egg it starts or restores the hatch timer, and for a newborn it
        // hides the timer.
        ChangeType(type);


    }

    public virtual void ClickOnEgg()
    {
        // For example, tapToHatchCounter 2 selects attachment "crack2" in the "cracks" slot.
        string crackAttachment = "crack" + tapToHatchCounter;
        spine.Skeleton.SetAttachment("cracks", crackAttachment);
    }

    public virtual void SpawnAdult()
    {
        World.instance.LoadAdult(transform.position, Quaternion.identity, World.instance.gameParent, animalData, false);
    }

    public virtual void SetSkin(bool second = false)
    {
        // Type values beyond the UnicornTypes enum fall back to the TallPinky skin, so no missing
        // skin name is passed to Spine.
        if (animalData.type >= System.Enum.GetNames(typeof(UnicornTypes)).Length)
        {
            spine.Skeleton.SetSkin(UnicornTypes.TallPinky.ToString());
        }
        else
        {
            spine.Skeleton.SetSkin(((UnicornTypes)animalData.type).ToString());
        }

        // Resets the slots so the chosen skin's attachments show, then reapplies the current
        // animation state so the pose matches at once.
        spine.Skeleton.SetSlotsToSetupPose();
        spine.AnimationState.Apply(spine.Skeleton);
    }

    public virtual void UpdateSavedData()
    {
        // The key is the UnicornTypes name of animalData.type, or its number when out of range. A
        // value of 0, which is also the default for a missing key, plays the egg-appear effect and
        // sound.
        if (CalneNor.SavedData.GetInt(((UnicornTypes)animalData.type).ToString(), 0) == 0)
        {
            Instantiate(prefabFXEgg, transform.position, Quaternion.identity);
            SoundController.instance.PlaySound(Sounds.AnimalEggAppear);
        }

        // Stores the current life type under that name; the 0 check above reads it on the next
        // call.
        CalneNor.SavedData.SetInt(((UnicornTypes)animalData.type).ToString(), (int)type);
        World.instance.SavePosition(((UnicornTypes)animalData.type).ToString(), transform.position);
    }

    public void ChangeStatus(AnimalBabyStatus _status)
    {
        status = _status;

        // Saved before any animation plays, so Start can restore it after a reload.
        CalneNor.SavedData.SetInt("babyStatus" + animalData.id, (int)status);

        switch (_status)
        {
            case AnimalBabyStatus.Idle:
                // There is no Idle animation for Adult; Init destroys an adult baby anyway.
                switch (type)
                {
                    case AnimalLifeTypes.Egg:
                        animator.PlayAnimation(GetAnimation(BabyAnimation.EggIdle), true);
                        break;
                    case AnimalLifeTypes.Newborn:
                        animator.PlayAnimation(GetAnimation(BabyAnimation.BabyIdle), true);
                        break;
                }
                break;
            case AnimalBabyStatus.Eat:
                mindBubble.Show(6);
                SoundController.instance.PlaySound(Sounds.BabyEating);
                // Each Eat counts as one feeding toward feedToGrowCount and is saved right away.
                feedToGrowCounter++;
                CalneNor.SavedData.SetInt("feedToGrowCounter" + animalData.id, feedToGrowCounter);
                animator.PlayAnimation(GetAnimation(BabyAnimation.BabyEat), true);
                eatState = AnimalBabyEatState.Eating;
                // Eating lasts 6 s; Update then plays EatEnd for 2 s before sleep or growth.
                eatStateTimer = 6.0f;
                break;
            case AnimalBabyStatus.Sleep:
                animator.PlayAnimation(GetAnimation(BabyAnimation.BabySleep), true);
                // The sleep-end clip is queued after one random delay between minSleepTime and
                // maxSleepTime. eatStateTimer below takes a second, separate draw, so the two can
                // end at different times.
                animator.AddToPlaySequence(GetAnimation(BabyAnimation.BabySleepEnd), false, UnityEngine.Random.Range(minSleepTime, maxSleepTime));
                eatState = AnimalBabyEatState.Sleep;

                eatStateTimer = UnityEngine.Random.Range(minSleepTime, maxSleepTime);
                break;
            case AnimalBabyStatus.Hungry:
                mindBubble.Show(0);
                // eatState is left as it is here; Update's Sleep branch sets None before calling,
                // so the cycle timer stays stopped until the next Eat.
                animator.AddToPlaySequence(GetAnimation(BabyAnimation.BabyIdle), true);
                World.instance.ActivateMilkBottleUI();
                break;
        }
    }

    void ChangeType(AnimalLifeTypes _type)
    {
        // Records the stage being applied; Init's newborn check reads it on later calls.
        CalneNor.SavedData.SetString("babyType" + animalData.id, type.ToString());

        switch (_type)
        {
            case AnimalLifeTypes.Egg:
                // EggHatching marks that a hatch timer was already started for this id, so a
                // reload restores that timer instead of starting a new one.
                if (CalneNor.SavedData.GetInt("EggHatching" + animalData.id, 0) == 0)
                {
                    float hatchSeconds = 0f;
                    if (animalData.id < World.instance.timersEggHatch.Length)
                    {
                        // Ids without an entry hatch immediately with 0. For example, an entry of 120
                        // becomes 60 when noAds is set.
                        hatchSeconds = World.instance.timersEggHatch[animalData.id];

                        if (World.instance.noAds)
                        {
                            hatchSeconds /= 2f;
                        }
                    }

                    timer.SetTime(TimeSpan.FromSeconds(hatchSeconds), false, "EggStart" + animalData.id);
                    // The target time is stored as text and parsed back with DateTime.Parse on
                    // reload; both conversions use the current culture.
                    CalneNor.SavedData.SetString("Egg" + animalData.id, timer.targetTime.ToString());

                    CalneNor.SavedData.SetInt("EggHatching" + animalData.id, 1);
                }
                else
                {
                    string targetTimeS = CalneNor.SavedData.GetString("Egg" + animalData.id);
                    // The skip amount is read directly from PlayerPrefs, not from
                    // CalneNor.SavedData.
                    float skipValue = PlayerPrefs.GetFloat("EggSkipMinutes" + animalData.id, 0);
                    DateTime targetTime = DateTime.Parse(targetTimeS);

                    timer.Show();
                    timer.SetSkipMinutes(skipValue);
                    // Restored timers are set from the saved absolute target time rather than from
                    // a duration.
                    timer.SetTime(targetTime, true, "EggStart" + animalData.id);
                }
                break;
            case AnimalLifeTypes.Newborn:
                timer.Hide();
                World.instance.ActivateMilkBottleUI();

                break;
        }
    }

    void ChangeState(AnimalBabyState _state)
    {
        state = _state;

        // Saved on every change so Start can restore it.
        CalneNor.SavedData.SetInt("babyState" + animalData.id, (int)state);

        switch (type)
        {
            case AnimalLifeTypes.Newborn:
                switch (state)
                {
                    case AnimalBabyState.CanGrow:
                        // Icon 3 maps to MindBubbleType.GrowUp, which pulses and stays until
                        // hidden.
                        mindBubble.Show(3);
                        break;
                }

                break;
        }
    }

    public void OnTouch(DorvaraTouch _touch)
    {
        switch (type)
        {
            case AnimalLifeTypes.Egg:
                {

                    // While the hatch timer runs, a tap opens the watch-ad speed-up popup; taps
                    // only count in CanGrow.
                    if (!timer.IsDone() && state != AnimalBabyState.CanGrow)
                    {
                        World.instance.OpenWatchAdToSpeedUpPopUp(this);
                    }

                    switch (state)
                    {
                        case AnimalBabyState.CanGrow:
                            SoundController.instance.PlaySound(Sounds.EggCrack);

                            Instantiate(prefabFXEgg, transform.position, Quaternion.identity);

                            // The sound and effect play on every tap, but the counter rises at
                            // most once per 0.5 s cooldown. Update reacts to the new count.
                            if (tapToHatchCooldown <= 0.0f)
                            {
                                tapToHatchCooldown = 0.5f;
                                tapToHatchCounter++;
                                CalneNor.SavedData.SetInt("tapToHatchCounter" + animalData.id, tapToHatchCounter);
                            }
                            break;
                    }

                    break;
                }

            case AnimalLifeTypes.Newborn:
                {
                    switch (state)
                    {
                        case AnimalBabyState.CanGrow:
                            {

                                // Setting Adult and re-running Init spawns the adult and destroys
                                // this baby.
                                animalData.lifeType = AnimalLifeTypes.Adult;
                                Init(animalData);

                                // The FirstGiftCoins flag limits the 15-coin gift to the first
                                // time this branch runs.
                                if (CalneNor.SavedData.GetInt("FirstGiftCoins", 0) == 0)
                                {
                                    World.instance.CreateGift(GiftboxType.Coins, true, transform.position, 15);
                                    CalneNor.SavedData.SetInt("FirstGiftCoins", 1);
                                }
                                break;
                            }
                    }
                }
                break;
        }
    }

    void PlayStarEffect()
    {
        FXStarExplosion.Play();
    }

    void NewbornCanGrow()
    {
        ChangeState(AnimalBabyState.CanGrow);
        ChangeStatus(AnimalBabyStatus.Idle);
        // Clearing the feeding phase stops Update's countdown while CanGrow waits for a tap.
        eatState = AnimalBabyEatState.None;
    }

    /// <summary>
    /// Current spawn scale, grown from 0 to 1 in Update.
    /// </summary>
    float scale;
    /// <summary>
    /// Last tap count whose crack was applied, so ClickOnEgg runs once for each new count.
    /// </summary>
    int currentTap;
    /// <summary>
    /// Track entry of the egg's click animation, checked for completion so the clip can be
    /// replayed.
    /// </summary>
    Spine.TrackEntry eggJump;
    void Update()
    {

        if (scale < 1.0f)
        {
            scale += Time.deltaTime * 4.0f;
            if (scale >= 1.0f)
            {
                scale = 1.0f;
            }
            transform.localScale = Vector3.one * scale;
        }

        if (tapToHatchCooldown > 0.0f)
            tapToHatchCooldown -= Time.deltaTime;

        switch (type)
        {
            case AnimalLifeTypes.Egg:

                #region SET TIMER

                // Checked on every frame while the baby is an egg. Once the timer is done, the egg
                // switches to CanGrow and plays its click animation on a loop.
                if (timer.IsDone())
                {
                    timer.Hide();
                    eggJump = animator.PlayAnimation(GetAnimation(BabyAnimation.EggClick, 0), true);
                    ChangeState(AnimalBabyState.CanGrow);
                }

                SetMindBubblePos();

                #endregion

                if (state == AnimalBabyState.CanGrow)
                {
                    if (eggJump != null && eggJump.IsComplete)
                    {
                        // Replays the click clip once it has completed.
                        eggJump = animator.PlayAnimation(GetAnimation(BabyAnimation.EggClick, 0));
                    }
                    // With tapToHatchCount 3, the counts 1, 2 and 3 apply crack1, crack2 and
                    // crack3, each once.
                    if (tapToHatchCounter > 0 && tapToHatchCounter <= tapToHatchCount && currentTap != tapToHatchCounter)
                    {
                        ClickOnEgg();
                        currentTap = tapToHatchCounter;
                    }
                    // Reaching the count hatches the egg, so a count of 0 hatches on the first
                    // CanGrow frame. Init then takes the fresh-hatch branch because babyType is
                    // still "Egg".
                    if (tapToHatchCounter >= tapToHatchCount)
                    {
                        SoundController.instance.PlaySound(Sounds.EggHatch);
                        animalData.lifeType = AnimalLifeTypes.Newborn;
                        Init(animalData);


                        // Only a GrowUp bubble is hidden; the Communicate bubble that Init just
                        // showed for the hatch is left visible.
                        if (mindBubble.IsShowing() && mindBubble.bubleType == MindBubbleType.GrowUp)
                            mindBubble.Hide();
                    }
                }
                break;
            case AnimalLifeTypes.Newborn:
                SetMindBubblePos();
                switch (state)
                {
                    case AnimalBabyState.CanInteract:
                        {
                            if (eatState != AnimalBabyEatState.None)
                                eatStateTimer -= Time.deltaTime;

                            // With the phase at None the timer is frozen, and the switch has no
                            // None case, so nothing happens.
                            if (eatStateTimer <= 0.0f)
                            {

                                // For example, with feedToGrowCount 3 each feeding takes 6 s of
                                // eating, 2 s of EatEnd and a random sleep. The first two sleeps
                                // end Hungry and the third ends in CanGrow.
                                switch (eatState)
                                {
                                    case AnimalBabyEatState.Eating:
                                        animator.PlayAnimation(GetAnimation(BabyAnimation.BabyEatEnd));
                                        eatState = AnimalBabyEatState.EatingEnd;
                                        eatStateTimer = 2.0f;
                                        break;
                                    case AnimalBabyEatState.EatingEnd:
                                        // Tutorial mode skips sleep and lets the newborn grow
                                        // right after eating.
                                        if (World.tutorialMode)
                                        {
                                            NewbornCanGrow();
                                        }
                                        else
                                        {
                                            ChangeStatus(AnimalBabyStatus.Sleep);
                                        }
                                        break;
                                    case AnimalBabyEatState.Sleep:
                                        if (feedToGrowCounter < feedToGrowCount)
                                        {
                                            eatState = AnimalBabyEatState.None;
                                            ChangeStatus(AnimalBabyStatus.Hungry);
                                        }
                                        else
                                        {
                                            NewbornCanGrow();
                                        }

                                        break;
                                }
                            }
                        }

                        break;
                    case AnimalBabyState.ShowAffection:
                        //show affection when just hatched
                        {
                            affectionTimer += Time.deltaTime;
                            // After affectionTime seconds (3 by default), the newborn becomes
                            // interactive and hungry, which starts the feeding cycle.
                            if (affectionTimer > affectionTime)
                            {
                                ChangeState(AnimalBabyState.CanInteract);
                                ChangeStatus(AnimalBabyStatus.Hungry);

                                World.instance.ActivateMilkBottleUI();
                            }
                        }
                        break;
                }

                break;
        }
    }

    void SetMindBubblePos()
    {
        if (mindBubble.IsShowing())
        {
            // Renderer bounds are in world space; their height becomes the bubble's local y, at
            // least 2. For example, 1.4 gives 2 and 3.1 gives 3.1, and z -3 places the bubble in
            // front.
            var bounds = spine.GetComponent<MeshRenderer>().bounds;
            var y = bounds.size.y;
            mindBubble.transform.localPosition = new Vector3(0, Math.Max(2, y), -3);
        }
    }

    public virtual SpineAni GetAnimation(BabyAnimation anim, int index = -1)
    {
        // Every case returns null. Subclasses must override this to supply clips, since each
        // PlayAnimation and AddToPlaySequence call in this class passes the result.
        switch (anim)
        {
            case BabyAnimation.EggIdle:
                break;
            case BabyAnimation.EggClick:
                break;
            case BabyAnimation.EggHatch:
                break;
            case BabyAnimation.BabyEat:
                break;
            case BabyAnimation.BabyEatEnd:
                break;
            case BabyAnimation.BabyIdle:
                break;
            case BabyAnimation.BabySleep:
                break;
            case BabyAnimation.BabySleepEnd:
                break;
        }

        return null;
    }
}
