/*
 * Keeps one persistent SoundController that plays sound effects. A Sounds value indexes the sounds
 * array, so its entries must follow the enum's order, and most calls pick a random clip from the
 * entry. Plain one-shots go through the shared source with a random pitch between 0.95 and 1.05.
 * Spatial, delayed and looping sounds each get their own instance of prefabSound at the given x.
 * Looping sources are recorded in loopingSounds under an identifier so StopLoopSound can find and
 * destroy them.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CustomAudioSource
{
	public AudioSource src;
	public string identifier;
	public GameObject gameObject;
}

[System.Serializable]
public class Sound
{
	public string name;
	public AudioClip[] clips;
}

public class SoundController : MonoBehaviour
{
	public static SoundController instance;
	public AudioSource source;
	public GameObject prefabSound;
	public Sound[] sounds;
	public List<CustomAudioSource> loopingSounds;

	void Awake()
	{
		// A second controller removes only its own component, leaving the first one as instance.
		if(instance != null && instance != this)
		{
			Destroy(this);
			return;
		}

		instance = this;
		DontDestroyOnLoad(instance);
		loopingSounds = new List<CustomAudioSource>();
	}

	public void StopLoopSound(Sounds sound)
	{
		string id = sound.ToString();
		CustomAudioSource toRemove = null;
		// Only the first entry with the identifier is removed; the break also leaves the foreach
		// at once, since carrying on after Remove would make the enumerator throw.
		foreach(var customSource in loopingSounds)
		{
			if(customSource.identifier == id)
			{
				loopingSounds.Remove(customSource);
				toRemove = customSource;
				break;
			}
		}
		if(toRemove != null)
		{
			Destroy(toRemove.src.gameObject);
			Destroy(toRemove.gameObject);
		}
	}

	public void StopLoopSound(AudioSource src)
	{
		// Same removal matched by source; the source is stopped and muted before its object is
		// destroyed.
		CustomAudioSource toRemove = null;
		foreach(var customSource in loopingSounds)
		{
			if(customSource.src == src)
			{
				loopingSounds.Remove(customSource);
				src.Stop();
				src.volume = 0;
				toRemove = customSource;
				break;
			}
		}
		if(toRemove != null)
		{
			Destroy(toRemove.src.gameObject);
			Destroy(toRemove.gameObject);
		}
	}

	public AudioSource PlayLoopSound(Sounds sound, bool isSpatial = false, float positionX = 0, float _volume = 1, float customPitch = -1)
	{
		AudioClip soundToPlay = sounds[(int)sound].clips[Random.Range(0, sounds[(int)sound].clips.Length)];
		AudioSource ins = Instantiate<GameObject>(prefabSound, new Vector3(positionX, 2.2f, -6), Quaternion.identity).GetComponent<AudioSource>();
		ins.gameObject.GetComponent<SoundSource>().enabled = false;
		// A pitch of -1 means a random pitch; any other value is used as given.
		if(customPitch == -1)
		{
			ins.pitch = Random.Range(.95f, 1.05f);
		}
		else
		{
			ins.pitch = customPitch;
		}
		ins.clip = soundToPlay;
		ins.Play();
		ins.loop = true;
		ins.volume = _volume;
		
		CustomAudioSource customAudioSource = new CustomAudioSource();
		customAudioSource.src = ins;
		customAudioSource.identifier = sound.ToString();
		loopingSounds.Add(customAudioSource);
		return ins;
	}

	public AudioSource PlayLoopSound(AudioClip clip, bool isSpatial = false, float positionX = 0, float _volume = 1, float customPitch = -1)
	{
		AudioClip soundToPlay = clip;
		AudioSource ins = Instantiate<GameObject>(prefabSound, new Vector3(positionX, 2.2f, -6), Quaternion.identity).GetComponent<AudioSource>();
		ins.gameObject.GetComponent<SoundSource>().enabled = false;
		if(customPitch == -1)
		{
			ins.pitch = Random.Range(.95f, 1.05f);
		}
		else
		{
			ins.pitch = customPitch;
		}
		ins.clip = soundToPlay;
		ins.Play();
		ins.loop = true;
		ins.volume = _volume;

		CustomAudioSource customAudioSource = new CustomAudioSource();
		customAudioSource.src = ins;
		// Keyed by clip.ToString(); pass the returned source to StopLoopSound to end it.
		customAudioSource.identifier = clip.ToString();
		loopingSounds.Add(customAudioSource);
		return ins;
	}

	public AudioSource PlaySound(AudioClip clip, bool isSpatial = false, float positionX = 0)
	{
		source.pitch = Random.Range(.95f, 1.05f);
		source.PlayOneShot(clip);
		return source;
	}

	public AudioSource PlaySound(AudioClip[] clips, bool isSpatial = false, float positionX = 0)
	{
		// weird fix to overlapping sounds on iOS, just adding a small tweak
		source.pitch = Random.Range(.95f, 1.05f);
		source.PlayOneShot(clips[Random.Range(0, clips.Length)]);
		return source;
	}

	public void PlaySoundCustomPitch(AudioClip clip, float _customPitch, float delay = 0, float positionX = 0)
	{
		AudioSource ins = Instantiate<GameObject>(prefabSound, new Vector3(positionX, 2.2f, -6), Quaternion.identity).GetComponent<AudioSource>();
		ins.pitch = _customPitch;
		ins.clip = clip;	
		// Only a source played at once is marked canDestroy; a delayed one is not.
		if(delay > 0)
			ins.PlayDelayed(delay);
		else
		{
			ins.Play();
			ins.GetComponent<SoundSource>().canDestroy = true;
		}
	}

	public void PlaySoundCustomPitch(Sounds sound, float _customPitch = 1)
	{
		// Always plays the entry's first clip, and the custom pitch stays on the shared source
		// until the next call that sets it.
		source.pitch = _customPitch;
		source.PlayOneShot(sounds[(int)sound].clips[0], 1);
	}

	public AudioSource PlaySound(Sounds sound, float volume = 1, bool isSpatial = false, float positionX = 0, float delay = 0)
	{ 
		// Volume is not applied in the spatial branch, and delay is not applied in the
		// shared-source branch.
		if(isSpatial)
		{
			AudioSource ins = Instantiate<GameObject>(prefabSound, new Vector3(positionX, 2.2f, -6), Quaternion.identity).GetComponent<AudioSource>();
			ins.pitch = Random.Range(.95f, 1.05f);
			ins.clip = sounds[(int)sound].clips[Random.Range(0, sounds[(int)sound].clips.Length)];
			if(delay > 0)
				ins.PlayDelayed(delay);
			else
			{
				ins.Play();
				ins.GetComponent<SoundSource>().canDestroy = true;
			}
			return ins;
		}

		// weird fix to overlapping sounds on iOS, just adding a small tweak
		source.pitch = Random.Range(.95f, 1.05f);
		source.PlayOneShot(sounds[(int)sound].clips[Random.Range(0, sounds[(int)sound].clips.Length)], volume);
		return source;
	}
}
