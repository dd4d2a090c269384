/*
 * Every frame, this object's world rotation is set back to zero.
 */
using UnityEngine;

public class LockEulerAngles : MonoBehaviour
{  
    void Update()
    {
        transform.eulerAngles = Vector3.zero;
    }
}
