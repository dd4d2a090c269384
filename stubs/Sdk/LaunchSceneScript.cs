// Stand-in for the vendor SDK's LaunchSceneScript: the launch screen's loading bar; it keeps and prints its progress.
using UnityEngine;

public class LaunchSceneScript : MonoBehaviour
{
    public float progress;

    public void ProgressTo(float value)
    {
        progress = value;
        Debug.Log("[Launch] progress " + value.ToString("0.00"));
    }
}
