/// <summary>
/// The value is an index into World.prefabsTrash and is saved as a byte: Pile is 0 and Coin is 3,
/// the index that random trash skips.
/// </summary>
public enum TrashType
{
    Pile,
    Slime,
    Paper,
    Coin
}
