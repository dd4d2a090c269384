/*
 * Base popup state machine. Start applies defaultState; Show resets scale to zero and then grows
 * it toward 1 each frame with SmoothDamp until it becomes Active. Hide only marks BeginHide, so
 * the next Update deactivates the object in one step.
 */
using UnityEngine;

public class PopupBase : MonoBehaviour
{
	public PopupState defaultState = PopupState.BeginHide;
	public PopupState state;

	[HideInInspector] public float smoothTime = 0.1f;
	[HideInInspector] public float scale = 0f;
	[HideInInspector] public float velocity = 0f;

	void Awake()
	{

	}

	public virtual void Start()
	{
		state = defaultState;

		if (state == PopupState.BeginHide)
		{
			Hide();
		}
		else if(state == PopupState.BeginShow)
		{
			Show();
		}
	}

	public virtual void Init()
	{

	}

	public virtual void Hide()
	{
		state = PopupState.BeginHide;
	}

	public virtual void Show()
	{
		state = PopupState.BeginShow;

		scale = 0f;
		// One damping step here means the first shown frame starts just above zero scale.
		scale = Mathf.SmoothDamp(scale, 1f, ref velocity, smoothTime);

		transform.localScale = Vector3.one * scale;

		// Activating last lets Update begin with the scale already reset.
		gameObject.SetActive(true);
	}

	public virtual void Update()
	{
		switch (state)
		{
			case PopupState.BeginShow:
			{
				scale = Mathf.SmoothDamp(scale, 1f, ref velocity, smoothTime);

				transform.localScale = Vector3.one * scale;

				if (scale >= 1f)
				{
					state = PopupState.Active;
				}

				break;
			}

			case PopupState.BeginHide:
			{
				// The base class hides instantly; subclasses may override this to animate it.
				state = PopupState.Inactive;

				gameObject.SetActive(false);

				break;
			}
		}
	}
}
