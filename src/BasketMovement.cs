/// <summary>
/// None is 0, so a level without a setting keeps the basket still.
/// </summary>
public enum BasketMovement
{
    None,
    VerticalSlow,
    VerticalFast,
    HorizontalSlow,
    HorizontalFast
}
