/*
 * Each frame, restores the element's saved anchored position unless a visible ad with nonzero
 * height is not at the bottom; in that case it shifts the element down by the ad height.
 */
using UnityEngine;
using UnityEngine.UI;

using LBLibrary;

public class GlobalMessageAdapt : MonoBehaviour
{
    RectTransform rectTransform;
    Vector2 anchorPos;

    void Awake()
    {
        rectTransform = gameObject.GetComponent<RectTransform>();
        anchorPos = rectTransform.anchoredPosition;
    }

    void Start()
    {

    }

    void Update()
    {
        Vector2 adsSize = Common.GetAdsRealSize();
        if (adsSize.y == 0 || Common.s_lastAdPos == Common.AdsPosition.Bottom || !Common.IsAdsReallyVisible())
        {
            rectTransform.anchoredPosition = anchorPos;
            return;
        }

        CanvasScaler canvasScaler = gameObject.GetComponentInParent<CanvasScaler>();
        // Converts screen pixels to canvas units: a 150 px ad on a 1500 px screen with reference
        // height 1334 gives 133.4.
        float _height = adsSize.y / Screen.height * canvasScaler.referenceResolution.y;
        rectTransform.anchoredPosition = anchorPos - new Vector2(0, _height);
    }
}
