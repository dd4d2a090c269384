/// <summary>
/// Egg animations first, then baby ones; EggIdle is 0.
/// </summary>
public enum BabyAnimation
{
    EggIdle,
    EggClick,
    EggHatch,
    BabyEat,
    BabyEatEnd,
    BabyIdle,
    BabySleep,
    BabySleepEnd
}
