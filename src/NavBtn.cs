/*
 * Scrolls the camera at speed units per second for as long as the touch that pressed it lasts; the
 * last move happens on the frame the touch ends.
 */
using UnityEngine;

public class NavBtn : MonoBehaviour, ITouchable
{
    public float speed;

    DorvaraTouch touch;

    private void Update()
    {
        if(touch != null)
        {
            World.instance.camMovement.MovePosition(speed * Time.deltaTime);

            if(touch.touch.phase == TouchPhase.Ended)
            {
                touch = null;
            }
        }
    }

    public void OnTouch(DorvaraTouch _touch)
    {
        touch = _touch;
    }
}
