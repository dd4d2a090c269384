/// <summary>
/// Five popup states; Inactive (0) is the default and CoolDown is 4.
/// </summary>
public enum PopupState  {
    Inactive,
    BeginShow,
    BeginHide,
    Active,
    CoolDown
}
