using UnityEngine;

/// <summary>
/// Saves its object's position under key through World.SavePosition, once a second while in the
/// room (as World saves LastTime), and when the app pauses or quits.
/// </summary>
public class Saveable : MonoBehaviour
{
    public string key;

    float saveTimer;
    bool saved;
    Vector3 savedPosition;

    void Update()
    {
        if (!World.inGame)
        {
            return;
        }

        saveTimer -= Time.deltaTime;
        if (saveTimer <= 0f)
        {
            saveTimer = 1f;
            Save();
        }
    }

    void Save()
    {
        if (string.IsNullOrEmpty(key) || World.instance == null)
        {
            return;
        }

        // Only a position that changed is written again.
        Vector3 pos = transform.position;
        if (saved && pos == savedPosition)
        {
            return;
        }

        World.instance.SavePosition(key, pos);
        savedPosition = pos;
        saved = true;
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            Save();
        }
    }

    void OnApplicationQuit()
    {
        Save();
    }
}
