/*
 * Loads a saved picture file onto a mesh and widens the room to the painting's x position, or
 * destroys the painting when no file exists.
 */
using UnityEngine;

public class Painting : MonoBehaviour
{
    public MeshRenderer rend;

    public int pictureIndex;

    public float scale;

	public int giftIndex;

    public bool willDestroy;
	public void InitPainting()
    {
        willDestroy = false;

        string path = UnityEngine.Application.persistentDataPath + "/Picture" + pictureIndex + ".png";
        if (!System.IO.File.Exists(path))
        {
            willDestroy = true;
            Destroy(gameObject);
            return;
        }

        World.instance.ExtendRoomWidth(transform.position.x);

        byte[] bytes = System.IO.File.ReadAllBytes(path);
        Texture2D tex = new Texture2D(2, 2);
        tex.LoadImage(bytes);
        rend.material.mainTexture = tex;

        // World size is pixels divided by 100 times scale, so a 400x200 image at scale 1 becomes
        // 4x2 units.
        rend.transform.localScale = new Vector3(tex.width / 100f * scale, tex.height / 100f * scale, 1f);
    }

}
