/*
 * Switches one game-list entry between playable and locked states. While the entry is locked, an
 * overlay click handler is turned on so taps reach OnClickInactive, which plays the optional scale
 * and color feedback and the not-enough sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameListGame : MonoBehaviour
{
	public Sprite animalImage;
	public Sprite animalEggImage;
	public Sprite animalImageIAP;
	public Sprite animalEggImageIAP;
	public CanvasGroup	animal;
	public CanvasGroup	animalEgg;
	public CanvasGroup	play;
	public CanvasGroup	background;

	public LerpScale	inactiveScaleFeedback;
	public LerpColor	inactiveColorFeedback;
	public CanvasGroup	inactiveClickHandler;

	public void OnClickInactive()
	{
		if (inactiveScaleFeedback != null)
		{
			inactiveScaleFeedback.StartLerp();
		}

		if (inactiveColorFeedback != null)
		{
			inactiveColorFeedback.StartLerp();
		}

		SoundController.instance.PlaySound(Sounds.NotEnough);
	}

	public void Disable(bool showEgg = true)
	{
		animal.interactable = false;
		play.interactable = false;
		background.interactable = false;
		// showEgg decides whether a locked entry shows its egg image or nothing.
		animalEgg.gameObject.SetActive(showEgg);
		animalEgg.interactable = false;
		animal.gameObject.SetActive(false);
		// Turning on the overlay is what routes taps on a locked entry to OnClickInactive.
		inactiveClickHandler.interactable = true;
		inactiveClickHandler.gameObject.SetActive(true);
	}

	public void Enable()
	{
		animal.interactable = true;
		play.interactable = true;
		background.interactable = true;
		animalEgg.gameObject.SetActive(false);
		animalEgg.interactable = false;
		animal.gameObject.SetActive(true);
		inactiveClickHandler.interactable = false;
		inactiveClickHandler.gameObject.SetActive(false);
	}
}
