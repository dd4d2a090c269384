/// <summary>
/// Ready is 0; RemoveFromScreen marks a thrown animal to be taken out of play.
/// </summary>
public enum BasketballAnimalState
{
    Ready,
    RemoveFromScreen
}
