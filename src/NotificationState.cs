/// <summary>
/// Three notification states; Disabled is 0 and Enabled is 2.
/// </summary>
public enum NotificationState {
	Disabled,
	CanBeEnabled,
	Enabled
}
