using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Raises OnTouchStart when the screen is pressed and OnTouchEnd when it is released (the first
/// touch drives the mouse button).
/// </summary>
public class FlyingGameInputManager : MonoBehaviour
{
    public static FlyingGameInputManager instance;

    public UnityEvent OnTouchStart = new UnityEvent();
    public UnityEvent OnTouchEnd = new UnityEvent();

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            OnTouchStart.Invoke();
        }

        if (Input.GetMouseButtonUp(0))
        {
            OnTouchEnd.Invoke();
        }
    }
}
