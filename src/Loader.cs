/*
 * Shows a progress bar while a scene loads asynchronously. The load is held back until the bar
 * reports it is finished. Update waits until the animator has left the state named animName, then
 * calls ShowLoader once; the holder being active blocks any repeat. ShowLoader registers the bar's
 * callbacks and starts LoadMap. LoadMap writes a normalised target into progressValue each frame,
 * and Update eases the visible bar toward that target.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class Loader : MonoBehaviour
{
    public GameObject progressBarHolder;
    public ProgressBar progressBar;
    public Scenes sceneToLoad = Scenes.Game;
    public string animName = "owl_full_4";

    private AsyncOperation asyncOperation;
    private float progressValue;
    private float timer;

    public Animator animator;

    /// <summary>
    /// The holder starts hidden. Update's check of the holder's active flag relies on this to
    /// trigger ShowLoader exactly once.
    /// </summary>
    void Awake()
    {
        progressBar.Update();
        progressBar.Value = progressValue;
        progressBarHolder.gameObject.SetActive(false);
    }

    void ShowLoader()
    {
        progressBarHolder.gameObject.SetActive(true);
        progressBar.Value = progressValue;
        progressBar.OnChange(new ProgressBar.ValueChange(OnProgressBarChange));
        progressBar.OnDone(new ProgressBar.ProgressDone(OnProgressBarDone));
        StartCoroutine(LoadMap());
    }

    void OnProgressBarChange(float val)
    {
    }

    void OnProgressBarDone()
    {
        asyncOperation.allowSceneActivation = true;
    }

    public IEnumerator LoadMap()
    {
        yield return null;

        // The scene is picked by casting the Scenes enum to a build index. Activation is held off
        // until OnProgressBarDone allows it.
        asyncOperation = SceneManager.LoadSceneAsync((int)sceneToLoad);
        asyncOperation.allowSceneActivation = false;

        while (!asyncOperation.isDone)
        {
            // While activation is held, Unity reports progress only up to 0.9, so the value is
            // rescaled to 0–1. For example, a raw progress of 0.45 gives 0.5.
            float progress = Mathf.Clamp01(asyncOperation.progress / 0.9f);
            this.progressValue = progress;
            if (asyncOperation.progress < 0.9f)
            {
                // Resetting timer each frame while loading means Update lerps by only about one
                // frame's deltaTime. Once past 0.9, timer accumulates, so the lerp factor reaches
                // 1 and the bar lands on 1.
                timer = 0;
            }
            if (asyncOperation.progress >= 0.9f)
            {
                this.progressValue = 1;
            }

            yield return null;
        }
    }

    public void Update()
    {
        // With no animator, ShowLoader is never triggered from here.
        if (animator != null)
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animName) && !progressBarHolder.gameObject.active)
            {
                ShowLoader();
            }
        }
        if(asyncOperation != null)
        {
            timer += Time.deltaTime;
            progressBar.Value = Mathf.Lerp(progressBar.Value, progressValue, timer);
        }
    }
}
