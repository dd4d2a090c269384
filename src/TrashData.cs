using UnityEngine;

/// <summary>
/// One piece of trash in the room, saved in TrashList. type is an index into World.prefabsTrash
/// (see TrashType). y is only kept for coins; other trash is put back on the floor from z.
/// </summary>
[System.Serializable]
public class TrashData
{
    public float x;
    public float y;
    public float z;
    public byte type;
    public byte amount;

    [System.NonSerialized] public GameObject go;

    public TrashData()
    {
    }

    public TrashData(float x, float z, byte type, byte amount = 1)
    {
        this.x = x;
        this.z = z;
        this.type = type;
        this.amount = amount;
    }
}
