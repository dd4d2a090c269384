/// <summary>
/// One value per dance arrow; Up is 0. Moves match when the arrows' values are equal.
/// </summary>
public enum ArrowDirection
{
    Up,
    Down,
    Left,
    Right
}
