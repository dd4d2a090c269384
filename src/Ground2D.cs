/*
 * When an animal's collider hits this ground, its active toy is placed just right of the animal,
 * snapped to ground height, and starts its removal.
 */
using UnityEngine;

public class Ground2D : MonoBehaviour
{

    void OnCollisionEnter2D(Collision2D collision)
    {
        BaseAnimalBehaviour ba = collision.collider.GetComponent<BaseAnimalBehaviour>();
        
        if(ba != null)
        {
            ba.activeToy.beginPos = (collision.collider.transform.position + new Vector3(0.25f, 0));
            ba.activeToy.beginPos.y = World.GetYFromZ(ba.activeToy.beginPos.z);
            ba.activeToy.BeginRemove();
        }
    }
}
