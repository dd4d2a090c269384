/*
 * Slides an obstacle vertically without calling the base Init, so its child gets no random tilt.
 */
using UnityEngine;

public class SlidingObstacle : ObstacleInitialization
{
    public AnimationCurve curve;
    float slidingDistance;
    float slidingSpeed;
    float timer;
    bool initialized;

    public override void Init()
    {
        slidingSpeed = Random.Range(0.2f, 1f);
        slidingDistance = Random.Range(0.5f, 3);
        initialized = true;
    }

    private void Update()
    {
        if (!initialized)
        {
            return;
        }
        timer += Time.deltaTime * slidingSpeed;
        // Vertical velocity is (curve - 0.5) * 2 * slidingDistance: a curve value of 0.5 holds
        // still, 1 moves up and 0 moves down at slidingDistance units per second.
        transform.position += new Vector3(0, (curve.Evaluate(timer) - 0.5f) * 2 * Time.deltaTime * slidingDistance);
    }
}
