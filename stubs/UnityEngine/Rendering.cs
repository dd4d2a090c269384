// Stand-in for UnityEngine.Renderer, SpriteRenderer, MeshRenderer, Material and Sprite: nothing is drawn; a
// renderer keeps its material (an instance copy on first `material` read, as Unity), its bounds come from the
// transform (a sprite is its pixel size at 100 pixels per unit), and it tells its object when those bounds
// enter or leave the main camera's view.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps per renderer the material, the enabled flag and the visibility last reported. Bounds
    /// are the eight corners of the local box carried through the transform and wrapped in an
    /// axis-aligned box. UpdateVisibility gathers every message before sending any and skips
    /// objects destroyed in between, so handlers run only after the scan over scene objects ends.
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        bool instanced;
        bool visible;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material material
        {
            get
            {
                if (!instanced && m_Material != null)
                {
                    string original = m_Material.name;
                    m_Material = Instantiate(m_Material);
                    m_Material.name = original + " (Instance)";
                    instanced = true;
                }
                return m_Material;
            }
            set
            {
                m_Material = value;
                instanced = false;
            }
        }

        public Material sharedMaterial
        {
            get { return m_Material; }
            set
            {
                m_Material = value;
                instanced = false;
            }
        }

        public Bounds bounds
        {
            get { return WorldBounds(); }
        }

        // The box in the object's own space: a unit box, scaled by the transform.
        internal virtual Bounds LocalBounds()
        {
            return new Bounds(Vector3.zero, Vector3.one);
        }

        internal virtual Bounds WorldBounds()
        {
            Bounds local = LocalBounds();
            Vector3 lo = local.min;
            Vector3 hi = local.max;
            Bounds world = new Bounds(transform.TransformPoint(lo), Vector3.zero);
            for (int i = 1; i < 8; i++)
            {
                world.Encapsulate(transform.TransformPoint(new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z)));
            }
            return world;
        }

        // After each frame's Update: OnBecameVisible/OnBecameInvisible to the objects whose renderers entered or
        // left the camera's view (none is seen without a camera).
        internal static void UpdateVisibility(Camera cam)
        {
            List<KeyValuePair<GameObject, string>> messages = new List<KeyValuePair<GameObject, string>>();
            foreach (GameObject go in Host.SceneObjects())
            {
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components)
                {
                    if (!(c is Renderer r))
                    {
                        continue;
                    }
                    bool now = active && r.m_Enabled && cam != null && cam.Sees(r.WorldBounds());
                    if (now != r.visible)
                    {
                        r.visible = now;
                        if (active)
                        {
                            messages.Add(new KeyValuePair<GameObject, string>(go, now ? "OnBecameVisible" : "OnBecameInvisible"));
                        }
                    }
                }
            }
            foreach (KeyValuePair<GameObject, string> m in messages)
            {
                if (!m.Key.destroyed)
                {
                    m.Key.SendMessage(m.Value);
                }
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        internal override Bounds LocalBounds()
        {
            if (m_Sprite == null)
            {
                return new Bounds(Vector3.zero, Vector3.zero);
            }
            return new Bounds(Vector3.zero, new Vector3(m_Sprite.rect.width / Sprite.PixelsPerUnit, m_Sprite.rect.height / Sprite.PixelsPerUnit, 0f));
        }
    }

    public class MeshRenderer : Renderer
    {
        // The mesh filter's mesh bounds, or a unit box without one.
        internal override Bounds LocalBounds()
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            if (filter != null && filter.sharedMesh != null)
            {
                return filter.sharedMesh.bounds;
            }
            return base.LocalBounds();
        }
    }

    public class Material : Object
    {
        [SerializeField] Texture m_MainTexture;
        [SerializeField] List<string> m_TextureNames = new List<string>();
        [SerializeField] List<Texture> m_Textures = new List<Texture>();
        [SerializeField] List<string> m_ColorNames = new List<string>();
        [SerializeField] List<Color> m_Colors = new List<Color>();

        public Texture mainTexture
        {
            get { return m_MainTexture; }
            set { m_MainTexture = value; }
        }

        public Color color
        {
            get
            {
                int i = m_ColorNames.IndexOf("_Color");
                return i < 0 ? Color.white : m_Colors[i];
            }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string name, Color value)
        {
            int i = m_ColorNames.IndexOf(name);
            if (i < 0)
            {
                m_ColorNames.Add(name);
                m_Colors.Add(value);
            }
            else
            {
                m_Colors[i] = value;
            }
        }

        public void SetTexture(string name, Texture value)
        {
            if (name == "_MainTex")
            {
                m_MainTexture = value;
                return;
            }
            int i = m_TextureNames.IndexOf(name);
            if (i < 0)
            {
                m_TextureNames.Add(name);
                m_Textures.Add(value);
            }
            else
            {
                m_Textures[i] = value;
            }
        }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Every sprite here uses 100 pixels per unit, Unity's default, where Unity lets each
        /// sprite set its own.
        /// </summary>
        internal const float PixelsPerUnit = 100f;
        [SerializeField] Rect m_Rect;
        [SerializeField] Texture2D m_Texture;

        Sprite()
        {
        }

        public Rect rect
        {
            get { return m_Rect; }
        }

        public Texture2D texture
        {
            get { return m_Texture; }
        }

        // A blank sprite over its own blank texture, as the scenes use for art that isn't there.
        public static Sprite Blank(int width, int height, string name = "sprite")
        {
            return new Sprite { name = name, m_Rect = new Rect(0f, 0f, width, height), m_Texture = new Texture2D(width, height) { name = name } };
        }
    }
}

namespace UnityEngine.Rendering
{
    internal class Placeholder
    {
    }
}
