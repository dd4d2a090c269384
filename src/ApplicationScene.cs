/*
 * Runs the launch screen and hands off to the "Game" scene. On awake it turns off multi-touch,
 * sets up the WJUtils platform layer and the launch flags, and plays the title sound. It then
 * starts a coroutine that steps the Canvas's LaunchSceneScript progress bar and loads the first
 * scene once at least three seconds have passed. The pause callback records when the app goes to
 * the background. On resume after more than 90 seconds, it shows a resume ad through Common.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Spine.Unity;

public class ApplicationScene : WJApplication
{
    public AudioClip titleSound;

    private const string FIRST_SCENE_NAME = "Game";
    private const float SPLASH_WAIT_TIME = 3.0f;

    /// <summary>
    /// Starts as the object's creation time, is overwritten on every pause, and is read on resume
    /// to measure the time spent in the background.
    /// </summary>
    private System.DateTime mEnterBackgroundTime = System.DateTime.Now;
    /// <summary>
    /// Cleared on each pause and set when the resume ad is triggered.
    /// </summary>
    private bool mIsPlayed = false;


    protected override void SuperOnAwake()
    {
        base.SuperOnAwake();

        Input.multiTouchEnabled = false;
        Initialize();

        WJSound2D.PlayEffect(titleSound, false, 1f, 0f);

        // The coroutine is started by name, so this string must keep matching the InitPress
        // method.
        StartCoroutine("InitPress");
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            mEnterBackgroundTime = System.DateTime.Now;
            mIsPlayed = false;
        }
        else
        {
            // Example: a pause at 10:00:00 and a resume at 10:02:00 gives 120 s, which is over 90,
            // so the ad shows; a 60 s gap shows nothing.
            double gapTime = (System.DateTime.Now - mEnterBackgroundTime).TotalSeconds;
            if (gapTime > 90.0)
            {
                mIsPlayed = true;
                Common.ShowChartBoostResume();
            }
        }
    }

    void OnApplicationFocus(bool focus)
    {

    }

    private void Initialize()
    {
        WJUtils.s_removeAdsByPurchaseAnything = false;
        WJUtils.Start(CommonTemplate.Tem(WJUtils.GetChannelName()).PACKAGE_NAME, "YOUR_DEVELOPER_KEY");

        WJUtils.SetTorvilorNativeAndroidVersion(2);
        {
            // GetInt returns 0 for a missing key, so the first run only sets FirstLaunched and
            // every later run sets SecondLaunched.
            if (PlayerPrefs.GetInt("FirstLaunched") != 1)
            {
                PlayerPrefs.SetInt("FirstLaunched", 1);
            }
            else
            {
                PlayerPrefs.SetInt("SecondLaunched", 1);
            }
        }
        if (WJUtils.IsUseNewAndroidAdRule() && WJUtils.GetChannelName() != "HUAWEI")
        {
            if (WJUtils.IsNetworkAvailable())
            {
                WJUtils.SetIapDisabled(false);
                WJUtils.SetAdsRemoved(false);
            }
            else
            {
                WJUtils.SetIapDisabled(false);
                WJUtils.SetAdsRemoved(false);
            }
        }
        WJUtils.CallAction_Void(14, "");
    }

    IEnumerator InitPress()
    {
        float startTime = Time.time;
        LaunchSceneScript script = GameObject.Find("Canvas").GetComponent<LaunchSceneScript>();

        script.ProgressTo(0.01f);
        yield return new WaitForSeconds(0.1f);

        script.ProgressTo(0.1f);
        yield return new WaitForSeconds(0.2f);

        script.ProgressTo(0.2f);
        yield return new WaitForSeconds(0.75f);

        script.ProgressTo(0.75f);
        yield return new WaitForSeconds(1f);

        script.ProgressTo(0.9f);
        yield return new WaitForSeconds(0.5f);

        script.ProgressTo(1f);
        // The fixed waits add up to 2.55 s, so delayTime is normally about 0.45 s and the splash
        // lasts at least 3 s; if frame stalls already pushed the elapsed time past 3 s, no extra
        // wait happens.
        float delayTime = SPLASH_WAIT_TIME - (Time.time - startTime);
        if (delayTime > 0)
        {
            yield return new WaitForSeconds(delayTime);
        }
        LoadFirstScene();
    }

    private void LoadFirstScene()
    {
        // Removes the title sound's player, source and listener from this object just before the
        // scene switch.
        Destroy(gameObject.GetComponent<WJSound2D>());
        Destroy(gameObject.GetComponent<AudioSource>());
        Destroy(gameObject.GetComponent<AudioListener>());
        SceneManager.LoadScene(FIRST_SCENE_NAME);
    }
}
