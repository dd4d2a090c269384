/*
 * Click handler that opens the for-parents dialog with the app ID and URL set for the current
 * channel.
 */
using UnityEngine;
using UnityEngine.UI;


public class ForParents : MonoBehaviour
{
    public void OnClick()
    {
        Debug.Log("DL--------> Show Parent");
        WJUtils.ShowForParentDialog(CommonTemplate.Tem(WJUtils.GetChannelName()).THIS_APP_ID, CommonTemplate.Tem(WJUtils.GetChannelName()).URL_FOR_PARENTS);
    }
}
