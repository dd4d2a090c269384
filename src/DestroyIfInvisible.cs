/*
 * Destroys its game object once no camera renders it anymore.
 */
using UnityEngine;

public class DestroyIfInvisible : MonoBehaviour
{
    void OnBecameInvisible()
    {
        Destroy(this.gameObject);
    }
}
