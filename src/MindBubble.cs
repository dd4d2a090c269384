/*
 * Shows a scaling thought bubble above a baby or an adult animal, with an icon chosen by index
 * through Show or at random through ShowRandomEmoji. Each show resets the display timer and sets
 * the bubble type, which decides what Update does. GrowUp pulses; Communicate and AdultFeed hide
 * after their display time, while Feed and GrowUp stay until Hide is called. Update eases the
 * scale toward its target with SmoothDamp and only enables the collider while shown. Taps on the
 * bubble are forwarded to the baby.
 */
using UnityEngine;

public class MindBubble : MonoBehaviour, ITouchable
{
    public Sprite[] icons;
    public Sprite[] communicateIcons;
    public SpriteRenderer iconPlaceholder;

    public GameObject goPostcard;

    public float displayTime;
    float displayTimer;
    float customTime;

    public MindBubbleType bubleType;
    MindBubbleDisplayState displayState;

    /// <summary>
    /// Current scale and SmoothDamp velocity, both carried between frames.
    /// </summary>
    float scale;
    float velocity;
    public float smoothTime = 0.2f;
    public float maxScale = 2.0f;

    public float pulsateScale = 0.25f;
    public float pulsateFrequency = 4f;

    public BaseBabyBehaviour animalBaby;
    public BaseAnimalBehaviour animal;

    public BoxCollider2D boxCollider2D;

    /// <summary>
    /// Icons are fitted inside a box of 90 texture pixels on each side.
    /// </summary>
    private const float CONST_MAX_SIZE = 90f;
    void Start()
    {
        // The owner may call Show before this Start runs, so the bubble only hides when nothing is
        // showing yet.
        if (displayState != MindBubbleDisplayState.Show)
        {
            Hide();
        }
    }

    void Awake()
    {
        transform.localScale = Vector3.zero;
    }

    public void ShowRandomEmoji(float _customTime = 0)
    {
        customTime = displayTime;
        // A zero customTime means displayTime is used.
        if (_customTime != 0)
            customTime = _customTime;

        displayTimer = 0;
        SetImage(communicateIcons[Random.Range(0, communicateIcons.Length)]);
        bubleType = MindBubbleType.Communicate;
        displayState = MindBubbleDisplayState.Show;
    }

    private void SetImage(Sprite _sprite)
    {
        // The scale is the smaller of the two ratios; for example, a 180-wide, 90-high texture
        // gives 0.5 and 1, so the icon scales by 0.5.
        var scaleY = CONST_MAX_SIZE / _sprite.texture.height;
        var scaleX = CONST_MAX_SIZE / _sprite.texture.width;

        float fixScale = scaleY;
        if (scaleY > scaleX)
        {
            fixScale = scaleX;
        }

        iconPlaceholder.sprite = _sprite;
        iconPlaceholder.transform.localScale = Vector2.one;
        iconPlaceholder.transform.localScale = new Vector2(iconPlaceholder.transform.localScale.x * fixScale, iconPlaceholder.transform.localScale.y * fixScale);
    }

    public void Show(int _state, float _customTime = 0, bool postcard = false)
    {
        customTime = displayTime;
        if (_customTime != 0)
            customTime = _customTime;

        displayTimer = 0;
        // Icon 0 keeps the placeholder's current scale, while every other icon is refitted by
        // SetImage.
        if (_state == 0)
        {
            iconPlaceholder.sprite = icons[_state];
        }
        else
        {
            SetImage(icons[_state]);
        }

        iconPlaceholder.gameObject.SetActive(!postcard);

        if (animal != null)
        {
            // goPostcard is only toggled on bubbles that belong to an adult animal.
            goPostcard.SetActive(postcard);
            if (postcard)
            {
                SoundController.instance.PlaySound(Sounds.AnimalYaaYY);
            }
        }

        SetBubbleType(_state);

        displayState = MindBubbleDisplayState.Show;
    }

    void SetBubbleType(int _state)
    {
        // Indices 2 and 7 or above leave bubleType unchanged.
        if (_state == 0)
        {
            bubleType = MindBubbleType.Feed;
        }
        else if (_state == 1)
        {
            bubleType = MindBubbleType.AdultFeed;
        }
        else if (_state == 3)
        {
            bubleType = MindBubbleType.GrowUp;
        }
        else if (_state == 6 || _state == 5 || _state == 4)
        {
            bubleType = MindBubbleType.Communicate;
        }

    }

    public void OnTouch(DorvaraTouch _touch)
    {
        if (animalBaby != null)
        {
            animalBaby.OnTouch(_touch);
        }
    }

    public void Hide()
    {
        displayState = MindBubbleDisplayState.Hide;
        displayTimer = 0;
    }

    public bool IsShowing()
    {
        return (displayState == MindBubbleDisplayState.Show);
    }

    public bool CanGrowUp()
    {
        return (bubleType == MindBubbleType.GrowUp);
    }
    void Update()
    {
        float pulse = 0;

        if (bubleType == MindBubbleType.GrowUp)
        {
            // With the defaults, the target scale swings 2 ± 0.25 at about 0.64 cycles per second.
            pulse = Mathf.Sin(Time.time * pulsateFrequency) * pulsateScale;
        }

        float endScale = displayState == MindBubbleDisplayState.Show ? maxScale + pulse : 0;
        // The bubble can only be tapped while it is shown, even as it is still shrinking.
        boxCollider2D.enabled = displayState == MindBubbleDisplayState.Show;

        scale = Mathf.SmoothDamp(scale, endScale, ref velocity, smoothTime);
        transform.localScale = Vector3.one * scale;

        switch (displayState)
        {
            case MindBubbleDisplayState.Show:
                switch (bubleType)
                {
                    case MindBubbleType.Feed:
                        break;
                    case MindBubbleType.GrowUp:
                        break;
                    case MindBubbleType.Communicate:
                        // Communicate and AdultFeed bubbles hide after customTime; Feed and GrowUp
                        // bubbles wait for an explicit Hide.
                        displayTimer += Time.deltaTime;
                        if (displayTimer >= customTime)
                            Hide();
                        break;
                    case MindBubbleType.AdultFeed:
                        displayTimer += Time.deltaTime;
                        if (displayTimer >= customTime)
                            Hide();
                        break;
                }
                break;
        }
    }


}
