/// <summary>
/// Right, Left or Neutral; Neutral is last, so the default is Right.
/// </summary>
public enum Direction
{
    Right,
    Left,
    Neutral
}
