// Stand-in for UnityEngine.Canvas and CanvasGroup: every root canvas is a screen-space overlay that fills the screen (its
// RectTransform is placed and scaled by UIRaycast each frame); a CanvasGroup's interactable gates the Selectables under it.
using UnityEngine.UI;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        static Canvas()
        {
            UIRaycast.Register();
        }

        internal override void Attach(GameObject go)
        {
            base.Attach(go);
            UIRaycast.EnsureRect(go);
        }

        void Awake()
        {
            UIRaycast.AddCanvas(this);
        }
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }
    }
}
