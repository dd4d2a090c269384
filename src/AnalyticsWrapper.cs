/*
 * Keeps one persistent instance that follows total play time in whole blocks of
 * MINUTES_TRACK_INTERVAL minutes. It also offers a static helper that writes a per-key flag to
 * SavedData the first time a key is seen.
 */
using UnityEngine;
using CalneNor;

public class AnalyticsWrapper : MonoBehaviour {

    static AnalyticsWrapper instance;
    int last_minutes_tracked;
    const int MINUTES_TRACK_INTERVAL = 5;

	void Start () {

        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(instance);
            instance.Init();
        }
        else
        {
            // Removes only this component; its GameObject stays.
            DestroyImmediate(this);
        }
	}

    void Init()
    {
        // Rounds play time down to the last completed block: 1,380 seconds is 23 minutes, which
        // gives 20.
        last_minutes_tracked = (int)(System.Math.Floor(SavedData.total_play_time / 60 / MINUTES_TRACK_INTERVAL)) * MINUTES_TRACK_INTERVAL;
    }

    public static void TrackEventOnce(string key, string action = null, string label = null, int value = int.MinValue)
    {
        string _key = "tracked " + key;

        if (!SavedData.HasKey(_key))
        {
            SavedData.SetInt(_key, 1);
        }
    }

    void Update()
    {

        if (SavedData.total_play_time / 60 >= last_minutes_tracked + MINUTES_TRACK_INTERVAL)
        {
            last_minutes_tracked += MINUTES_TRACK_INTERVAL;
        }


    }
}
