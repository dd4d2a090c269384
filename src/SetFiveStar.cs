/*
 * Points the rating prompt at the store page for this channel's package. Once rating finishes, it
 * adds 30 coins from this object's position and hides the object. It does nothing when fiveStar is
 * unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetFiveStar : MonoBehaviour
{
    public FiveStarRateScript fiveStar;

    void Awake()
    {
        if (fiveStar != null)
        {
            string channel = WJUtils.GetChannelName();
            fiveStar.url = "market://details?id=" + CommonTemplate.Tem(channel).PACKAGE_NAME;
            fiveStar.OnFinishRate = () =>
            {
                World.coinsBar.AddCoins(30, transform.position);
                gameObject.SetActive(false);
            };
        }
    }
}
