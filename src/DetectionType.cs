/// <summary>
/// Three detection phases: Entry (0), Exit (1) and Stay (2).
/// </summary>
public enum DetectionType
{
    Entry,
    Exit,
    Stay
}
