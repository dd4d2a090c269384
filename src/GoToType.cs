/// <summary>
/// Two go-to modes, SMOOTH_DAMP (0) and LERP (1); SMOOTH_DAMP is default.
/// </summary>
public enum GoToType
{
    SMOOTH_DAMP,
    LERP
}
