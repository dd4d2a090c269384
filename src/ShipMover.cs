/*
 * Moves an object back and forth along local x between minX and maxX. A random duration from
 * switchSpeedAfterTime sets when a new random speed is picked from speeds, but the pick only
 * happens while the renderer is off screen. At either limit the direction reverses, and the x
 * scale is flipped to face the way of travel.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipMover : MonoBehaviour
{
    [SerializeField]
    private List<float> switchSpeedAfterTime = new List<float>();
    [SerializeField]
    private List<float> speeds = new List<float>();
    [SerializeField]
    private float minX;
    [SerializeField]
    private float maxX;

    private bool canSwapDirection = true;
    private float timeUntilSwitch;
    private float currentSpeed;

    private void OnBecameVisible()
    {
        //get off screen before moving again - otherwise no one will see it due to speed!
        canSwapDirection = false;
    }

    private void OnBecameInvisible()
    {
        canSwapDirection = true;
    }

    private void Update()
    {
        if (timeUntilSwitch > 0)
        {
            timeUntilSwitch -= Time.deltaTime;
        }          

        // Speed and timer both start at 0, so the first off-screen frame picks both; with an empty
        // list the old value stays.
        if (timeUntilSwitch <= 0 && canSwapDirection)
        {
            ChooseNewTimer();
            ChooseNewSpeed();
            CheckOrientation();
        }

        // Checking the direction as well as the limit keeps it from reversing again every frame
        // while still past the edge.
        if ((transform.localPosition.x >= maxX && currentSpeed > 0) || (transform.localPosition.x <= minX && currentSpeed < 0))
        {
            currentSpeed *= -1;
            CheckOrientation();
        }

        // Not scaled by deltaTime, so speed is distance per frame.
        transform.localPosition += new Vector3(currentSpeed, 0, 0);
    }

    private void ChooseNewSpeed()
    {
        if (speeds.Count > 0)
        {
            currentSpeed = speeds[Random.Range(0, speeds.Count)];
        }
    }

    private void ChooseNewTimer()
    {
        if (switchSpeedAfterTime.Count > 0)
        {
            timeUntilSwitch = switchSpeedAfterTime[Random.Range(0, switchSpeedAfterTime.Count)];
        }
    }

    private void CheckOrientation()
    {
        var currentScale = transform.localScale;
        // Moving right needs a negative x scale and moving left a positive one; a speed of 0
        // leaves the scale as it is.
        if (currentSpeed > 0) // going right
        {
            if (currentScale.x > 0)
                transform.localScale = new Vector3(-currentScale.x, currentScale.y, currentScale.z);
        }
        else if (currentSpeed < 0) // going left
        {
            if (currentScale.x < 0)
                transform.localScale = new Vector3(-currentScale.x, currentScale.y, currentScale.z);
        }
    }
}
