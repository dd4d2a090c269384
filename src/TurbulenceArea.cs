using UnityEngine;

/// <summary>
/// Trigger over the ball pit: while active it kicks the balls inside it up and sideways at random.
/// </summary>
public class TurbulenceArea : MonoBehaviour
{
    public bool isActive;
    public float force = 1f;
    // Chance per physics step that a ball inside gets a kick.
    public float kickChance = 0.05f;

    void OnTriggerStay(Collider other)
    {
        if (!isActive)
        {
            return;
        }

        BallPitBall ball = other.GetComponent<BallPitBall>();
        if (ball == null || ball.rb == null || Random.Range(0f, 1f) > kickChance)
        {
            return;
        }

        ball.rb.AddForce(new Vector3(Random.Range(-1f, 1f), Random.Range(0.5f, 1f), 0f).normalized * force, ForceMode.Impulse);
    }
}
