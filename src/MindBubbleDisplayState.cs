/// <summary>
/// Two display states; Hide is 0 and so it is the default.
/// </summary>
public enum MindBubbleDisplayState {
	Hide,
	Show
}
