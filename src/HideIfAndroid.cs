/*
 * Deactivates its own GameObject during Awake when the app is running on Android, hiding it and
 * its children there.
 */
using UnityEngine;

public class HideIfAndroid : MonoBehaviour
{
	private void Awake()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			base.gameObject.SetActive(false);
		}
	}
}
