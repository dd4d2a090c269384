/*
 * Drives a popping notification icon through a small state machine. Show loads a sprite sized to
 * fit a 100-unit box and starts the scale from zero in the Enabled state. There Update grows the
 * icon with SmoothDamp toward endScale, then hands off to LerpScale, and hides after enabledTime
 * seconds. In the Disabled state it shrinks to zero and counts disabledTimer. After disabledTime
 * it moves to CanBeEnabled, and Update does nothing in that state. HidePermanent also saves a
 * per-sprite flag in SavedData.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewItemNotification : MonoBehaviour
{
    public GameObject objGroup;
    public Image placeholder;
    public LerpScale lerpScale;
    private float scale;
    private float velocity;
    public float smoothTime = 0.2f;
    public float endScale = 1f;
    public float enabledTime = 10f;
    public float disabledTime = 60f;
    private NotificationType notificationType;
    public NotificationState state;
    private Sprite sprite;
    const int CONST_MAX_SIZE = 100;
    public float enabledTimer;
    public float disabledTimer;
    void Awake()
    {
        // Hide sets Disabled straight away, so this value is replaced. The first change to
        // CanBeEnabled comes after disabledTime.
        state = NotificationState.CanBeEnabled;
        Hide();
    }

    public void Show(NotificationType _type, Sprite _sprite)
    {
        notificationType = _type;
        sprite = _sprite;
        SetImage();
        ResetScale();
        enabledTimer = 0f;
        state = NotificationState.Enabled;
    }

    void SetImage()
    {
        // The smaller factor is used so the larger side fits 100. For example, a 200×50 sprite
        // gives 2 and 0.5, so it is drawn at 100×25.
        float scaleFactorHeight = (float)CONST_MAX_SIZE / sprite.rect.height;
        float scaleFactorWidth = (float)CONST_MAX_SIZE / sprite.rect.width;

        float scaleFactor = scaleFactorHeight;
        if (scaleFactorHeight > scaleFactorWidth)
        {
            scaleFactor = scaleFactorWidth;
        }

        placeholder.sprite = sprite;
        placeholder.rectTransform.sizeDelta = new Vector2((int)(sprite.rect.width * scaleFactor), (int)(sprite.rect.height * scaleFactor));
    }

    /// <summary>
    /// disabledTimer isn't reset here. The Enabled branch zeroes it before calling Hide, and
    /// HidePermanent zeroes it itself.
    /// </summary>
    public void Hide()
    {
        sprite = null;
        lerpScale.EndLerp();
        state = NotificationState.Disabled;
    }

    public void HidePermanent()
    {
        // The key is "notif_" plus the sprite's name, set to 1.
        if (placeholder.sprite != null)
            CalneNor.SavedData.SetInt("notif_" + placeholder.sprite.name, 1);
        sprite = null;
        lerpScale.EndLerp();
        disabledTimer = 0f;
        state = NotificationState.Disabled;
    }

    public void ResetScale()
    {
        scale = 0f;
        transform.localScale = Vector3.one * scale;
    }

    void Update()
    {
        switch (state)
        {
            case NotificationState.Disabled:
                {
                    scale = Mathf.SmoothDamp(scale, 0f, ref velocity, smoothTime);
                    transform.localScale = Vector3.one * scale;
                    disabledTimer += Time.deltaTime;
                    if (disabledTimer >= disabledTime)
                    {
                        state = NotificationState.CanBeEnabled;
                        // Leaving the disabled state lets the shop re-check its new-egg notice,
                        // for shop-item notifications only.
                        if (notificationType == NotificationType.NewShopItem)
                        {
                            World.instance.shopController.CanPurchaseNewEgg();
                        }
                        // The games notification is also prompted whenever it can currently be
                        // enabled.
                        if (World.instance.gamesManager.gamesNotification.state == NotificationState.CanBeEnabled)
                        {
                            World.instance.gamesManager.TryShowNotification();
                        }
                        disabledTimer = 0f;
                    }
                }
                break;

            case NotificationState.Enabled:
                {
                    enabledTimer += Time.deltaTime;
                    if (enabledTimer >= enabledTime)
                    {
                        disabledTimer = 0;
                        Hide();
                    }
                    else
                    {
                        // SmoothDamp pauses while LerpScale is lerping, so the two don't both
                        // drive localScale.
                        if (lerpScale.lerpState != LerpState.Lerp)
                        {
                            scale = Mathf.SmoothDamp(scale, endScale, ref velocity, smoothTime);
                            transform.localScale = Vector3.one * scale;
                        }
                        // SmoothDamp only approaches endScale and never lands on it exactly, so a
                        // 0.01 tolerance triggers the hand-off to LerpScale.
                        if (scale >= endScale - 0.01 && lerpScale.lerpState != LerpState.Lerp)
                        {
                            lerpScale.StartLerp();
                        }
                    }
                }
                break;
        }
    }
}
