/// <summary>
/// Two dialog lengths; Short is 0 and therefore the default.
/// </summary>
public enum DialogType
{
    Short,
    Long
}
