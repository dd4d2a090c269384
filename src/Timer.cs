/*
 * A world-space countdown shown on a box with a progress bar. SetTime sets targetTime and
 * startTime, restoring the start from SavedData or writing it there. Update redraws the remaining
 * time each frame, and IsDone reports completion once. The display and IsDone read "now" as
 * DateTime.Now plus skipMinutes, so SetSkipMinutes moves the countdown forward without changing
 * the stored times.
 */
using UnityEngine;
using CalneNor;
using System;


public class Timer : MonoBehaviour, ITouchable
{
    public TMPro.TextMeshPro    timerText;
    public GameObject           box;
    public DateTime             targetTime;
    public bool                 started     = false;
    public bool                 showing     = false;
    public BoxCollider2D        timerCollider;

    public Transform            progressBar;

    public DateTime             startTime;

    public bool                 matchingTimer = false;

    public float                skipMinutes = 0f;

    System.Text.StringBuilder stringBuilder;

    void Awake()
    {
        // worldPositionStays is true, so the timer keeps its world transform when moved to its
        // grandparent.
        transform.SetParent(transform.parent.parent, true);
        stringBuilder = new System.Text.StringBuilder();
    }

	// Use this for initialization
	void Start ()
    {
        transform.localScale = Vector3.one * 1f;
        transform.localScale *= 1.1f;
        timerText.transform.localScale *= 0.9f;

        // The trigger collider is added at runtime, and Update enables it only while showing is
        // true.
        timerCollider = gameObject.AddComponent<BoxCollider2D>();
        timerCollider.isTrigger = true;
        timerCollider.size = new Vector2(1.25f, 0.8f);
    }
	
	// Update is called once per frame
	void Update ()
    {
        timerCollider.enabled = showing;
        UpdateText();
	}

    private void UpdateText()
    {
        stringBuilder.Clear();

        DateTime now = DateTime.Now.AddMinutes(skipMinutes);
        TimeSpan remainingTimeSpan = targetTime - now;

        // Seconds round up and carry: 3725.4 seconds left gives 62 min and 6 s, shown as 01:02:06,
        // and 59.5 seconds gives secs 60, carried to 01:00.
        int secs = (int)Math.Ceiling(remainingTimeSpan.TotalSeconds % 60);
        int mins = (int)(remainingTimeSpan.TotalSeconds / 60);
        int hours = 0;

        if (secs == 60)
        {
            secs = 0;
            mins++;
        }

        hours = mins / 60;
        mins %= 60;


        // The TextMeshPro mspace tag spaces each character at 0.6em, so the text width stays
        // steady as the digits change.
        stringBuilder.Append("<mspace=0.6em>");
        if (hours > 0)
        {
            if (hours < 10)
                stringBuilder.Append("0");

            stringBuilder.Append(hours).Append(":");
        }

        if (mins < 10)
            stringBuilder.Append("0");

        stringBuilder.Append(mins).Append(":");

        if (secs < 10)
            stringBuilder.Append("0");

        stringBuilder.Append(secs);

        timerText.text = stringBuilder.ToString();
        if (showing)
        {
            // Progress runs from 0 at startTime to 1 at targetTime and sets the bar's x scale; a
            // zero or negative span is skipped, so the division never uses it.
            if ((targetTime - startTime).TotalSeconds > 0)
            {
                double progress = ((now - startTime).TotalSeconds / (targetTime - startTime).TotalSeconds);
                progressBar.localScale = new Vector3((float)progress, 1, 1);
            }
        }
    }
    
    public void SetSkipMinutes(float _skipMinutes)
    {
        skipMinutes = _skipMinutes;
    }

    /// <summary>
    /// With load, startTime is read back from the string saved under key startTimeKey, and that
    /// string must be one DateTime.Parse accepts. Without load, the current time is saved under that key.
    /// </summary>
    public void SetTime(DateTime time, bool load, string startTimeKey)
    {
        targetTime = time;
        started = true;
        showing = true;

        if (load)
        {
            startTime = DateTime.Parse(SavedData.GetString(startTimeKey, null));
        }
        else
        {
            startTime = DateTime.Now;
            SavedData.SetString(startTimeKey, startTime.ToString());
        }

        UpdateText();
    }

    public void SetTime(TimeSpan time, bool load, string startTimeKey)
    {
        // This overload counts from the real current time, without skipMinutes.
        targetTime = DateTime.Now.Add(time);
        started = true;
        showing = true;

        if (load)
        {
            startTime = DateTime.Parse(SavedData.GetString(startTimeKey, null));
        }
        else
        {
            startTime = DateTime.Now;
            SavedData.SetString(startTimeKey, startTime.ToString());
        }

        UpdateText();
    }    

    public bool IsDone()
    {
        // started is cleared on the first true result, so only one call per SetTime returns true.
        if (DateTime.Now.AddMinutes(skipMinutes) >= targetTime && started)
        {
            started = false;
            return true;
        }

        return false;
    }

    public void Show()
    {
        showing = true;

        // Show and Hide switch renderers and the bar, not the timer's GameObject, so Update keeps
        // counting while the timer is hidden.
        timerText.GetComponent<MeshRenderer>().enabled = true;
        box.GetComponent<SpriteRenderer>().enabled = true;
        progressBar.parent.gameObject.SetActive(true);
    }

    public void Hide()
    {
        showing = false;

        timerText.GetComponent<MeshRenderer>().enabled = false;
        box.GetComponent<SpriteRenderer>().enabled = false;
        progressBar.parent.gameObject.SetActive(false); 
    }

    public void OnTouch(DorvaraTouch _touch)
    {
        // A matching timer opens the skip-matching ad popup only while the world's machine is
        // working; a timer under a BaseBabyBehaviour also opens the speed-up popup, and both
        // checks run on the same touch.
        if (matchingTimer)
        {
            if (World.instance.machine != null && World.instance.machine.working)
                World.instance.CreatePopup(Popups.AdToSkipMatching, null, World.instance.machine, -1);
        }

        var babyBehaviour = GetComponentInParent<BaseBabyBehaviour>();
        if (babyBehaviour != null)
        {
            World.instance.OpenWatchAdToSpeedUpPopUp(babyBehaviour);
        }
    }
}
