/*
 * Builds one mesh at Start from inspector-set vertices, triangle indices and UVs, assigns it as
 * the filter's shared mesh, and recalculates its bounds, normals and tangents.
 */
using UnityEngine;

public class CustomMeshFilter : MonoBehaviour
{
    public MeshFilter meshFilter;
    public Vector3[] verts = new Vector3[4];
    public Vector2[] uvs = new Vector2[4];
    public int[] tris = new int[6];

    // Use this for initialization
    void Start()
    {
        Mesh mesh = new Mesh();
        mesh.vertices = verts;
        // Every triangle index must be below verts.Length, so 0 to 3 with the default four
        // vertices.
        mesh.triangles = tris;
        mesh.uv = uvs;
        meshFilter.sharedMesh = mesh;
        meshFilter.sharedMesh.RecalculateBounds();
        meshFilter.sharedMesh.RecalculateNormals();
        meshFilter.sharedMesh.RecalculateTangents();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
