/// <summary>
/// Saved as a number; a new egg reads the default 1, CanInteract. ShowAffection is 0 and CanGrow 2.
/// </summary>
public enum AnimalBabyState
{
    ShowAffection,
    CanInteract,
    CanGrow
}
