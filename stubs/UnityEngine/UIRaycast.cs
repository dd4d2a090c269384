// Part of the stand-in engine (not a Unity type): the UI's input module and raycaster. Each frame, before Update, it lays out
// the root canvases and turns the host's touches into pointer events on the UI, as Unity's EventSystem does.
// Layout: every root Canvas is a screen-space overlay, and its active HorizontalLayoutGroups place their children.
// Its RectTransform sits at the screen centre, unrotated, with scale s and size Screen / s, where s = Screen.height /
// referenceResolution.y of an enabled CanvasScaler on it (the game's scripts turn screen pixels into canvas units by
// height), else 1. So a RectTransform's world position is in screen pixels, an anchoredPosition is in canvas units from
// its parent's centre, and its screen rectangle is sizeDelta * lossyScale.
// Raycast: the enabled graphics with raycastTarget, on active objects under an active, enabled Canvas, whose rectangle holds
// the point; topmost first (drawn later = on top: later in a depth-first walk of the hierarchy; a canvas made later lies
// above an earlier one). Colour and alpha don't matter, as in Unity; CanvasGroup gates clicks only (Selectable).
// Touch began: OnPointerDown goes to the first object, from the hit one up its parents, with an IPointerDownHandler.
// Touch ended: OnPointerUp to that object (or, if it had none, to the click handler), then OnPointerClick to the first
// IPointerClickHandler above the hit if it is the same one as at the press (Button invokes onClick, Toggle flips isOn).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public static class UIRaycast
    {
        class Press
        {
            public PointerEventData data;
            public GameObject press;
            public GameObject click;
        }

        static List<Canvas> canvases = new List<Canvas>();
        static Dictionary<int, Press> presses = new Dictionary<int, Press>();

        // The screen point at the centre of a UI object's RectTransform (e.g. to tap a button: Host.Tap(ScreenCenter(button))).
        public static Vector2 ScreenCenter(Component c)
        {
            PlaceCanvases();
            Vector3 p = c.transform.position;
            return new Vector2(p.x, p.y);
        }

        internal static void Register()
        {
            Action a = Process;
            if (!Host.InputSystems.Contains(a))
            {
                Host.InputSystems.Add(a);
            }
        }

        internal static void EnsureRect(GameObject go)
        {
            if (!(go.transform is RectTransform))
            {
                go.AddComponent(typeof(RectTransform));
            }
        }

        internal static void AddCanvas(Canvas c)
        {
            if (!canvases.Contains(c))
            {
                canvases.Add(c);
            }
            PlaceCanvas(c);
        }

        internal static void PlaceCanvas(Canvas c)
        {
            if (c != null && IsRoot(c))
            {
                Place(c);
            }
        }

        static bool IsRoot(Canvas c)
        {
            Transform p = c.transform.parent;
            return p == null || p.GetComponentInParent<Canvas>() == null;
        }

        internal static void PlaceCanvases()
        {
            canvases.RemoveAll(c => c == null);
            foreach (Canvas c in canvases)
            {
                PlaceCanvas(c);
            }
        }

        static void Place(Canvas c)
        {
            RectTransform rt = (RectTransform)c.transform;
            CanvasScaler scaler = c.GetComponent<CanvasScaler>();
            float s = scaler != null && scaler.enabled && scaler.referenceResolution.y > 0f ? Screen.height / scaler.referenceResolution.y : 1f;
            Vector3 ps = rt.parent == null ? Vector3.one : rt.parent.lossyScale;
            rt.localScale = new Vector3(ps.x == 0f ? s : s / ps.x, ps.y == 0f ? s : s / ps.y, ps.z == 0f ? s : s / ps.z);
            rt.rotation = Quaternion.identity;
            rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            rt.sizeDelta = new Vector2(Screen.width / s, Screen.height / s);
            foreach (HorizontalLayoutGroup g in c.GetComponentsInChildren<HorizontalLayoutGroup>())
            {
                if (g.enabled)
                {
                    g.Arrange();
                }
            }
        }

        // Appends the canvas's graphics under the point, topmost first.
        internal static void Raycast(Canvas canvas, Vector2 point, List<RaycastResult> results)
        {
            if (canvas == null || !canvas.isActiveAndEnabled)
            {
                return;
            }
            List<Graphic> drawn = new List<Graphic>();
            Collect(canvas.transform, drawn);
            for (int i = drawn.Count - 1; i >= 0; i--)
            {
                Graphic g = drawn[i];
                if (g.enabled && g.raycastTarget && Contains(g.rectTransform, point))
                {
                    results.Add(new RaycastResult { gameObject = g.gameObject });
                }
            }
        }

        static void Collect(Transform t, List<Graphic> drawn)
        {
            if (!t.gameObject.activeSelf)
            {
                return;
            }
            drawn.AddRange(t.GetComponents<Graphic>());
            for (int i = 0; i < t.childCount; i++)
            {
                Collect(t.GetChild(i), drawn);
            }
        }

        static bool Contains(RectTransform rt, Vector2 point)
        {
            if (rt == null)
            {
                return false;
            }
            Vector3 s = rt.lossyScale;
            if (s.x == 0f || s.y == 0f)
            {
                return false;
            }
            Vector3 local = rt.InverseTransformPoint(new Vector3(point.x, point.y, rt.position.z));
            return rt.rect.Contains(new Vector2(local.x, local.y));
        }

        static List<RaycastResult> RaycastAll(Vector2 point)
        {
            List<RaycastResult> results = new List<RaycastResult>();
            for (int i = canvases.Count - 1; i >= 0; i--)
            {
                if (canvases[i] != null && IsRoot(canvases[i]))
                {
                    Raycast(canvases[i], point, results);
                }
            }
            return results;
        }

        static void Process()
        {
            PlaceCanvases();
            foreach (Touch t in Input.touches)
            {
                if (t.phase == TouchPhase.Began)
                {
                    Down(t);
                }
                else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                {
                    Up(t);
                }
            }
        }

        static void Down(Touch t)
        {
            Press p = new Press { data = new PointerEventData(Object.FindObjectOfType<EventSystem>()) { position = t.position } };
            presses[t.fingerId] = p;
            List<RaycastResult> hits = RaycastAll(t.position);
            if (hits.Count == 0)
            {
                return;
            }
            GameObject hit = hits[0].gameObject;
            p.click = Handler<IPointerClickHandler>(hit);
            GameObject down = Handler<IPointerDownHandler>(hit);
            Execute<IPointerDownHandler>(down, h => h.OnPointerDown(p.data));
            p.press = down != null ? down : p.click;
        }

        static void Up(Touch t)
        {
            Press p;
            if (!presses.TryGetValue(t.fingerId, out p))
            {
                return;
            }
            presses.Remove(t.fingerId);
            p.data.position = t.position;
            Execute<IPointerUpHandler>(p.press, h => h.OnPointerUp(p.data));
            if (t.phase != TouchPhase.Ended || p.click == null)
            {
                return;
            }
            List<RaycastResult> hits = RaycastAll(t.position);
            if (hits.Count > 0 && Handler<IPointerClickHandler>(hits[0].gameObject) == p.click)
            {
                Execute<IPointerClickHandler>(p.click, h => h.OnPointerClick(p.data));
            }
        }

        // The first object, from this one up its parents, with an active and enabled handler of the kind.
        static GameObject Handler<T>(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (Handlers<T>(t.gameObject).Count > 0)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        static List<T> Handlers<T>(GameObject go)
        {
            List<T> list = new List<T>();
            foreach (T h in go.GetComponents<T>())
            {
                if (!(h is Behaviour b) || b.isActiveAndEnabled)
                {
                    list.Add(h);
                }
            }
            return list;
        }

        static void Execute<T>(GameObject go, Action<T> send)
        {
            if (go == null)
            {
                return;
            }
            foreach (T h in Handlers<T>(go))
            {
                try
                {
                    send(h);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }
    }
}
