/*
 * Game-over popup that reads the finished run from the controller's instance. It shows coins,
 * score and the saved best, and shows the gift and its rotating light only when a gift was
 * collected. It grows from zero scale to full size with SmoothDamp and spins the light every
 * frame. Back and Retry set the controller's flags and destroy the popup.
 */
using CalneNor;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class JumperGameOverV2 : MonoBehaviour
{
    private float scale;
    private float velocity;
    public float smoothTime = 0.2f;
    public Text textCoins;
    public Text textScore;
    public Text textBestScore;
    public Transform purpleLight;
    public float purpleLightSpeed;

    // Only for showing
    public GameObject giftGO;
   
    void Awake()
    {
        // scale starts at 0, so the popup is invisible until Update grows it.
        transform.localScale = Vector3.one * scale;
    }

    void Start()
    {
        textCoins.text = JumperControllerV2.instance.coinsCollected.ToString();
        int score = JumperControllerV2.instance.gridTotalIndex - 7;
        textScore.text = score.ToString();
        // The best shown is read before the new score is saved, so it is the previous best.
        textBestScore.text = "Best: "+ SavedData.GetInt("JumperHighscoreV2");
        giftGO.SetActive(JumperControllerV2.instance.giftCollected);
        purpleLight.gameObject.SetActive(JumperControllerV2.instance.giftCollected);
        if (score > SavedData.GetInt("JumperHighscoreV2"))
        {
            SavedData.SetInt("JumperHighscoreV2", score);
        }
    }

    // Update is called once per frame
    void Update()
    {
        purpleLight.eulerAngles = new Vector3(0, 0, purpleLight.eulerAngles.z + Time.deltaTime * purpleLightSpeed);
        // Eases the popup toward full size over about smoothTime seconds.
        scale = Mathf.SmoothDamp(scale, 1, ref velocity, smoothTime);
        transform.localScale = Vector3.one * scale;
    }

    public void Back()
    {
        JumperControllerV2.instance.goBack = true;
        Destroy(gameObject);
    }

    public void Retry()
    {
        // Only sets the flag; the controller reads retry in EXIT to choose which scene to load.
        JumperControllerV2.instance.retry = true;
        Destroy(gameObject);
    }

}
