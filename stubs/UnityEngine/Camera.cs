// Stand-in for UnityEngine.Camera: an orthographic camera that maps screen points to the world and back with
// the host's screen size (or its target texture's); there is no renderer, so Render draws nothing. Each frame,
// after Update, the cameras "render": renderers get OnBecameVisible/Invisible and camera scripts OnPreRender.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] RenderTexture m_TargetTexture;

        static Camera()
        {
            if (!Host.FrameSystems.Contains(RenderFrame))
            {
                Host.FrameSystems.Add(RenderFrame);
            }
        }

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.SceneObjects())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy)
                    {
                        continue;
                    }
                    foreach (Component c in go.components)
                    {
                        if (c is Camera cam && cam.enabled && !cam.destroyed)
                        {
                            return cam;
                        }
                    }
                }
                return null;
            }
        }

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        public RenderTexture targetTexture
        {
            get { return m_TargetTexture; }
            set { m_TargetTexture = value; }
        }

        public int pixelWidth
        {
            get { return m_TargetTexture != null ? m_TargetTexture.width : Screen.width; }
        }

        public int pixelHeight
        {
            get { return m_TargetTexture != null ? m_TargetTexture.height : Screen.height; }
        }

        public float aspect
        {
            get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; }
        }

        // Screen (0,0) is the bottom-left corner; z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = m_OrthographicSize;
            float halfWidth = halfHeight * aspect;
            Vector3 local = new Vector3((position.x / pixelWidth - 0.5f) * 2f * halfWidth, (position.y / pixelHeight - 0.5f) * 2f * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = ToLocal(position);
            float halfHeight = m_OrthographicSize;
            float halfWidth = halfHeight * aspect;
            return new Vector3((local.x / (2f * halfWidth) + 0.5f) * pixelWidth, (local.y / (2f * halfHeight) + 0.5f) * pixelHeight, local.z);
        }

        // There is no renderer: the target texture keeps whatever was cleared into it.
        public void Render()
        {
        }

        Vector3 ToLocal(Vector3 world)
        {
            return Quaternion.Inverse(transform.rotation) * (world - transform.position);
        }

        // Whether a world box overlaps the camera's view rectangle.
        internal bool Sees(Bounds b)
        {
            float halfHeight = m_OrthographicSize;
            float halfWidth = halfHeight * aspect;
            Vector3 lo = b.min;
            Vector3 hi = b.max;
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = ToLocal(new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z));
                minX = Mathf.Min(minX, p.x);
                maxX = Mathf.Max(maxX, p.x);
                minY = Mathf.Min(minY, p.y);
                maxY = Mathf.Max(maxY, p.y);
            }
            return minX <= halfWidth && maxX >= -halfWidth && minY <= halfHeight && maxY >= -halfHeight;
        }

        static void RenderFrame()
        {
            Renderer.UpdateVisibility(main);
            foreach (GameObject go in Host.SceneObjects())
            {
                if (!go.activeInHierarchy || !go.components.Exists(c => c is Camera cam && cam.enabled))
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Behaviour b && b.enableCalled && !b.destroyed)
                    {
                        Host.Send(b, "OnPreRender");
                    }
                }
            }
        }
    }
}
