using System;
using UnityEngine;

/// <summary>
/// The flying unicorn: rises while the screen is held and falls under gravity otherwise. Reports
/// obstacles (tag "Obstacle", solid), coins (tag "Coin") and power-ups (tag "PowerUp") to the
/// FlyingGameManager.
/// </summary>
public class FlyingUnicornController : MonoBehaviour
{
    /* Upward force while held; it must beat gravity for the unicorn to rise */
    public float liftForce = 30f;

    /* The lift stops pushing once the unicorn rises this fast */
    public float maxRiseSpeed = 5f;

    /* When set (by a power-up), an obstacle hit goes here instead of costing a life */
    public Action<Collision2D> onObstacleHit;

    private Rigidbody2D body;
    private bool touching;

    void Awake()
    {
        body = GetComponent<Rigidbody2D>();
    }

    public void OnTouchStart()
    {
        touching = true;
    }

    public void OnTouchEnd()
    {
        touching = false;
    }

    void FixedUpdate()
    {
        if (touching && body.velocity.y < maxRiseSpeed)
        {
            body.AddForce(Vector2.up * liftForce);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (!collision.collider.CompareTag("Obstacle"))
        {
            return;
        }

        if (onObstacleHit != null)
        {
            onObstacleHit(collision);
        }
        else
        {
            FlyingGameManager.instance.HitObstacle();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Coin"))
        {
            FlyingGameManager.instance.CoinCollected(other.gameObject);
        }
        else if (other.CompareTag("PowerUp"))
        {
            FlyingGameManager.instance.PowerUpCollected(other.gameObject);
        }
    }
}
