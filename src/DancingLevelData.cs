using UnityEngine;

[System.Serializable]
public class DancingLevelData
{
    /// <summary>
    /// Compared against the saved CurrentDancingLevel to decide locking and unlocking.
    /// </summary>
    public int level;
    public int opponentSkin;
    public int playerSkin;
    public float levelSpeed;
    /// <summary>
    /// Sequence lengths per round, from entry 0.
    /// </summary>
    public int[] sequence;
    public int reward;
}
