/// <summary>
/// Two notification kinds, NewShopItem (0) and NewGame (1).
/// </summary>
public enum NotificationType {
	NewShopItem,
	NewGame
}
