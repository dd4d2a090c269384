/// <summary>
/// Sixteen hat values; Hat1 is 0, so Hat16 equals 15.
/// </summary>
public enum HatType
{
    Hat1,
    Hat2,
    Hat3,
    Hat4,
    Hat5,
    Hat6,
    Hat7,
    Hat8,
    Hat9,
    Hat10,
    Hat11,
    Hat12,
    Hat13,
    Hat14,
    Hat15,
    Hat16
}
