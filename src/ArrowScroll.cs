/*
 * Makes a UI element act as a hold-to-scroll arrow: while a pointer is held on it, Update moves
 * the ScrollRect by scrollSpeed per second and shrinks the element toward minScale; on release it
 * grows back toward maxScale.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ArrowScroll : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField] Vector2 scrollSpeed = Vector2.zero;
    [SerializeField] float scaleSpeed = 1;
    [SerializeField] float minScale = 0.75f;
    [SerializeField] float maxScale = 1;

    [SerializeField] private ScrollRect scrollRect;

    private bool scroll;

    public void OnPointerDown(PointerEventData eventData)
    {
        scroll = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        scroll = false;
    }

    private void Update()
    {
        Scroll();
        // Scale changes uniformly at scaleSpeed per second: with scaleSpeed 1 it goes from 1 to
        // 0.75 in 0.25 s.
        float scaleDirection = 1;
        if(scroll)
        {
            scaleDirection = -1;
        }

        Vector3 scale = this.transform.localScale;
        scale.x += scaleSpeed * Time.deltaTime * scaleDirection;
        scale.x = Mathf.Clamp(scale.x, minScale, maxScale);
        scale.y = scale.z = scale.x;
        this.transform.localScale = scale;
    }

    private void Scroll()
    {
        if(scroll)
        {
            Vector2 pos = scrollRect.normalizedPosition + (scrollSpeed * Time.deltaTime);
            // Each axis is clamped to 0–1, so holding past an edge stays there.
            pos.x = Mathf.Clamp(pos.x, 0, 1);
            pos.y = Mathf.Clamp(pos.y, 0, 1);
            scrollRect.normalizedPosition = pos;
        }
    }
}
