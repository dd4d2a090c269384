// Stand-in for the vendor SDK's XDLib.Common: only the native action ids that the game passes to CallAction_Void.
namespace XDLib
{
    public class Common
    {
        public enum CallNativeAction
        {
            ClickBack = 1
        }
    }
}
