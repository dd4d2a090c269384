/*
 * Slides a UI element clear of the banner ad. Each frame it moves its anchored y toward a target
 * and clamps there without overshooting, at a rate that covers the ad's height in 0.2 s.
 * Top-anchored elements move down by the ad height while a visible ad sits at the top.
 * Bottom-anchored ones move up while a visible ad is anywhere else. Otherwise the target is the
 * position saved in Awake.
 */
using UnityEngine;

using LBLibrary;

public class TorvilorBannerAdRectTransformControl : MonoBehaviour
{
    /// <summary>
    /// Resting anchored position captured in Awake; every target and every reset of x is measured
    /// from it.
    /// </summary>
    public Vector3 m_oldPos = Vector3.zero;
    public enum AnchorType
    {
        Top,
        Bottom,
    }

    public AnchorType m_anchorType;
    protected RectTransform m_rectTransform;

    void Awake()
    {
        m_rectTransform = GetComponent<RectTransform>();
        m_oldPos = m_rectTransform.anchoredPosition;
    }

    void Update()
    {
        bool _visible = Common.IsAdsReallyVisible();
        Vector2 _size = Common.GetAdsRealSize();
        bool _top = Common.GetAdsLastPos() == Common.AdsPosition.Top ? true : false;
        float _slideTime = 0.2f;
        // For example, a 100-unit ad at 60 fps gives 100 / 0.2 / 60 ≈ 8.3 units per frame,
        // reaching the target in 12 frames.
        float _step = (_size.y / _slideTime) * Time.deltaTime;
        Vector2 _p = m_rectTransform.anchoredPosition;
        if (m_anchorType == AnchorType.Top)
        {
            float expectedPos = m_oldPos.y - _size.y;
            if (!_top || !_visible)
                expectedPos = m_oldPos.y;

            if (_p.y != expectedPos)
            {
                if (_p.y > expectedPos)
                {
                    float npos = (_p.y - _step);
                    if (npos < expectedPos)
                        npos = expectedPos;
                    m_rectTransform.anchoredPosition = new Vector2(m_oldPos.x, npos);
                }
                else if (_p.y < expectedPos)
                {
                    float npos = (_p.y + _step);
                    if (npos > expectedPos)
                        npos = expectedPos;
                    m_rectTransform.anchoredPosition = new Vector2(m_oldPos.x, npos);
                }
            }
        }
        else
        {
            float expectedPos = m_oldPos.y + _size.y;
            // Any ad position other than Top counts as not top here, so a visible ad there lifts
            // the element.
            if (_top || !_visible)
                expectedPos = m_oldPos.y;

            if (_p.y != expectedPos)
            {
                if (_p.y > expectedPos)
                {
                    float npos = (_p.y - _step);
                    if (npos < expectedPos)
                        npos = expectedPos;
                    m_rectTransform.anchoredPosition = new Vector2(m_oldPos.x, npos);
                }
                else if (_p.y < expectedPos)
                {
                    float npos = (_p.y + _step);
                    if (npos > expectedPos)
                        npos = expectedPos;
                    m_rectTransform.anchoredPosition = new Vector2(m_oldPos.x, npos);
                }
            }
        }
    }
}
