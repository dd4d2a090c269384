/// <summary>
/// Top is 0, so a level without a setting puts the basket at the top.
/// </summary>
public enum BasketPosition
{
    Top,
    Middle,
    Bottom
}
