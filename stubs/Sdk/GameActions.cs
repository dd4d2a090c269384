// Stand-ins for the vendor SDK's GameAction and GAMEPLAY_PROXY: native action ids for CallAction_Void.
public static class GameAction
{
    public const int PAUSE = 2;
}

public static class GAMEPLAY_PROXY
{
    public const int MENU_ACTION_AND_HANDLE_BACKPRESS = 3;
}
