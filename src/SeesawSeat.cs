/*
 * Seat component holding its seesaw, a seat index and a 2D box collider; its snap, update and
 * touch handlers do nothing.
 */
using UnityEngine;
using DG.Tweening;

public class SeesawSeat : MonoBehaviour
{
    public ToySeesaw seesaw;
    public int index;
    public BoxCollider2D myCollider;

    public void SnapAnimal(BaseAnimalBehaviour animal)
    {
    }

    void Update()
    {

    }

    public void OnTouch(DorvaraTouch touch)
    {
    }
}
