/*
 * Contact and terms buttons kept active only on the VIVO and TAPTAP channels; each click logs a
 * warning, plays the button sound, then shows the support message box or opens the terms-of-use
 * page.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContactUs : MonoBehaviour
{
    void Awake()
    {
        if (WJUtils.GetChannelName() == "VIVO" ||
            WJUtils.GetChannelName() == "TAPTAP")
            gameObject.SetActive(true);
        else
            gameObject.SetActive(false);
    }

    public void OnClick()
    {
        Debug.LogWarning("ContactUsButton is clicked------------->");
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        WJUtils.ShowMessageBox("客服邮箱：support@studio.example");
    }
    public void OnTermsofUseClick()
    {
        Debug.LogWarning("TermsofUse is clicked------------->");
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        WJUtils.OpenURL("https://www.studio.example/terms_of_use_zh.html", true);
    }
}
