/// <summary>
/// Seven track values; None (0) is the default and Drawing is 6.
/// </summary>
public enum Track
{
    None,
    Basketball,
    Jumper,
    Intro,
    Main,
    Mask,
    Drawing
}
