using UnityEngine;

/// <summary>
/// Put on a collider to say what an animal dropped on it uses: a toy or a bed.
/// </summary>
public class Collideable : MonoBehaviour
{
    public ToyBase toy;
    public BedBehaviour bed;
}
