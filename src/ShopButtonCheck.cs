/*
 * Switches off the claim button's Button component whenever this object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopButtonCheck : MonoBehaviour
{
    public Button claimButton;
    public int id;

    private void OnEnable()
    {
        claimButton.enabled = false;
    }
}
