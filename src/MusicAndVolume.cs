using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A group of room music sources and the level they fade up to.
/// </summary>
[System.Serializable]
public class MusicAndVolume
{
    public List<AudioSource> Sources = new List<AudioSource>();
    public float Volume = 1;
}
