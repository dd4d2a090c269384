/*
 * A single persistent message panel that starts hidden. It is shown through the static Show and
 * hides itself after three seconds or on click.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlobalMessage : MonoBehaviour
{
    private float visibleTimer = 0f;
    private float visibleTime = 3f;
    public static GlobalMessage Instance { get; private set; }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else if (Instance != this)
        {
            // A duplicate removes its whole GameObject and returns before it can hide the kept
            // instance.
            Destroy(gameObject);
            return;
        }
        Instance.gameObject.SetActive(false);
    }

    public static void Show(string _message = null)
    {
        Instance.gameObject.SetActive(true);
        // Resetting the timer restarts the three-second countdown if the panel is already visible.
        Instance.visibleTimer = 0f;
    }

    public static void Hide()
    {
        Instance.gameObject.SetActive(false);
        Instance.visibleTimer = 0f;
    }

    public void HideOnClick()
    {
        this.gameObject.SetActive(false);
        visibleTimer = 0f;
    }

    public static bool IsActive()
    {
        // Unlike Show and Hide, this check works before any instance exists.
        if (Instance == null)
            return false;
        return Instance.gameObject.activeSelf;
    }

    public void Update()
    {
        if (this.gameObject.activeSelf)
        {
            visibleTimer += Time.deltaTime;
            if (visibleTimer >= visibleTime)
            {
                GlobalMessage.Hide();
            }
        }
    }
}
