/// <summary>
/// Three hint kinds; HintOther (2) comes after both tap hints.
/// </summary>
public enum HintType
{
    HintTapEgg,
    HintTapGift,
    HintOther
}
