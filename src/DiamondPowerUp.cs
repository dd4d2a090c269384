/*
 * Slows scrolling for the power-up's duration: the first callback scales the speed multiplier by
 * 0.6 and the last by 1.6666666, which returns it to about its value (1 → 0.6 → 0.99999996).
 */
using UnityEngine;

public class DiamondPowerUp : BasePowerUp
{
    public override void ApplyPowerUp()
    {
        GameObject effect = Instantiate(FlyingGameManager.instance.temporaryPowerUp, Vector3.zero, Quaternion.identity, FlyingGameManager.instance.transform);
        effect.GetComponent<TemporaryEffect>().Init(powerUpDuration, () =>
        {
            FlyingGameManager.instance.baseScrollingSpeedMultiplier *= .6f;
        }, null,
           () =>
           {
               FlyingGameManager.instance.baseScrollingSpeedMultiplier *= 1.6666666f;
           });
    }
}
