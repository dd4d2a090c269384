/// <summary>
/// Saved as a number per animal type: Egg is 0, Newborn 1, Baby 2, Adult 3. Loading treats values
/// up to Baby as babies. Null marks a skin with no animal.
/// </summary>
public enum AnimalLifeTypes
{
    Egg,
    Newborn,
    Baby,
    Adult,
    Null
}
