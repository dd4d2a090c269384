// Stand-in for TextMeshPro (TMPro): TMP_Text keeps the text and colour that the scripts set; TextMeshProUGUI is the UI
// text on a canvas, TextMeshPro the text in the world (nothing is drawn).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] string m_text = "";

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
