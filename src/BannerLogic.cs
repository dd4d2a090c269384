/*
 * Keeps chosen UI elements out from under a banner ad. Start records each element's starting
 * anchored y. Each frame while showAds is set, Update nudges the elements away from the banner's
 * edge until they are offset by the banner's height in canvas units, or snaps them back when no
 * banner is visible. ShowBanner finds the scene's instance, shows the ad and either turns the
 * shift on or resets the positions. An element that is being dragged or returning halts that
 * frame's adjustment.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BannerLogic : MonoBehaviour
{
    public bool showAds = false;
    public List<RectTransform> moveObjs;
    public Common.AdsPosition adPos;
    /// <summary>
    /// Holds the original y for each entry of moveObjs by index, so the list must keep the same
    /// length and order it had at Start.
    /// </summary>
    List<float> _pos = new List<float>();
    // Start is called before the first frame update
    void Start()
    {
        if (moveObjs.Count > 0)
        {
            for (int i = 0; i < moveObjs.Count; i++)
            {
                _pos.Add(moveObjs[i].anchoredPosition.y);
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (moveObjs.Count > 0 && showAds)
        {
            Vector2 adSize = Common.GetAdsRealSize();
            // With no measurable or visible banner, every element goes back to its recorded y.
            if (adSize == Vector2.zero || !WJUtils.IsAdsReallyVisible())
            {
                for (int i = 0; i < moveObjs.Count; i++)
                {
                    if (moveObjs[i].GetComponent<ItemBehaviour>() != null)
                    {
                        if (moveObjs[i].GetComponent<ItemBehaviour>().state == ItemState.Dragging || moveObjs[i].GetComponent<ItemBehaviour>().state == ItemState.Returning)
                        {
                            // Returning here ends the whole pass, so elements before a dragged one
                            // are already reset and those after it wait for a later frame.
                            return;
                        }
                    }
                    moveObjs[i].anchoredPosition = new Vector2(moveObjs[i].anchoredPosition.x, _pos[i]);
                }
                return;
            }

            for (int i = 0; i < moveObjs.Count; i++)
            {
                if (moveObjs[i].GetComponent<ItemBehaviour>() != null)
                {
                    if (moveObjs[i].GetComponent<ItemBehaviour>().state == ItemState.Dragging || moveObjs[i].GetComponent<ItemBehaviour>().state == ItemState.Returning)
                    {
                        return;
                    }
                }
                CanvasScaler scaler = moveObjs[i].GetComponentInParent<CanvasScaler>();
                // Converts the banner's pixel height to canvas units. Example: a 150 px banner on
                // a 1920 px screen with a 1920 reference height gives 150, so each frame moves 9
                // units; after 17 frames the element stops, up to one step past the 150 offset.
                float hight = (adSize.y / Screen.height) * scaler.referenceResolution.y;
                if (adPos == Common.AdsPosition.Bottom && moveObjs[i].anchoredPosition.y < _pos[i] + hight)
                {
                    // A bottom banner pushes elements up and a top banner pushes them down, each
                    // by 6% of the banner height per frame.
                    moveObjs[i].anchoredPosition = new Vector3(moveObjs[i].anchoredPosition.x, moveObjs[i].anchoredPosition.y + 0.06f * hight);
                }
                else if (adPos == Common.AdsPosition.Top && moveObjs[i].anchoredPosition.y > _pos[i] - hight)
                {
                    moveObjs[i].anchoredPosition = new Vector3(moveObjs[i].anchoredPosition.x, moveObjs[i].anchoredPosition.y - 0.06f * hight);
                }
            }

        }
    }

    public static void ShowBanner(Common.AdsPosition adsPosition, bool resetMoveObj = false)
    {
        BannerLogic l = FindObjectOfType<BannerLogic>();
        if (l != null)
        {
            Common.ShowAds(adsPosition);
            Debug.LogError(adsPosition + "------->>");
            // With resetMoveObj the ad is still shown, but showAds is cleared so the elements stay
            // at their original positions.
            if (resetMoveObj)
            {
                l.ResetMoveObj();
            }
            else
            {
                l.showAds = true;
            }
        }
    }

    /// <summary>
    /// Turns off the per-frame shift and restores every element's recorded y; it needs _pos, which
    /// Start fills.
    /// </summary>
    public void ResetMoveObj()
    {
        showAds = false;
        for (int i = 0; i < moveObjs.Count; i++)
        {
            moveObjs[i].anchoredPosition = new Vector2(moveObjs[i].anchoredPosition.x, _pos[i]);
        }
    }
}
