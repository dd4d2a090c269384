using UnityEngine;

/// <summary>
/// What SpawnBaby creates: the animal type index, the baby prefab and the kind of spawn.
/// </summary>
[System.Serializable]
public class SpawnData
{
    public int animalType;
    public GameObject prefab;
    public SpawnType spawnType;
}
