/*
 * Pulls nearby coins and power-ups toward this object: the trigger callbacks keep a list of Coin-
 * or PowerUp-tagged transforms that are inside the trigger, and LateUpdate moves each of them
 * toward this position.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinAtractor : MonoBehaviour
{
    public float force;
    public float gravityForce;
    List<Transform> closeObjects;
    void Awake()
    {
        closeObjects = new List<Transform>();
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Coin") || collision.CompareTag("PowerUp"))
        {
            closeObjects.Add(collision.transform);
        }
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Coin") || collision.CompareTag("PowerUp"))
        {
            if (closeObjects.Contains(collision.transform))
            {
                closeObjects.Remove(collision.transform);
            }
        }
    }
    void LateUpdate()
    {
        foreach (var item in closeObjects)
        {
            // The step grows with the inverse square of distance: with gravityForce 2, an item 1
            // unit away moves force*dt*4 and one 4 units away force*dt*0.25; MoveTowards never
            // passes the target.
            item.position = Vector3.MoveTowards(item.position, transform.position, force * Time.deltaTime * (Mathf.Pow(gravityForce / Vector3.Distance(item.position, transform.position), 2)));
        }
    }
}
