/*
 * Adds one heart through the manager, which ignores it at three lives.
 */
using UnityEngine;

public class LifePowerUp : BasePowerUp
{
    public override void ApplyPowerUp()
    {
        FlyingGameManager.instance.AddLife();
    }
}
