/*
 * Each frame moves the object vertically by an animation curve sampled over time; subclasses may
 * override the movement or the empty apply hook.
 */
using UnityEngine;

public class BasePowerUp : MonoBehaviour
{
    public AnimationCurve movementCurve;
    public float movementSpeed;
    public float curveMultiplier;

    private float timer = 0;

    public float powerUpDuration;

    private void Update()
    {
        MovementUpdate();
    }

    public virtual void MovementUpdate()
    {
        timer += Time.deltaTime * movementSpeed;
        // A curve value of 0.5 holds still, while 0.75 gives (0.75 - 0.5) * 2 = 0.5, so the object
        // rises 0.5 * curveMultiplier units per second.
        transform.position += new Vector3(0, (movementCurve.Evaluate(timer) - .5f) * 2 * Time.deltaTime * curveMultiplier);
    }

    public virtual void ApplyPowerUp()
    {

    }

}
