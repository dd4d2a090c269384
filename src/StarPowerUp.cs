/*
 * Grants a timed power-up that speeds up scrolling and sets the flyer's onObstacleHit to shatter
 * the obstacle into particles. It uses the same start/update/end callbacks as the other temporary
 * effects.
 */
using System;
using UnityEngine;

public class StarPowerUp : BasePowerUp
{
    public float strength;
    public int amountOfParticles;
    public GameObject particle;

    public override void ApplyPowerUp()
    {
        var effect = Instantiate(FlyingGameManager.instance.temporaryPowerUp, Vector3.zero, Quaternion.identity, FlyingGameManager.instance.transform);
        effect.GetComponent<TemporaryEffect>().Init(
            powerUpDuration,
            () => { 
                // The null check keeps overlapping pickups from multiplying the speed twice. If
                // one pickup ends early, the next update of the other reapplies both the handler
                // and the speed.
                if(FlyingGameManager.instance.flyer.onObstacleHit == null)
                {
                    FlyingGameManager.instance.flyer.onObstacleHit = (col) => { ObliterateObstacle(col); };
                    FlyingGameManager.instance.baseScrollingSpeedMultiplier *= 1.6666666f;
                }
            },
            (timePassed) => { 
                if (FlyingGameManager.instance.flyer.onObstacleHit == null)
                {
                    FlyingGameManager.instance.flyer.onObstacleHit = (col) => { ObliterateObstacle(col); };
                    FlyingGameManager.instance.baseScrollingSpeedMultiplier *= 1.6666666f;
                }
            },
            () => { FlyingGameManager.instance.flyer.onObstacleHit = null; FlyingGameManager.instance.baseScrollingSpeedMultiplier *= 0.6f;});
    }

    private void ObliterateObstacle(Collision2D col)
    {
        var contact = col.GetContact(0);
        Vector3 contactPoint = contact.point;
        // Uses the collider bounds centre with z dropped, so particles spawn on the plane.
        Vector3 center = new Vector3(col.collider.bounds.center.x, col.collider.bounds.center.y);

        int particlesSpawned = 0;
        float extentsY = 0;
        float extentsX = 0;
        float radius = 0;
        TypeOfCollider type;
        switch (col.collider)
        {
            case BoxCollider2D _:
                type = TypeOfCollider.Box;
                // Box extents come from half the transform's localScale, not the collider size.
                extentsX = col.transform.localScale.x / 2;
                extentsY = col.transform.localScale.y / 2;
                break;
            case CircleCollider2D _:
                type = TypeOfCollider.Circle;
                // The circle radius is the collider's own radius, unscaled by the transform.
                radius = (col.collider as CircleCollider2D).radius;
                break;
            default:
                type = TypeOfCollider.Unknown;
                // Other shapes sample their bounds box, and ClosestPoint then pulls each sample
                // onto the collider.
                extentsY = Mathf.Abs((col.collider.bounds.max - col.collider.bounds.min).y) / 2;
                extentsX = Mathf.Abs((col.collider.bounds.max - col.collider.bounds.min).x) / 2;
                break;
        }
        while(particlesSpawned < amountOfParticles)
        {
            Vector3 spawnPos = Vector3.zero;
            switch(type)
            {
                case TypeOfCollider.Box:
                    spawnPos = center + col.transform.rotation * new Vector3(UnityEngine.Random.Range(-extentsX, extentsX), UnityEngine.Random.Range(-extentsY, extentsY));
                    break;
                case TypeOfCollider.Circle:
                    spawnPos = center + col.transform.rotation * (UnityEngine.Random.insideUnitCircle * radius) ;
                    break;
                case TypeOfCollider.Unknown:
                    spawnPos = col.collider.ClosestPoint(center + col.transform.rotation * new Vector3(UnityEngine.Random.Range(-extentsX, extentsX), UnityEngine.Random.Range(-extentsY, extentsY)));
                    break;
            }
            
            GameObject p = Instantiate(particle, spawnPos, col.transform.rotation);
            // The push from the contact scales by min(15, 0.05 / d^4), where d is the distance to
            // the contact. d = 0.5 gives 0.05 / 0.0625 = 0.8, and d = 0.2 gives 31.25, capped at
            // 15, so particles near the contact fly hardest.
            var direction = (spawnPos - contactPoint) * Mathf.Min(15, 0.05f / Mathf.Pow((spawnPos - contactPoint).sqrMagnitude, 2));
            // Each impulse adds an outward push from the collider centre to the contact push
            // scaled by strength.
            p.GetComponent<Rigidbody2D>().AddForce(spawnPos - center + direction * strength, ForceMode2D.Impulse);

            particlesSpawned++;
        }
        SoundController.instance.PlaySound(Sounds.GroundBreak);
        FlyingGameManager.instance.TriggerShake(.5f);
        // Sound and a 0.5 camera shake play before the whole obstacle object is destroyed.
        Destroy(col.gameObject);
    }
}
