/// <summary>
/// Seven bubble states, from BabyEat (0) to Happy (6).
/// </summary>
public enum MindBubbleState {
	BabyEat,
	AdultEat,
	Poop,
	Growup,
	Love,
	Heart,
	Happy,
}
