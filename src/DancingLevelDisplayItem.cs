/*
 * Menu entry for one dancing level: loading forwards its data to the level menu, and disabling
 * greys it out and blocks its button.
 */
using UnityEngine;
using UnityEngine.UI;

public class DancingLevelDisplayItem : MonoBehaviour
{
    public Image greyedOut;
    public DancingLevelData data;

    public void Load()
    {
        DancingLevelDisplay.instance.StartLevel(data);
    }
    public void Disable()
    {
        this.greyedOut.color = new Color(.5f, .5f, .5f, .5f);
        this.greyedOut.raycastTarget = true;
        this.GetComponent<Button>().interactable = false;
    }
}
