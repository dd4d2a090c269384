/// <summary>
/// Saved as a number; a new egg reads the default 1, Idle. Hungry is 0.
/// </summary>
public enum AnimalBabyStatus
{
    Hungry,
    Idle,
    Eat,
    Sleep
}
