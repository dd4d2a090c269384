/// <summary>
/// Four game entries, Jumper through Postcard, numbered 0 to 3.
/// </summary>
public enum GamesList
{
    Jumper,
    Drawing,
    Basketball,
    Postcard
}
