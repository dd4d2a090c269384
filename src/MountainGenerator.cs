/*
 * Builds endless hill terrain as a ring of chunkCount mesh chunks with edge colliders. Each chunk
 * continues a walk from pos whose heading swings between angle limits. When the player comes
 * within three chunk widths of pos, the oldest chunk is rebuilt at the end and everything shifts
 * left by one chunk width. score keeps the total shift, so the displayed distance keeps growing.
 */
using UnityEngine;
using UnityEngine.UI;

public class MountainGenerator : MonoBehaviour
{
    public static MountainGenerator instance;

    public float vertSize = 0.2f;
    public float turnSpeed = 1.0f;
    public Material matMountain;
    public Transform tPlayer;
    public PlayerController player;
    public int resolution = 1024;
    public int chunkCount = 4;
    Mesh[] meshes;
    Vector2[][] points;
    public Vector2 pos;
    float angle = -45;
    public float score;
    public Vector2 angleLimit;
    int turnLength;
    public int turnMinLength;
    public int turnMaxLength;
    GameObject[] chunks;
    int chunkIndex;

    public Text textScore;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        textScore.text = Mathf.FloorToInt(player.bodyTransform.position.x + score).ToString();
    }

    void FixedUpdate()
    {
        // With vertSize 0.2 and resolution 1024 a chunk width is 204.8, so generation starts 614.4
        // units ahead of the player.
        if (tPlayer.position.x + (vertSize * resolution * 3) > pos.x)
        {
            GenerateChunk();
            // Generating before shifting makes the new chunk shift along with the rest.
            RepositionChunks();
        }
    }

    void RepositionChunks()
    {
        float chunkWidth = vertSize * resolution;
        for (int i = 0; i < chunkCount; i++)
        {
            Vector3[] vertices = meshes[i].vertices;
            var len = vertices.Length;
            for (int j = 0; j < len; j++)
            {
                vertices[j].x -= chunkWidth;
            }
            meshes[i].vertices = vertices;
            meshes[i].RecalculateBounds();

            for (int j = 0; j < resolution; j++)
            {
                points[i][j].x -= chunkWidth;
            }
            chunks[i].GetComponent<EdgeCollider2D>().points = points[i];

        }

        tPlayer.position += Vector3.left * chunkWidth;
        player.bodyTransform.position += Vector3.left * chunkWidth;
        player.previousPosition.x -= chunkWidth;
        pos.x -= chunkWidth;


        score += chunkWidth;
    }

    void Start()
    {
        chunks = new GameObject[chunkCount];
        meshes = new Mesh[chunkCount];
        points = new Vector2[chunkCount][];

        for (int i = 0; i < chunkCount; i++)
        {
            points[i] = new Vector2[resolution];
            GenerateChunk();
        }
    }

    void GenerateChunk()
    {
        // Random.Range(0, 2) returns 0 or 1, choosing the first turn direction.
        float speed = Random.Range(0, 2) == 0 ? -turnSpeed : turnSpeed;

        var verts = new Vector3[resolution * 2];
        var tris = new int[resolution * 6];

        var t = 0;
        var s = 0;
        for (int i = 0; i < resolution; i++)
        {
            if (i > 0)
            {
                turnLength--;
                // A turn reverses when its length runs out or the heading passes the limit it is
                // moving toward; the new length runs from turnMinLength up to but not including
                // turnMaxLength.
                if (turnLength <= 0 || ((speed < 0 && angle < angleLimit.x) || (speed > 0 && angle > angleLimit.y)))
                {
                    turnLength = Random.Range(turnMinLength, turnMaxLength);
                    speed = -speed;
                }


                angle += speed;
                // Each step advances vertSize along the heading measured from straight up: -45
                // points up and right, and -90 points straight right.
                pos += (Vector2) (Quaternion.Euler(0, 0, angle) * Vector3.up) * vertSize;
            }

            // Point 0 is the previous chunk's last point, so neighbouring chunks join.
            points[chunkIndex][i] = pos;

            if (i < resolution - 1)
            {
                // t is the even index of this column's top vertex; the two triangles join it and
                // its bottom vertex to the next column's pair.
                tris[s++] = t;
                tris[s++] = t + 2;
                tris[s++] = t + 1;

                tris[s++] = t + 1;
                tris[s++] = t + 2;
                tris[s++] = t + 3;
            }

            verts[t++] = pos;
            // Each surface point gets a partner straight below it at y = 0, which fills the area
            // down to that line.
            verts[t++] = new Vector3(pos.x, 0, 0);
        }

        if (chunks[chunkIndex] == null)
        {
            meshes[chunkIndex] = new Mesh();
            GameObject go = new GameObject("Chunk");
            EdgeCollider2D ec = go.AddComponent<EdgeCollider2D>();
            ec.points = points[chunkIndex];
            MeshRenderer mr = go.AddComponent<MeshRenderer>();
            mr.sharedMaterial = matMountain;
            MeshFilter mf = go.AddComponent<MeshFilter>();
            mf.mesh = meshes[chunkIndex];
            chunks[chunkIndex] = go;

        }
        else
        {
            chunks[chunkIndex].GetComponent<EdgeCollider2D>().points = points[chunkIndex];

        }

        meshes[chunkIndex].vertices = verts;
        meshes[chunkIndex].triangles = tris;
        meshes[chunkIndex].RecalculateBounds();


        chunkIndex++;
        chunkIndex %= chunkCount;

    }
}
