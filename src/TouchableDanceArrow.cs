/*
 * Arrow pad that reports touches to DanceGameManager only while enabled. It plays a press
 * animation that both the player's touches and the opponent's demonstration use.
 */
using UnityEngine;

public class TouchableDanceArrow : MonoBehaviour, ITouchable
{
    public Sprite disabledSprite;
    public Sprite pressedSprite;

    public ArrowDirection dir;
    Sprite enabledSprite;
    Vector3 startingScale;
    bool canBeTouched;

    SpriteRenderer spriteRenderer;

    void Awake()
    {
        startingScale = transform.localScale;
        canBeTouched = false; // Por padrão, define que o jogador não vai conseguir tocar nas setas quando o jogo for inicializado.
        spriteRenderer = GetComponent<SpriteRenderer>();
        // The sprite set in the editor serves as the enabled look.
        enabledSprite = spriteRenderer.sprite;
    }

    public void OnTouch(DorvaraTouch touch)
    {
        if (!canBeTouched)
            return;
        AnimatedPress();
        DanceGameManager.instance.ArrowTouched(dir, transform.position);
    }

    public void AnimatedPress()
    {
        spriteRenderer.sprite = pressedSprite;
        // Grows to 1.2 over 0.1 s, then shrinks back to the scale stored in Awake over 0.1 s, then
        // shows the sprite matching canBeTouched at that moment, so disabling mid-press ends on
        // the disabled sprite.
        transform.LeanScale(new Vector3(1.2f, 1.2f, 1.2f), .1f).setEaseInBounce().setOnComplete(() =>
        {
            transform.LeanScale(startingScale, .1f).setEaseInBounce().setOnComplete(() =>
            {
                spriteRenderer.sprite = canBeTouched ? enabledSprite : disabledSprite;
            });
        });
    }
    public void EnableTouching(bool state)
    {
        canBeTouched = state;
        if (state)
        {
            spriteRenderer.sprite = enabledSprite;
        }
        else
            spriteRenderer.sprite = disabledSprite;
    }
}
