/*
 * Gives a spectator unicorn a random skin, sets its RGB tint to zero, and bobs it up and down each
 * frame along a curve, with speed and height drawn once per instance. Update does nothing until
 * Initialize has run from Start.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class BobbingUnicornSpectator : MonoBehaviour {
    public SkeletonAnimation skeletonAnimation;
    public AnimationCurve bobbingCurve;

    public float minSpeed;
    public float maxSpeed;

    public float minHeight;
    public float maxHeight;

    float bobbingSpeed;
    float bobbingHeight;
    bool initialized = false;
    float timer = 0;

    // Use this for initialization
    void Start () {
        Initialize();
    }

    void Initialize()
    {
        skeletonAnimation.Initialize(false);
        // Integer Random.Range excludes its max, so the cast picks a value from 0 to 10.
        skeletonAnimation.Skeleton.SetSkin(AnimalData.GetUnicornTypesToString((UnicornTypes)Random.Range(0, 11), true));
        skeletonAnimation.Skeleton.SetSlotsToSetupPose();

        skeletonAnimation.AnimationState.Apply(skeletonAnimation.Skeleton);

        skeletonAnimation.skeleton.R = 0f;
        skeletonAnimation.skeleton.G = 0f;
        skeletonAnimation.skeleton.B = 0f;

        bobbingSpeed = Random.Range(minSpeed, maxSpeed);
        bobbingHeight = Random.Range(minHeight, maxHeight);

        initialized = true;
    }

	// Update is called once per frame
	void Update () {
        if (!initialized)
            return;

        timer += Time.deltaTime * bobbingSpeed;
        // A curve value of 0.75 gives (0.75 - 0.5) * 2 = 0.5, which moves the unicorn up 0.5 ×
        // bobbingHeight units per second.
        transform.position += new Vector3(0, (bobbingCurve.Evaluate(timer) - 0.5f) * 2 * Time.deltaTime * bobbingHeight);
    }
}
