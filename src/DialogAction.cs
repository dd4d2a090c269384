/// <summary>
/// Two dialog action kinds, Animation at 0 and Emoji at 1.
/// </summary>
public enum DialogAction
{
    Animation,
    Emoji
}
