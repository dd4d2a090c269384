/*
 * Shows progress toward the next trophy as an animal marker on a bar 977 units wide, split into
 * one step per level that trophy needs. InitTrophy reads the saved trophy level and the
 * controller's trophieLevels and trophieSteps through BasketballGameController.instance, moves the
 * trophy icon to the bar's end and draws tick marks; when all trophies are earned it deactivates
 * its object and clears isActive. MoveToNewPos then advances the marker one step over one second
 * in Update, and Restart puts both images back at the positions captured in Start before rerunning
 * InitTrophy.
 */
using UnityEngine;
using UnityEngine.UI;
using CalneNor;

public class BasketballProgress : MonoBehaviour {

	public Transform stepPlaceholder;

	public GameObject step;

	public Sprite[] trophies;

	public Image animalImage;

	public Image trophyImage;

	public ProgresState state;

	public bool isActive;

	public const float progressBarWidth = 977;

    float moveTime = 1f;

    public float moveDist = 0;

	private const float defaultTrophyHeight = 83f;

	Vector3 animalInitialPos;

	Vector3 trophyInitialPos;

	Vector3 animalStartPos;

	Vector3 animalEndPos;

	Vector3 trophyEndPos;

	float moveTimer;

	Image[] steps;

	int trophyLevel;

	public void Start(){

		animalInitialPos = animalImage.rectTransform.localPosition;
		trophyInitialPos = trophyImage.rectTransform.localPosition;


	}

	void InitPositions(){

		animalStartPos = animalImage.rectTransform.localPosition;

		animalEndPos = animalStartPos;

		// Advances one step, e.g. 977 / 5 = 195.4 units when the trophy needs five levels.
		animalEndPos.x += progressBarWidth / BasketballGameController.instance.trophieSteps[trophyLevel];

	}

	public void Restart(){

		animalImage.rectTransform.localPosition = animalInitialPos;
		trophyImage.rectTransform.localPosition = trophyInitialPos;

		InitTrophy ();
	}

	/// <summary>
	/// Each call moves the trophy image right by the full bar width from wherever it is, so Restart
	/// resets it first. Only the first unowned trophy does this, and the sprite and step count come
	/// from trophyLevel, not from the loop.
	/// </summary>
	public void InitTrophy(){

		trophyLevel = SavedData.GetInt ("trophieLevel", 0);

		if (trophyLevel >= trophies.Length) {

			trophyImage.gameObject.SetActive (false);

			gameObject.SetActive (false);

			isActive = false;

			return;
		}

		isActive = true;

		foreach (int l in BasketballGameController.instance.trophieLevels) {

			int ownTrophy = SavedData.GetInt ("trophie" + l +"owned", 0);

			if (ownTrophy != 1) {

				trophyEndPos = trophyImage.rectTransform.localPosition;

				trophyEndPos.x += progressBarWidth;

				trophyImage.rectTransform.localPosition = trophyEndPos;

				SetTrophyImage (trophies [trophyLevel]);

				InitSteps ();

				break;
			}
		}

	}

	/// <summary>
	/// Removes old ticks, then places steps - 1 ticks between the ends; with 4 steps of 244.25 they
	/// sit at 244.25, 488.5 and 732.75.
	/// </summary>
	void InitSteps(){

		foreach (Transform child in stepPlaceholder) {
			GameObject.Destroy(child.gameObject);
		}
       
        Vector3 pos;
        int steps = BasketballGameController.instance.trophieSteps[trophyLevel];
        float stepSize = progressBarWidth / steps;
		
		for(int i = 0; i < steps - 1; i++){

			GameObject _step = Instantiate (step, stepPlaceholder);
			pos = _step.GetComponent<Image> ().rectTransform.localPosition;
			pos.x += stepSize * (i + 1);
			_step.GetComponent<Image> ().rectTransform.localPosition = pos;
		}
	}

	void SetTrophyImage(Sprite _image){

		float ratio = defaultTrophyHeight / _image.rect.height;

		trophyImage.sprite = _image;

	}

	public void MoveToNewPos(){

		if (!isActive) {

			return;

		}
		InitPositions ();
		moveTimer = 0;

		state = ProgresState.Moving;

	}

	void MoveComplete(){

		moveTimer = 0;
		state = ProgresState.InPlace;

	}

	void Update(){

		switch (state) {

		    case ProgresState.Moving:

                moveTimer += Time.deltaTime;

                // moveTime is 1, so moveTimer serves directly as the Lerp fraction.
                animalImage.rectTransform.localPosition
                        = Vector3.Lerp(animalStartPos, animalEndPos, moveTimer);

                if (moveTimer >= moveTime) {
                    MoveComplete();
                }

                break;

		}
	}

}
