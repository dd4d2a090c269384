/*
 * A single message box with an optional callback. A duplicate instance destroys its own object.
 * Each ShowMessage replaces the stored callback, and Close hides the box and runs that callback.
 */
using TMPro;
using UnityEngine;

public class MessagePopup : MonoBehaviour
{
    public static MessagePopup instance;
    public GameObject messageObject;
    public TextMeshProUGUI messageText;

    private System.Action onClose;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
    }

    public void ShowMessage(string message, System.Action onClose = null)
    {
        messageObject.SetActive(true);
        messageText.text = message;
        this.onClose = onClose;
    }

    public void Close()
    {
        messageObject.SetActive(false);
        onClose?.Invoke();
    }
}
