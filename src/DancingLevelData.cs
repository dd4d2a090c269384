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
    /// Sequence lengths per round. Entry 0 is skipped by the manager's round counter.
    /// </summary>
    public int[] sequence;
    public int reward;
}
