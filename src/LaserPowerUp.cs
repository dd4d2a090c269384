/*
 * Gives the flyer a child laser object for powerUpDuration seconds, using a TemporaryEffect placed
 * at local (-0.8, 0.8) under the manager.
 */
using UnityEngine;

public class LaserPowerUp : BasePowerUp
{
    public GameObject laser;

    public override void ApplyPowerUp()
    {
        var effect = Instantiate(FlyingGameManager.instance.temporaryPowerUp, Vector3.zero, Quaternion.identity, FlyingGameManager.instance.transform);
        effect.transform.localPosition = new Vector3(-0.8f, 0.8f, 0);
        // Start and update add a laser only when none exists, so overlapping pickups share one
        // laser. If one pickup ends first, the next update of the other recreates the laser.
        effect.GetComponent<TemporaryEffect>().Init(
            powerUpDuration,
            () => { if(FlyingGameManager.instance.flyer.gameObject.GetComponentInChildren<DestructionLaser>() == null) Instantiate(laser, FlyingGameManager.instance.flyer.gameObject.transform); },
            (timePassed) => { if (FlyingGameManager.instance.flyer.gameObject.GetComponentInChildren<DestructionLaser>() == null) Instantiate(laser, FlyingGameManager.instance.flyer.gameObject.transform); },
            () => { var l = FlyingGameManager.instance.flyer.gameObject.GetComponentInChildren<DestructionLaser>(); if (l != null) Destroy(l.gameObject); });
    }
}
