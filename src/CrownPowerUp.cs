/*
 * Crown power-up: spawns the shared temporary effect object under the game manager, 0.8 units
 * above it locally, and hands it three callbacks that attach a CoinAtractor to the flyer and later
 * remove it.
 */
using UnityEngine;

public class CrownPowerUp : BasePowerUp
{
    public GameObject coinAtractor;
    public override void ApplyPowerUp()
    {
        GameObject effect = Instantiate(FlyingGameManager.instance.temporaryPowerUp, Vector3.zero, Quaternion.identity, FlyingGameManager.instance.transform);
        effect.transform.localPosition = new Vector3(0,.8f,0);
        effect.GetComponent<TemporaryEffect>().Init(powerUpDuration, () =>
        {
            // Both this callback and the per-tick one add the attractor only when the flyer has
            // none among its children, so repeated calls never stack a second one.
            if (FlyingGameManager.instance.flyer.gameObject.GetComponentInChildren<CoinAtractor>() == null)
            {
                Instantiate(coinAtractor, FlyingGameManager.instance.flyer.gameObject.transform);
            }
        }, (timePassed) =>
          {
              if (FlyingGameManager.instance.flyer.gameObject.GetComponentInChildren<CoinAtractor>() == null)
              {
                  Instantiate(coinAtractor, FlyingGameManager.instance.flyer.gameObject.transform);
              }
          },
           () =>
           {
               
               CoinAtractor atractor = FlyingGameManager.instance.flyer.gameObject.GetComponentInChildren<CoinAtractor>();
               if (atractor != null)
               {
                   Destroy(atractor.gameObject);
               }
           });
    }
}
