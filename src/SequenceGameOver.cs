/*
 * Game-over popup that scales in from zero and shows the run's coins and score against the saved
 * best. It shows the gift and its rotating light only when a gift was collected. Back and Retry
 * hand the choice to SequenceController through its flags, then remove the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class SequenceGameOver : MonoBehaviour 
{
	float scale;
	float velocity;
	public float smoothTime = 0.2f;
	public Text textCoins;
	public Text textScore;
	public Text textBestScore;
	public Transform purpleLight;
	public float purpleLightSpeed;
	public GameObject giftGO;

	void Awake()
	{
		// scale starts at 0, so the popup is invisible until SmoothDamp grows it toward 1.
		transform.localScale = Vector3.one * scale;
	}

	// Use this for initialization
	void Start()
	{
		textCoins.text = SequenceController.instance.coinsCollected.ToString();
		int score = SequenceController.instance.score;
		textScore.text = score.ToString("0");
		// Best is read before it is updated, so a new record still shows the previous best on this
		// popup.
		textBestScore.text = "Best: " + CalneNor.SavedData.GetInt("SequenceHighscore", 0);
		giftGO.SetActive(SequenceController.instance.giftCollected);
		purpleLight.gameObject.SetActive(SequenceController.instance.giftCollected);
		if(score > CalneNor.SavedData.GetInt("SequenceHighscore", 0))
			CalneNor.SavedData.SetInt("SequenceHighscore", score);
	}

	// Update is called once per frame
	void Update()
	{
		purpleLight.eulerAngles = new Vector3(0, 0, purpleLight.eulerAngles.z + Time.deltaTime * purpleLightSpeed);
		scale = Mathf.SmoothDamp(scale, 1, ref velocity, smoothTime);
		transform.localScale = Vector3.one * scale;
	}

	public void Back()
	{
		SequenceController.instance.goBack = true;
		Destroy(gameObject);
	}

	public void Retry()
	{
		SequenceController.instance.retry = true;
		Destroy(gameObject);
	}
}
