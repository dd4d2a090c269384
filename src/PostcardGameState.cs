/// <summary>
/// Two postcard game phases, HatSelection (0) and then Gameplay (1).
/// </summary>
public enum PostcardGameState
{
    HatSelection,
    Gameplay
}
