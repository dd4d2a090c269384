/// <summary>
/// Five bonus rotation choices plus None, which sits last at value 4.
/// </summary>
public enum BonusAction
{
    Rotate360,
    Rotate720,
    RotateNegative360,
    Rotate180,
    None
}
