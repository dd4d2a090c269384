/*
 * Destroys its GameObject once the AudioSource stops, but only after it has been seen playing at
 * least once.
 */
using UnityEngine;

public class SoundSource : MonoBehaviour
{
    public AudioSource source;

    public bool canDestroy = false;

    void Update()
    {
        if (!source.isPlaying)
        {
            if (canDestroy)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            canDestroy = true;
        }
    }
}
