/*
 * Asks World to refresh the no-ads price whenever enabled, and once more shortly after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoAdsPriceSetter : MonoBehaviour
{
	void OnEnable()
	{
		if (World.instance != null)
		{
			World.instance.SetNoAdsPrice();
		}
	}

	void Start()
	{
		Invoke("OnEnable", 0.05f); /// 50 ms
	}
}
