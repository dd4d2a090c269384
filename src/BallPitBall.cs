/*
 * Drives one ball in a ball pit: it picks a random material at start, then teleports the ball back
 * above the pit when it leaves the trigger given to SetArea or, with returnAutomatically on, after
 * about three seconds spent more than 3 units from the pit.
 */
using UnityEngine;

public class BallPitBall : MonoBehaviour
{
    public Rigidbody rb;
    public MeshRenderer mr;
    public Material[] mats;
    public Transform pit;
    [SerializeField] private Shadow shadow;
    public Shadow Shadow => shadow;
    [HideInInspector] public int index = 0;
    public bool returnAutomatically = false;
    private GameObject area;
    private float timeOffset = 0f; // we want the balls to return to the ball pit but at different times, otherwise they get stuck into each other


    public void SetArea(GameObject _area) 
    {
        area = _area; 
    }

    private void Start()
    {
        mr.sharedMaterial = mats[Random.Range(0, mats.Length)];
        timeOffset = Random.Range(-0.2f, 0.2f);
        returnTimer = 3f + timeOffset;
    }

    private void OnTriggerExit(Collider other)
    {
        if (area?.gameObject == other.gameObject)
		{
            ReturnToPit();
        }
    }

    private float returnTimer = 3f;
    private void Update()
    {
        if (!returnAutomatically)
			return;
        
        if (Vector3.Distance(rb.position, pit.position) > 3f)
        {
            // The timer only runs while the ball is far away and is not reset when it comes back,
            // so time away adds up; with an offset of 0.1 the return fires after 3.1 seconds in
            // total.
            returnTimer -= Time.deltaTime;
            if(returnTimer <= 0)
            {
                returnTimer = 3f + timeOffset;
                ReturnToPit();
            }
        }
    }

    public void ReturnToPit()
    {
        transform.position = pit.position + new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), 2, 0);
    }
}
