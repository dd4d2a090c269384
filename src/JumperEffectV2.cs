/*
 * Registers the effect's transform with the controller while enabled, so floating-origin shifts
 * move it with the level.
 */
using System.Collections.Generic;
using UnityEngine;

public class JumperEffectV2 : MonoBehaviour
{
    void OnEnable()
    {
        JumperControllerV2.instance.transformsToReposition.Add(transform);
    }

    void OnDisable()
    {
        JumperControllerV2.instance.transformsToReposition.Remove(transform);
    }

}
