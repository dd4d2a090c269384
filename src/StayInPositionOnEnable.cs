/*
 * On each enable, snaps the RectTransform's anchored position to pos during the following Update,
 * not in OnEnable itself.
 */
using UnityEngine;

public class StayInPositionOnEnable : MonoBehaviour
{
    public Vector2 pos;

    private bool isEnabled = false;

    void OnEnable()
    {
        isEnabled = true;
    }

    void Update()
    {
        if (isEnabled)
        {
            isEnabled = false;
            GetComponent<RectTransform>().anchoredPosition = pos;
        }
    }
}
