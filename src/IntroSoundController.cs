/*
 * Plays the intro clip through the assigned audio source, replacing its clip.
 */
using UnityEngine;

public class IntroSoundController : MonoBehaviour 
{
	public AudioSource audioPlayer;
	public AudioClip intro;
	
	public void PlayIntroSound()
	{
		audioPlayer.clip = intro;
		audioPlayer.Play();
	}
}
