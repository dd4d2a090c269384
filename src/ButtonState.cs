/// <summary>
/// Three click states; Neutral is value 0, so it is the default.
/// </summary>
public enum ButtonState
{
    Neutral,
    Clicked,
    Canceled
}
