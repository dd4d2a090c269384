// Stand-in for the vendor SDK's WJSound2D: plays effects on the AudioSource of the WJSound2D in the scene.
using UnityEngine;

public class WJSound2D : MonoBehaviour
{
    static WJSound2D instance;

    void Awake()
    {
        instance = this;
    }

    // The last argument is a delay in seconds (the launcher passes 0).
    public static void PlayEffect(AudioClip clip, bool loop, float volume, float delay)
    {
        if (instance == null)
        {
            instance = FindObjectOfType<WJSound2D>();
            if (instance == null)
            {
                return;
            }
        }
        AudioSource source = instance.GetComponent<AudioSource>();
        if (source == null)
        {
            source = instance.gameObject.AddComponent<AudioSource>();
        }
        source.clip = clip;
        source.loop = loop;
        source.volume = volume;
        source.PlayDelayed(delay);
    }
}
