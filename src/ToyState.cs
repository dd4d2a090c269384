/// <summary>
/// Five toy states, Empty (0) through Removed (4), in declared order.
/// </summary>
public enum ToyState
{
    Empty,
    Equipping,
    Equipped,
    Removing,
    Removed
}
