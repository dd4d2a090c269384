/// <summary>
/// Six jumper states, from GAMEPLAY (0) to EXIT (5).
/// </summary>
public enum JumperState
{
    GAMEPLAY,
    WIN,
    FAILED,
    WATCH_AD_TO_CONTINUE,
    GAMEOVER,
    EXIT

}
