/*
 * Keeps the coin's transform in the controller's reposition list while it is enabled, and swings
 * its x scale between -1 and 1 with a sine of time.
 */
using System.Collections.Generic;
using UnityEngine;

public class JumperCoinV2 : MonoBehaviour
{
    bool taken;

    void OnEnable()
    {
        JumperControllerV2.instance.transformsToReposition.Add(transform);
    }

    void OnDisable()
    {
        JumperControllerV2.instance.transformsToReposition.Remove(transform);
    }

    void Update()
    {
        transform.localScale = new Vector3(Mathf.Sin(Time.time * 4), 1, 1);
    }
}
