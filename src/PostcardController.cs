using CalneNor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The postcard scene's controller: shows the saved coins in its coin bar, closes its watch-ad
/// popup, and lets the list scroll only while no popup covers it.
/// </summary>
public class PostcardController : MonoBehaviour
{
    public static PostcardController instance;

    public PostcardGameState state;

    public CoinsBar coinsBar;

    public PopupController watchAdPopup;

    public ScrollRect scrollRect;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        coinsBar.value = SavedData.GetInt("Coins", 0);
        coinsBar.text.text = coinsBar.value.ToString();
    }

    public void CloseWatchAddPopUp()
    {
        watchAdPopup.gameObject.SetActive(false);
        TryActivateScroll();
    }

    /// <summary>
    /// Called as each touch begins: the list scrolls only when the watch-ad popup is closed.
    /// </summary>
    public void TryActivateScroll()
    {
        scrollRect.enabled = !watchAdPopup.gameObject.activeSelf;
    }
}
