/*
 * Forwards touches on a seat to the owning ball pit's OnTouch.
 */
using UnityEngine;

public class BallPitSeat : MonoBehaviour, ITouchable
{
    public ToyBallPit ballPit;
    public int index = 0;

    public void OnTouch(DorvaraTouch touch)
    {
        ballPit.OnTouch(touch);
    }
}
