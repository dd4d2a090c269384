/*
 * Controls a side-scrolling runner body. Each physics step pushes it right and, while the mouse
 * button or a touch is held, makes it jump off the ground or dive in the air. A hard head-on hit
 * ends the run, and after that a tap reloads the intro scene. A detached visual transform is
 * interpolated between physics steps, and the camera follows it with a zoom that widens as the
 * body climbs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    public Transform bodyTransform;
    public Vector3 previousPosition;
    public Rigidbody2D body;
    public Rigidbody2D hook;
    public SpringJoint2D hookJoint;
    public Camera cam;
    public LineRenderer line;

    public LayerMask maskGround;

    bool hookThrown;
    public float hookForce= 1;
    public float runForce;
    public Vector2 jumpForce;
    public Vector2 diveForce;
    public float pullSpeed = 2;
    public float camOffset = 10;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Impacts slower than 20 units per second never end the game. lastVel is taken from before
        // the physics step because the contact has already changed the body's velocity.
        if (lastVel.magnitude < 20) return;

        // A dot product below -0.8 means the contact normal points back against the motion to
        // within about 37 degrees.
        if (Vector2.Dot(lastVel.normalized, collision.contacts[0].normal) < -0.8f)
        {
            gameOver = true;
        }
    }

    bool gameOver;
    Vector2 lastVel;

    private void Start()
    {
        // Unparenting lets the visual be placed by interpolation instead of moving in step with
        // the physics transform.
        bodyTransform.SetParent(null);
    }
    private void FixedUpdate()
    {
        lastVel = body.velocity;
        bodyTransform.position = transform.position;
        previousPosition = bodyTransform.position;
        body.AddForce(Vector2.right * runForce);

        if (Input.GetMouseButton(0))
        {
            // Ground is any maskGround collider within a 0.9 circle just below the centre; the
            // force is added on every physics step while the button is held.
            if(Physics2D.OverlapCircle(transform.position + Vector3.down * 0.01f, .9f, maskGround))
            {
                body.AddForce(jumpForce);
            }
            else
            {
                body.AddForce(diveForce);
            }
        }
    }

    private void Update()
    {
        // Fraction of the fixed step that has already passed: 0.01 s after the last step, with a
        // 0.02 s step, gives 0.5.
        float interpPerc = (Time.time - Time.fixedTime) / Time.fixedDeltaTime;
        bodyTransform.position = Vector3.Lerp(previousPosition, transform.position, interpPerc);

        if (gameOver)
        {
            if (Input.GetMouseButtonDown(0))
            {
                SceneManager.LoadScene((int)Scenes.CalneNorIntro);
            }
        }
        else
        {
            MountainGenerator.instance.textScore.text = MountainGenerator.instance.score.ToString("0");

            // With camOffset 10 and the body at y 30, the camera centre sits at y 25 and the size
            // is 12.5; near the ground the size stays at 5 / 1.6.
            Vector3 newPos = bodyTransform.position;
            newPos.z = -10;
            newPos.y += camOffset;
            newPos.y /= 1.6f;
            cam.orthographicSize = Mathf.Max(5, bodyTransform.position.y - camOffset) / 1.6f;
            // Shifting right by 80% of the half width keeps the runner toward the left of the
            // view.
            newPos.x += cam.orthographicSize * cam.aspect * 0.8f;
            cam.transform.position = newPos;
        }
    }
}
