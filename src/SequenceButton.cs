using UnityEngine;

/// <summary>
/// On an animal's collider in the sequence game: index is that animal's place in the row.
/// </summary>
public class SequenceButton : MonoBehaviour
{
    public int index;
}
