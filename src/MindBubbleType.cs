/// <summary>
/// Four bubble kinds, Feed, AdultFeed, GrowUp and Communicate, numbered 0 to 3.
/// </summary>
public enum MindBubbleType {
	Feed,
	AdultFeed,
	GrowUp,
	Communicate,
}
