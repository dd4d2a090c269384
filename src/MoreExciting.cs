/*
 * Button kept only on the OPPO channel; a click plays the button sound and calls WJUtils action
 * 7000.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MoreExciting : MonoBehaviour
{
    void Awake()
    {
        if (WJUtils.GetChannelName() != "OPPO")
            gameObject.SetActive(false);
    }

    public void OnClicked()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        WJUtils.CallAction_Void(7000, "");
    }
}
