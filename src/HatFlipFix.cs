/*
 * Undoes an exact horizontal flip of -1 after other updates, keeping the hat unmirrored.
 */
using UnityEngine;

public class HatFlipFix : MonoBehaviour
{
    void LateUpdate()
    {
        if(transform.localScale.x == -1)
        {
            transform.localScale = new Vector3(1, transform.localScale.y,transform.localScale.z);
        }
    }
}
