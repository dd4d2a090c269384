/// <summary>
/// Four categories; Null is 3, so the default value is Small.
/// </summary>
public enum UnicornCategory
{
    Small,
    Tall,
    Flying,
    Null

}
