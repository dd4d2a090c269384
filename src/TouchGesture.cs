/// <summary>
/// Two gesture values, None (0) and Swipe (1); None is the default.
/// </summary>
public enum TouchGesture
{
    None,
    Swipe
}
