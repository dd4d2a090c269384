// Stand-in for UnityEngine.GUI: immediate-mode buttons draw nothing; one is clicked in the frame that the
// host clicked the button with its label (Host.ClickGUI).
namespace UnityEngine
{
    public class GUI
    {
        public static bool Button(Rect position, string text)
        {
            return text != null && Host.ClickedLabel == text;
        }
    }
}
