/// <summary>
/// None is 0, so no reward is looked for until an ad is shown.
/// </summary>
public enum AdState
{
    None,
    Show,
    Complete
}
