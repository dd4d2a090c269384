/*
 * Runs a bathtub toy whose Spine animation drives its particle effects. When an animal finishes
 * equipping, the toy plays a random one-shot active animation, and the toy's time-in-toy is set to
 * that animation's length. Animation events spawn or stop the water and shampoo particles.
 * Removing the animal returns the toy to a looping idle and clears any spawned effects.
 */
using UnityEngine;
using Spine.Unity;

public class ToyBathtub : ToyBase
{
    [Header("Bathtub")]
    public BathtubAnimList animList;

    public GameObject waterParticles;
    public GameObject shampooParticles;

    public Transform waterPivot;
    public Transform shampooPivot;

    private ParticleSystem shampoo;
    private ParticleSystem water;

    /// <summary>
    /// The skeleton is initialised and the event handler subscribed before StopToyAnimation runs,
    /// because that call plays an animation through the controller.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        animList.skeleton.Initialize(false);
        animController = animList.Init();
        animController.skeletonAnimation.AnimationState.Event += HandleEvent;
        StopToyAnimation();
    }

    /// <summary>
    /// Loops a random idle and destroys the particle instance parented under each pivot, if there
    /// is one, so a fresh one can be spawned next time.
    /// </summary>
    public override void StopToyAnimation()
    {
        animController.PlayAnimation(animList.idles.RandomAnim(false), true, Direction.Neutral);
        
        if (waterPivot.childCount > 0)
            Destroy(waterPivot.GetChild(0).gameObject);
        if (shampooPivot.childCount > 0)
            Destroy(shampooPivot.GetChild(0).gameObject);
    }

    public override void EndEquip()
    {
        base.EndEquip();
       
        BeginToyAnimation();
        BeginAnimalAnimation();
    }

    private void BeginAnimalAnimation()
    {
        animal.PlayAnimation(Animations.Idle, true, Direction.Right, false, true);
    }

    public override void BeginToyAnimation()
    {
        SoundController.instance.PlaySound(Sounds.Bathtub, 1, isSpatial: true, positionX: transform.position.x);
        SpineAni active = animList.actives.RandomAnim(false);
        animController.PlayAnimation(active, false, Direction.Neutral);
        // The time in the toy is the length of the animation just played.
        timeInToy = active.referenceAnimation.Animation.Duration;
    }

    public override void EndRemove()
    {
        base.EndRemove();

        StopToyAnimation();
    }

    /// <summary>
    /// A start event instantiates the particle prefab as a child of its pivot. An end event calls
    /// Stop(true), which stops emission on it and its children but leaves the object alive until
    /// StopToyAnimation destroys it.
    /// </summary>
    void HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "shampooParticleStart")
            shampoo = GameObject.Instantiate(shampooParticles, shampooPivot.position, shampooPivot.rotation, shampooPivot).GetComponent<ParticleSystem>();
        else if (e.Data.Name == "shampooParticleEnd")
            shampoo.Stop(true);

        if (e.Data.Name == "waterParticleStart")
            water = GameObject.Instantiate(waterParticles, waterPivot.position, waterPivot.rotation, waterPivot).GetComponent<ParticleSystem>();
        else if (e.Data.Name == "waterParticleEnd")
            water.Stop(true);

    }
}
