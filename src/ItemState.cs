/// <summary>
/// Four item states; None (0) is the default and Hidden is 3.
/// </summary>
public enum ItemState
{
	None,
	Returning,
	Dragging,
	Hidden
}
