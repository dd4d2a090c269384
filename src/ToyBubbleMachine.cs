/*
 * Runs a bubble machine that blows a bubble around the equipped animal and floats it away.
 * Equipping parents the animal to toySnapPosition. The active animation then runs while a bubble
 * grows there over time. The "bubbleUp" animation event picks a flight curve and a direction.
 * After that, EquipedUpdate moves toySnapPosition along that path, which carries the animal too,
 * until the flight time ends or enough taps have landed. EndRemove then pops the bubble, frees the
 * animal and puts the snap point back at its stored start.
 */
using System.Collections;
using UnityEngine;
public class ToyBubbleMachine : ToyBase
{
    [Header("Bubble Machine")]
    public BubbleMachineAnimList animList;
    public GameObject bubbleObject;
    public GameObject bubbleEffect;

    public float flyingTime;
    public AnimationCurve[] flyingCurves;

    public float height;
    public float length;
    [SerializeField]
    float zPos;

    /// <summary>
    /// The number of taps on the equipped toy that pops the bubble early.
    /// </summary>
    public int popCount;

    int popCounter;

    Vector3 snapPositionStart;

    bool bubbleIsReady;
    float flyingTimer;
    int selectedCurve;

    Transform bubble;

    AudioSource src;
    public override void Awake()
    {
        base.Awake();
        // The start of the snap point is saved, because FloatAway moves toySnapPosition itself and
        // EndRemove must put it back.
        snapPositionStart = toySnapPosition.position;
        animList.skeleton.Initialize(false);
        animController = animList.Init();

        animController.skeletonAnimation.AnimationState.Event += HandleEvent;

        StopToyAnimation();
    }

    public override void StopToyAnimation()
    {
        animController.PlayAnimation(animList.idles.RandomAnim(false), true, Direction.Neutral);
        popCounter = 0;
    }

    public override void BeginToyAnimation()
    {
        animController.PlayAnimation(animList.actives.RandomAnim(false), false, Direction.Neutral);
        // Grows a new bubble alongside the active animation.
        BlowBubble(1.6667f);
    }

    public override void BeginEquip(GameObject obj)
    {
        // The animal's sphere collider is turned off before the base equip, then the animal is
        // parented to the snap point so it moves with the bubble.
        animal.sphereCollider.enabled = false;
        base.BeginEquip(obj);

        animalGameObject.transform.SetParent(toySnapPosition);
        animal.SetState(AnimalState.InToy);
    }

    public override void EndEquip()
    {
        base.EndEquip();

        BeginToyAnimation();
        BeginAnimalAnimation();
    }

    /// <summary>
    /// Does not call the base EndRemove. It releases the animal itself: it pops the bubble, sets
    /// the animal mid-air with gravity and a cooldown, re-enables its colliders, clears the
    /// references, resets the flight flag and snap point, and turns hover back on.
    /// </summary>
    public override void EndRemove()
    {
        PopBubble();
        state = ToyState.Removed;
        animal = animalGameObject.GetComponent<BaseAnimalBehaviour>();
        animalGameObject.transform.SetParent(World.instance.gameParent, true);
        animalGameObject.transform.eulerAngles = new Vector3(0, 0, 0);
        animal.SetState(AnimalState.MidAir);
        animal.coolDownTimer.StartTimer(this.gameObject);
        animalGameObject.GetComponent<SphereCollider>().enabled = true;
        Rigidbody rb = animalGameObject.GetComponent<Rigidbody>();
        rb.useGravity = true;
        rb.isKinematic = false;

        animal.sphereCollider.enabled = true;

        animalGameObject = null;
        animal = null;
        bubbleIsReady = false;

        toySnapPosition.position = snapPositionStart;
        hoverFeedback.canHover = true;
        hoverFeedback.GetComponent<Collider2D>().enabled = true;
    }

    public override void BeginRemove()
    {
        
    }

