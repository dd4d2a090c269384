using UnityEngine;

/// <summary>
/// Where x lies between minMaxX.x and minMaxX.y, z is capped at maxZ.
/// </summary>
[System.Serializable]
public class SpawnClampPositionZ
{
    public Vector2 minMaxX;
    public float maxZ;
}
