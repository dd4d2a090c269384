/*
 * After the base random tilt, spins the child around z at a random 10 to 30 degrees per second.
 * Nothing moves until Init runs.
 */
using UnityEngine;

public class RotatingObstacleInitialization : ObstacleInitialization
{
    float rotationSpeed;
    bool initialized;

    public override void Init()
    {
        base.Init();
        rotationSpeed = Random.Range(10f, 30f);
        initialized = true;
    }

    private void Update()
    {
        if (!initialized)
        {
            return;
        }
        if(child != null)
        {
            child.Rotate(0, 0, rotationSpeed * Time.deltaTime);
        }
    }
}
