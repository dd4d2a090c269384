/// <summary>
/// Four gift box contents; Coins is 0 and ClothesRack is 3.
/// </summary>
public enum GiftboxType
{
    Coins,
    ItemLevel,
    MatchingMachine,
    ClothesRack
}
