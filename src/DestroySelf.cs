/*
 * Counts timer down each frame and destroys the game object at zero.
 */
using UnityEngine;

public class DestroySelf : MonoBehaviour
{
    public float timer = 1f;
    
    void Update()
    {
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            Destroy(this.gameObject);
        }
    }
}
