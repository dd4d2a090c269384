/*
 * Plays the garden, room and beach music groups together, on an object that survives scene loads.
 * FadeIn and FadeOut each stop any running fade before starting a new one. Both do nothing while
 * the object is inactive. A fade lasts one second of frames and moves every source's volume by
 * that frame's deltaTime, bounded by the group's configured Volume.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainGameMusic : MonoBehaviour
{
    [SerializeField]
    private MusicAndVolume gardenMusic;
    [SerializeField]
    private MusicAndVolume roomMusic;
    [SerializeField]
    private MusicAndVolume beachMusic;
    WaitForEndOfFrame frame = new WaitForEndOfFrame();

    List<MusicAndVolume> allSources = new List<MusicAndVolume>();

    void Awake()
    {
        allSources.Add(gardenMusic);
        allSources.Add(roomMusic);
        allSources.Add(beachMusic);
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// MusicController activates this object before calling FadeIn, so the activeSelf check passes
    /// from that path.
    /// </summary>
    public void FadeIn()
    {
        if(gameObject.activeSelf)
        {
            StopAllCoroutines();
            StartCoroutine(FadeInRoutine());
        }
    }

    public void FadeOut()
    {
        if(gameObject.activeSelf)
        {
            StopAllCoroutines();
            StartCoroutine(FadeOutRoutine());
        }
    }

    /// <summary>
    /// Sets every beach source to a fixed 0.3. ResetBeachMusicVolume puts them back to the group's
    /// Volume.
    /// </summary>
    public void DecreaseBeachMusicVolume()
    {
        for(int i = 0; i < beachMusic.Sources.Count; i ++)
        {
            beachMusic.Sources[i].volume = 0.3f;
        }
    }

    public void ResetBeachMusicVolume()
    {
        for (int i = 0; i < beachMusic.Sources.Count; i++)
        {
            beachMusic.Sources[i].volume = beachMusic.Volume;
        }
    }

    IEnumerator FadeInRoutine()
    {
        float timer = 0f;

        for(int i = 0; i < allSources.Count; i ++)
        {
            for(int k = 0; k < allSources[i].Sources.Count; k ++)
            {
                // Every source restarts from silence. For example, a group with Volume 0.5 reaches
                // it after about 0.5 seconds and then stays capped.
                allSources[i].Sources[k].volume = 0;
                allSources[i].Sources[k].Play();
            }
        }
        while (timer < 1)
        {
            timer += Time.deltaTime;
            if (timer > 1)
            {
                timer = 1;
            }

            for(int i = 0; i < allSources.Count; i ++)
            {
                for (int k = 0; k < allSources[i].Sources.Count; k++)
                {
                    allSources[i].Sources[k].volume = Mathf.Clamp(
                        allSources[i].Sources[k].volume + Time.deltaTime, 0f, 
                        allSources[i].Volume);
                }
            }

            yield return frame;
        }
    }

    IEnumerator FadeOutRoutine()
    {
       
        float timer = 0f;

        while (timer < 1)
        {
            timer += Time.deltaTime;
            if (timer > 1)
            {
                timer = 1;
            }

            for (int i = 0; i < allSources.Count; i++)
            {
                for (int k = 0; k < allSources[i].Sources.Count; k++)
                {
                    // A source is lowered by deltaTime each frame for one second. Starting volumes
                    // up to 1 reach 0 before the stop.
                    allSources[i].Sources[k].volume = Mathf.Clamp(allSources[i].Sources[k].volume - Time.deltaTime, 0f, 
                        allSources[i].Volume);
                }
            }

            yield return frame;
        }

        for (int i = 0; i < allSources.Count; i++)
        {
            for (int k = 0; k < allSources[i].Sources.Count; k++)
            {
                // After stopping, each volume is restored to its group level, so the next play
                // isn't left silent.
                allSources[i].Sources[k].Stop();
                allSources[i].Sources[k].volume = allSources[i].Volume;
            }
        }
    }
}
