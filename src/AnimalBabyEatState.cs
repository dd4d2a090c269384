/// <summary>
/// None is 0, so a new baby has no eat cycle running.
/// </summary>
public enum AnimalBabyEatState
{
    None,
    Eating,
    EatingEnd,
    Sleep
}
