/*
 * Runs the shop over World.instance.selectedShopItems: it refreshes each item's button, decides
 * whether to show the new-item notification, and buys or claims an item by name. A successful buy
 * or claim saves a "Shop" plus name flag and refreshes every button.
 */
using CalneNor;
using UnityEngine;

public class ShopController : MonoBehaviour
{
    public NewItemNotification newItemNotification;

    public void RefreshShop()
    {
        foreach (ShopItemData item in World.instance.selectedShopItems)
        {
            item.InitShopButton(World.instance.noAds);
        }
    }

    /// <summary>
    /// Shows the notification for the first unowned, purchasable, affordable item whose animal
    /// doesn't exist yet, once per egg sprite name and only after the first pet. If the
    /// notification state isn't CanBeEnabled, it returns and leaves the notification as it is; if
    /// nothing qualifies, it hides it.
    /// </summary>
    public void CanPurchaseNewEgg()
    {
        foreach (ShopItemData item in World.instance.selectedShopItems)
        {
            if (item.canPurchase && !item.owned)
            {
                if (!World.instance.AnimalExists(((UnicornTypes)item.spawnData.animalType).ToString()) && World.instance._coinsBar.value >= item.price)
                {
                    // if notification is disabled, don't keep playing the animation
                    if (newItemNotification.state == NotificationState.CanBeEnabled)
                    {
                        // notification only happens after the player's first pet and is fired once per item being unlocked
                        if (World.instance.animals.Count > 0 && SavedData.GetInt("notif_" + item.egg.name, 0) == 0)
                        {
                            newItemNotification.Show(NotificationType.NewShopItem, item.egg);
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }

        }
        newItemNotification.Hide();
    }

    public void Buy(string item)
    {
        foreach (ShopItemData i in World.instance.selectedShopItems)
        {
            // An item must match by name, be purchasable and have no existing animal of its type.
            if (i.name == item && i.canPurchase)
            {
                if (!World.instance.AnimalExists(((UnicornTypes)i.spawnData.animalType).ToString()))
                {
                    if (World.instance._coinsBar.value >= i.price && !i.owned)
                    {
                        i.Buy();
                        SavedData.SetInt("Shop" + item, 1);
                        RefreshShop();
                        return;
                    }
                    else
                    {
                        // Owned items are skipped without feedback; only an unaffordable one
                        // triggers the not-enough bar effect and sound.
                        if (!i.owned)
                        {
                            World.instance._coinsBar.CoinsNotEnough();
                            SoundController.instance.PlaySound(Sounds.NotEnough);
                        }
                    }
                }
            }
        }
    }

    public void Claim(string item)
    {
        // Claiming needs unlockAll and skips the price and canPurchase checks; the first item with
        // the name is taken.
        if (World.instance.unlockAll)
        {
            foreach (ShopItemData i in World.instance.selectedShopItems)
            {
                if (i.name == item)
                {
                    i.Claim();
                    SavedData.SetInt("Shop" + item, 1);
                    RefreshShop();
                    return;
                }
            }
        }
    }
}
