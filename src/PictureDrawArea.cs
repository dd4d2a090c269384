/*
 * Holds the 2D collider that ColoringController checks to start or stop the colouring loop sound.
 */
using UnityEngine;

public class PictureDrawArea : MonoBehaviour
{
    public Collider2D drawAreaCollider;
}
