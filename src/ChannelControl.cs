/*
 * Each frame on the "HUAWEI" channel, shows the panel and hides both logos, the health notice and
 * the text object; on other channels it leaves them untouched.
 */
using UnityEngine;
using UnityEngine.UI;
public class ChannelControl : MonoBehaviour
{
    public GameObject panel;
    public GameObject logo_En;
    public GameObject logo_Zh;
    public GameObject healthNotice;

    public GameObject text;

    // Update is called once per frame
    void Update()
    {
        if (WJUtils.GetChannelName() == "HUAWEI")
        {
            panel.SetActive(true);
            logo_En.SetActive(false);
            logo_Zh.SetActive(false);
            healthNotice.SetActive(false);
            text.SetActive(false);
        }
    }
}
