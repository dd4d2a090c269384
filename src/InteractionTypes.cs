/// <summary>
/// Three interaction kinds; None is 0, then StrongSwipe and Drop.
/// </summary>
public enum InteractionTypes
{
    None,
    StrongSwipe,
    Drop
}
