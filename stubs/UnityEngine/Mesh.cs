// Stand-in for UnityEngine.Mesh, MeshFilter, LineRenderer and TextMesh: a mesh keeps its vertices, triangles
// and uvs and really computes its bounds and normals; a line keeps its points and colours, a text mesh its text.
namespace UnityEngine
{
    public class Mesh : Object
    {
        [SerializeField] Vector3[] m_Vertices = new Vector3[0];
        [SerializeField] int[] m_Triangles = new int[0];
        [SerializeField] Vector2[] m_Uv = new Vector2[0];
        [SerializeField] Vector3[] m_Normals = new Vector3[0];
        [SerializeField] Bounds m_Bounds;

        // Read and written as copies, as Unity does.
        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        // Setting the triangles recalculates the bounds, as Unity does.
        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set
            {
                m_Triangles = value == null ? new int[0] : (int[])value.Clone();
                RecalculateBounds();
            }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])m_Uv.Clone(); }
            set { m_Uv = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        public Bounds bounds
        {
            get { return m_Bounds; }
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                m_Bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (Vector3 v in m_Vertices)
            {
                b.Encapsulate(v);
            }
            m_Bounds = b;
        }

        // Each vertex normal is the area-weighted sum of its triangles' normals.
        public void RecalculateNormals()
        {
            Vector3[] normals = new Vector3[m_Vertices.Length];
            for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
            {
                int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
                if (a >= normals.Length || b >= normals.Length || c >= normals.Length)
                {
                    continue;
                }
                Vector3 n = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                normals[a] += n;
                normals[b] += n;
                normals[c] += n;
            }
            for (int i = 0; i < normals.Length; i++)
            {
                normals[i] = normals[i].normalized;
            }
            m_Normals = normals;
        }

        // Tangents only feed shading, and nothing is shaded: there is nothing to keep.
        public void RecalculateTangents()
        {
        }
    }

    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        bool instanced;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set
            {
                m_Mesh = value;
                instanced = false;
            }
        }

        // A copy of the shared mesh the first time it is read, as Unity; an assigned mesh is this filter's own.
        public Mesh mesh
        {
            get
            {
                if (!instanced && m_Mesh != null)
                {
                    string original = m_Mesh.name;
                    m_Mesh = Instantiate(m_Mesh);
                    m_Mesh.name = original + " Instance";
                    instanced = true;
                }
                return m_Mesh;
            }
            set
            {
                m_Mesh = value;
                instanced = true;
            }
        }
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[2];
        [SerializeField] Color m_StartColor = Color.white;
        [SerializeField] Color m_EndColor = Color.white;

        public Color startColor
        {
            get { return m_StartColor; }
            set { m_StartColor = value; }
        }

        public Color endColor
        {
            get { return m_EndColor; }
            set { m_EndColor = value; }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            m_Positions[index] = position;
        }

        // The points are in world space.
        internal override Bounds WorldBounds()
        {
            Bounds b = new Bounds(m_Positions.Length > 0 ? m_Positions[0] : transform.position, Vector3.zero);
            foreach (Vector3 p in m_Positions)
            {
                b.Encapsulate(p);
            }
            return b;
        }
    }

    public class TextMesh : Component
    {
        [SerializeField] string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
    }
}