    private void BlowBubble(float time)
    {
        // The bubble is parented to the snap point, so it follows the flight path along with the
        // animal.
        bubble = Instantiate(bubbleObject, toySnapPosition).transform;

        StartCoroutine(GrowBubble(bubble, time));


    }

    /// <summary>
    /// The scale is lerped from zero with the raw timer as t. Lerp clamps t at 1, so the full size
    /// is reached after one second and then held until time runs out. For example, with a prefab
    /// scale of 1, the target is 2 - 1 = 1. The loop stops early if the bubble is destroyed, and
    /// the rising loop sound starts only if it survived.
    /// </summary>
    IEnumerator GrowBubble(Transform bubbleTransform, float time)
    {
        SoundController.instance.PlaySound(Sounds.BubbleMachineBlow, 1, isSpatial: true, positionX: bubbleTransform.position.x);

        Vector3 targetScale = Vector3.one * 2 - bubbleTransform.localScale;
        float timer = 0;
        while(timer < time && bubbleTransform != null)
        {
            bubbleTransform.localScale = Vector3.Lerp(Vector3.zero, targetScale, timer);
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        if(bubbleTransform != null)
        {
            bubbleTransform.localScale = targetScale;
            src = SoundController.instance.PlayLoopSound(Sounds.BubbleMachineRise, true, bubbleTransform.position.x);
        }

    }

    /// <summary>
    /// Besides removing the bubble, this spawns the pop effect and sound at the snap point, stops
    /// and destroys the rising loop's source if it has one, and clears the tap count.
    /// </summary>
    private void PopBubble()
    {

        Destroy(bubble.gameObject);
        GameObject.Instantiate(bubbleEffect, toySnapPosition.position, Quaternion.identity);
        SoundController.instance.PlaySound(Sounds.BubbleMachinePop, 1, isSpatial: true, positionX: toySnapPosition.position.x);
        if (src != null)
        {
            src.Stop();


 
            Destroy(src.gameObject);
        }

        popCounter = 0;
    }

    void HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        if(e.Data.Name == "bubbleUp")
        {
            animController.PlayAnimation(animList.idles.RandomAnim(false), true, Direction.Neutral);
            selectedCurve = Random.Range(0, flyingCurves.Length);
            // A path that would carry the bubble past the right wall always goes left (-1).
            // Otherwise a coin flip picks -1 or 1.
            dir = (snapPositionStart.x + length > World.instance.rightWall.position.x || UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1);
            bubbleIsReady = true;
            flyingTimer = 0;
        }
    }

    private void BeginAnimalAnimation()
    {
        animal.PlayAnimation(Animations.Idle, true, Direction.Right, false, false);
    }

    /// <summary>
    /// Flight only advances after the "bubbleUp" event sets bubbleIsReady. Either running out of
    /// flight time or reaching popCount taps ends the ride through EndRemove.
    /// </summary>
    public override void EquipedUpdate()
    {
        if(bubbleIsReady)
        {
            flyingTimer += Time.deltaTime;
            FloatAway(flyingTimer / flyingTime);
            if(flyingTimer>= flyingTime)
            {
                EndRemove();
            }
            else if(popCounter >= popCount)
            {
                EndRemove();
            }
        }
    }
    int dir;

    /// <summary>
    /// Offsets from the stored start, using progress from 0 to 1. y follows the chosen curve scaled
    /// by height, x moves linearly to dir times length, and z moves to zPos. For example, progress
    /// 0.5 with length 4 and dir -1 gives x = -2.
    /// </summary>
    private void FloatAway(float progress)
    {
        float offsetY = flyingCurves[selectedCurve].Evaluate(progress) * height;
        float offsetX = dir * progress * length;
        float offsetZ = zPos * progress;
        toySnapPosition.position = snapPositionStart + new Vector3(offsetX, offsetY, offsetZ);
    }

    public override void OnTouch(DorvaraTouch _touch)
    {
        base.OnTouch(_touch);
        // Only taps made while an animal is equipped count toward popping.
        if(state == ToyState.Equipped)
        {
            popCounter++;
        }
    }
}
