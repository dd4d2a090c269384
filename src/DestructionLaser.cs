using UnityEngine;
public class DestructionLaser : LineRendererController
{
    public float shootingInterval;
    float shootingTimer = 0;
    public override void Init()
    {
        base.Init();
    }
    public override void UpdateCall()
    {
        shootingTimer += Time.deltaTime;
        if (shootingTimer >= shootingInterval)
        {
            shootingTimer = 0;
            Shoot();
        }
    }

    void Shoot()
    {
        RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, Vector2.right, 10);
        if (hits.Length > 0)
        {
            bool hitted = false;
            foreach (var item in hits)
            {
                if (item.collider.CompareTag("Obstacle"))
                {
                    DrawLineToPoint(item.point);
                    FlyingGameManager.instance.CoinCollected(item.collider.gameObject);
                    hitted = true;
                    break;
                }
            }
            if (!hitted)
            {
                // The ray hit only other tags, so it gets the same miss line as a ray that hits
                // nothing.
                DrawLineToPoint(transform.position + new Vector3(100, 0, 0));
            }
        }
        else
            DrawLineToPoint(transform.position + new Vector3(100, 0, 0));
    }
}
