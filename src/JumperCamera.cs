/*
 * On a 4:3 screen, sets the camera's orthographic size, moves the ground down by yAdjust and gives
 * it groundScaleAdjust as its y scale.
 */
using UnityEngine;

public class JumperCamera : MonoBehaviour
{
    public Camera mainCam;
    public Transform groundObj;
    public float camSize = 10;
    public float yAdjust = -1f;
    public float groundScaleAdjust = 1.2f;


    private void Awake()
    {
        // The aspect is compared exactly with the float value for 4:3, so screens that are only
        // close to 4:3 keep the defaults.
        if(mainCam.aspect == 1.3333334f)
        {
            mainCam.orthographicSize = camSize;
            groundObj.position = new Vector3(groundObj.position.x, groundObj.position.y + yAdjust, groundObj.position.z);
            groundObj.localScale = new Vector3(groundObj.localScale.x, groundScaleAdjust, groundObj.localScale.z);
        }
    }

    void Start()
    {
    }
}
