/*
 * Button handler that plays a click sound and opens the privacy page for the channel's language.
 * Only English and Chinese have a page, so other languages open nothing.
 */
using UnityEngine;
using TORVILOR;

public class HandlePrivacyPolicy : MonoBehaviour
{

    public void ShowPrivacyPolicy()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        

        if (TORVILOR.WJChannelUtils.GetLanguageByChannel() == SystemLanguage.English)
        {
            WJUtils.OpenURL("https://www.privacy-notice.example/privacy_policy.html", true);
        }
        else if (TORVILOR.WJChannelUtils.GetLanguageByChannel() == SystemLanguage.Chinese)
        {
            WJUtils.OpenURL("https://www.privacy-notice.example/privacy_policy_zh.html", true);
        }
    }
}
