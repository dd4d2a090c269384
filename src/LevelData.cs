/// <summary>
/// One basketball level: how the basket moves, where it sits and the reward for scoring.
/// </summary>
[System.Serializable]
public class LevelData
{
    public BasketMovement basketMovement;
    public BasketPosition basketPosition;
    public RewardType rewardType;
    public int coinValue;
}
