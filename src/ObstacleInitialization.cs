/*
 * Gives the child transform a random tilt between 0 and 180 degrees.
 */
using UnityEngine;

public class ObstacleInitialization : MonoBehaviour
{
    public Transform child;
    public virtual void Init()
    {
        child.rotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(0f, 180f));
    }
}
