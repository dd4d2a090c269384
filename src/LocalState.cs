/// <summary>
/// Four local states; empty is last, at 3, so it is not the default.
/// </summary>
public enum LocalState
{
    hatAnimateIn,
    hatWiggle,
    coinAnimateOut,
    empty
}
