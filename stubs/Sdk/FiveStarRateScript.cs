// Stand-in for the vendor SDK's FiveStarRateScript: the rate prompt; keeps its store url and finish callback.
using System;
using UnityEngine;

public class FiveStarRateScript : MonoBehaviour
{
    public string url;
    public Action OnFinishRate;
}
