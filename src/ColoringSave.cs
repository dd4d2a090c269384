/*
 * Saves the finished picture as a PNG. CameraSetup sizes a render texture to the picture and
 * places the camera 20 units toward negative z from drawCanvas. Setting shouldRender makes the
 * next OnPreRender render the camera, copy its pixels into a Texture2D, write Picture plus the
 * picture index as a .png under persistentDataPath, and hide the game UI.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ColoringSave : MonoBehaviour {
    public Camera cam;
    public bool shouldRender;

    public int width;
    public int height;
    public Transform drawCanvas;

    void OnPreRender() {
        if (shouldRender) {
            ConvertToImage();
            // Cleared after one save, so each request writes exactly one file.
            shouldRender = false;
            ColoringController.instance.uiGame.SetActive(false);
        }
    }

    public void CameraSetup(int imageWidth, int imageHeight) {
        width = imageWidth;
        height = imageHeight;
        // A new render texture is created on each call; the older one is released first.
        if (cam.targetTexture != null)
        {
            cam.targetTexture.Release();
        }
        RenderTexture rt = new RenderTexture(imageWidth, imageHeight, 0);
        cam.targetTexture = rt;
        cam.transform.position = drawCanvas.position;
        // Uses the same 100 px per unit mapping as ColoringPart, so a picture's height in pixels
        // fills the view vertically.
        cam.orthographicSize = imageHeight / 100f / 2f;


        cam.transform.position += Vector3.back * 20;
    }

    void ConvertToImage() {
        cam.Render();
        RenderTexture.active = cam.targetTexture;

        Texture2D image = new Texture2D(width, height, TextureFormat.ARGB32, false);
        // Reads from the active render texture using the width and height stored by CameraSetup,
        // so CameraSetup must run before any save.
        image.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        image.Apply();

        RenderTexture.active = null;

        // Each picture index maps to one file, which later saves overwrite.
        string path = Application.persistentDataPath + "/Picture" + ColoringController.instance.pictureIndex + ".png";
        byte[] bytes = image.EncodeToPNG();
        Destroy(image);
        File.WriteAllBytes(path, bytes);
        Debug.Log("Saved image /Picture" + ColoringController.instance.pictureIndex + ".png");
    }
}
