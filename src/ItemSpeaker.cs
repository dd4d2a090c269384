/*
 * A speaker item that acts as a pressed button. A touch sets the button's clicked look, fires
 * onClick and plays a click sound, and the look is cleared once that same touch reaches the Ended
 * phase.
 */
using UnityEngine;
using UnityEngine.Events;

public class ItemSpeaker : ItemBehaviour
{
    public UnityEvent onClick;
    public UIAnimatedButton btn;

    DorvaraTouch dorvaraTouch;

    public override void OnTouch(DorvaraTouch _touch)
    {
        btn.clicked = true;
        onClick.Invoke();

        dorvaraTouch = _touch;

        SoundController.instance.PlaySound(Sounds.ButtonClick);
    }

    public override void Update()
    {
        if(dorvaraTouch != null)
        {
            if (dorvaraTouch.touch.phase == TouchPhase.Ended)
            {
                btn.clicked = false;
                dorvaraTouch = null;
            }
        }
    }
}
