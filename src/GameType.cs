/// <summary>
/// Three game kinds; MainMap is 0, so it is the default value.
/// </summary>
public enum GameType
{
    MainMap,
    Basketball,
    HatDecoration,
}
