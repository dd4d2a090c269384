/// <summary>
/// Two control kinds, rotating the cannon or clicking a button.
/// </summary>
public enum ControllType
{
    UserRotateCannon,
    UserButtonClick
}
