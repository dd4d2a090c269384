/*
 * Buy button that purchases the product StoreTemplate holds under IapKey. On a success callback it
 * schedules InvokeSpawnUnicat after 0.05 s, plays the buy sound and hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class Store : MonoBehaviour
{
    public string IapKey = "";
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnBuyButtonClicked()
    {
        WJUtils.InAppPurchase(-1, StoreTemplate.Tem(IapKey).IapId, (int callbackTag, string callbackValue) =>
        {
            // Any callback tag other than -1 leaves the button active.
            if (callbackTag == -1 || callbackTag == -1 &&
            callbackValue == "R")
            {
                Invoke("InvokeSpawnUnicat", 0.05f);
                SoundController.instance.PlaySound(Sounds.Buy);
                gameObject.SetActive(false);
            }
        });
    }
}
