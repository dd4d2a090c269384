using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Text and bar that SpeedUpTimer fills; the bar is moved through its localPosition x.
/// </summary>
public class TimerCanvas : MonoBehaviour
{
    public Text timeLeft;
    public Transform maskedProgress;

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
