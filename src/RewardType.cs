/// <summary>
/// Two reward kinds, Coin (0) and Gift (1); Coin is the default.
/// </summary>
public enum RewardType
{
    Coin,
    Gift
}
