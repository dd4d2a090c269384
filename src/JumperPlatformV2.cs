/*
 * Drives a platform in the jumper game that can collapse under the player. While isCollapsing and
 * hasAnimal are both set, Update counts collapseTime down and breaks the brokenParts one by one,
 * in array order, on an even schedule. When the countdown ends, the platform is marked broken. If
 * the controller's current platform is this one and the player isn't mid-jump, the controller's
 * Failed is called.
 */
using UnityEngine;

public class JumperPlatformV2 : MonoBehaviour
{
    public bool isCorrectPath;
    public bool isTrampoline;
    public bool isBroken;
    public bool isFake;
    public bool isCollapsing;
    public float collapseTime;
    public Rigidbody2D[] brokenParts;
    /// <summary>
    /// Copy of the full collapse duration taken in Start, since collapseTime itself is counted
    /// down.
    /// </summary>
    private float collapseTimeStart;
    private bool broken;
    /// <summary>
    /// One flag per entry in brokenParts, so each part is released only once.
    /// </summary>
    private bool[] isPartBroken;

    public float breakTorque = 10f;
    public float breakImpulse = 1f;

    public SpriteRenderer spriteRend;
    public GameObject gift, coin;
    public bool hasAnimal;
    void Start()
    {
        isPartBroken = new bool[brokenParts.Length];
        collapseTimeStart = collapseTime;
    }

    void Update()
    {
        if (isCollapsing && hasAnimal)
        {
            collapseTime -= Time.deltaTime;
            for (int i = 0; i < brokenParts.Length; i++)
            {
                // Part i breaks once the remaining time drops below (n-1-i)/n of the full time.
                // For example, with 4 parts and 2 seconds, parts 0–3 break below 1.5, 1.0, 0.5 and
                // 0 seconds.
                if (!isPartBroken[i] && collapseTime < (brokenParts.Length - 1 - i) * collapseTimeStart / brokenParts.Length)
                {
                    BreakPart(i);
                }
            }
            if (collapseTime <= 0)
            {
                // The platforms are compared by instance ID, so the player fails only when
                // standing on this exact platform.
                if (JumperControllerV2.instance.currentPlatform.gameObject.GetInstanceID() == gameObject.GetInstanceID() && !JumperControllerV2.instance.jumping)
                {
                    JumperControllerV2.instance.Failed(true);
                    // Clearing hasAnimal stops the countdown on later frames.
                    hasAnimal = false;
                }
                Break();  
            }
        }
    }

    public void BreakPart(int index)
    {
        if(hasAnimal)
            SoundController.instance.PlaySound(Sounds.GroundBreak);
        isPartBroken[index] = true;
        brokenParts[index].isKinematic = false;
        brokenParts[index].AddForce(Vector2.down * breakImpulse, ForceMode2D.Impulse);
        // The spin direction alternates by index: even parts get negative torque and odd parts get
        // positive, so neighbouring pieces rotate apart.
        brokenParts[index].AddTorque(breakTorque * ((index % 2 == 0) ? -1 : 1), ForceMode2D.Impulse);

    }

    public void Break()
    {
        isBroken = true;
    }
}
