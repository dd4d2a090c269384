/*
 * Serializable shop entry holding price, sprites and spawn data, plus the code that fills its UI
 * and performs a purchase or claim. InitShopButton finds the UI by child position under uiGO. The
 * icon Image is the first child's first child, the price button is the last child, and the price
 * text is the button's last child. Buy and Claim spawn the animal through World and close the
 * shop.
 */
using CalneNor;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ShopItemData
{   
    public string name;
    public int price;
    [HideInInspector] public Text priceField;
    [HideInInspector] public Button priceButton;
    public GameObject uiGO;
    public SpawnData spawnData;
    public bool canPurchase;
    public bool iapPurchase;
    public bool owned;
    public Sprite egg;
    public Sprite grownUp;
    [HideInInspector] public Image active;
    int originalPrice;
    bool priceSet;

    public void InitShopButton(bool isNoAds)
    {
        // The first call stores the inspector price, so each no-ads refresh halves that stored
        // value rather than the last result; 300 gives 150 every time, and 301 gives 150 by
        // integer division.
        if (!priceSet)
        {
            priceSet = true;
            originalPrice = price;
        }
            InitNoIAPShop(isNoAds);
    }
    private void InitNoIAPShop(bool isNoAds)
    {
        if (isNoAds)
        {
            price = originalPrice / 2;
        }
        active = uiGO.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>();
        active.overrideSprite = egg;

        if (canPurchase && !owned)
        {
            if (!World.instance.AnimalExists(((UnicornTypes)spawnData.animalType).ToString()))
            {
                    priceButton = uiGO.transform.GetChild(uiGO.transform.childCount - 1).GetComponent<Button>();
                    var lerp = priceButton.GetComponent<LerpScale>();
                    // Affordable items get the LerpScale pulse and others stop it; both calls are
                    // skipped if the button has no LerpScale.
                    if (World.instance._coinsBar.value >= price)
                    {
                        lerp?.StartCustomLerp(LerpState.Lerp, 2.8f, 0, 0.2f, 0);
                    }
                    else
                    {
                        lerp?.EndLerp();
                    }
                    priceField = priceButton.transform.GetChild(priceButton.transform.childCount - 1).GetComponent<Text>();
                    priceField.text = price.ToString(); // displaying price
            }
            else
            {
                //disabled for pets we already own
                priceButton = uiGO.transform.GetChild(uiGO.transform.childCount - 1).GetComponent<Button>();
                if (priceButton != null)
                    priceButton.gameObject.SetActive(false);
            }
        }
        else
        {
            priceButton = uiGO.transform.GetChild(uiGO.transform.childCount - 1).GetComponent<Button>();
            if (priceButton != null)
            {
                priceButton.gameObject.SetActive(false);
            }
        }

        // Items not yet purchasable show a half-transparent icon.
        if (!canPurchase)
        {
            active.color = new Color(1, 1, 1, 0.5f);
        }
    
        // If World knows a life stage for the icon's name, the icon turns fully opaque, and an
        // adult switches to the grown-up sprite at 250 by 250.
        var animalType = World.instance.GetAnimalLifeType(active.name);
        if (animalType != AnimalLifeTypes.Null)
        {
            if (animalType == AnimalLifeTypes.Adult)
            {
                active.overrideSprite = grownUp;
                active.rectTransform.sizeDelta = new Vector2(250, 250);
            }
            active.color = new Color(1, 1, 1, 1);
        }
    }

    public void Buy()
    {
        // Owned items are ignored, so a second call neither spawns nor charges.
        if (owned)
            return;

        World.instance.SpawnBaby(spawnData);
        if(spawnData.spawnType == SpawnType.Animal)
            SavedData.SetInt(((UnicornTypes)spawnData.animalType).ToString(), 0); // user can unlockSkins
        SoundController.instance.PlaySound(Sounds.Buy);
        uiGO.transform.GetChild(uiGO.transform.childCount - 1).gameObject.SetActive(false); // disable buy button
        World.instance._coinsBar.RemoveCoins(price);
        owned = true;
        World.instance.ShopClose();
        AnalyticsWrapper.TrackEventOnce("PetPurchased","Pet Purchased", World.instance.animalId.ToString());
    }

    /// <summary>
    /// Same as Buy but without charging coins, hiding the button or sending the analytics event.
    /// </summary>
    public void Claim()
    {
        if (owned)
            return;
        World.instance.SpawnBaby(spawnData);
        SoundController.instance.PlaySound(Sounds.Buy);
        owned = true;
        World.instance.ShopClose();
    }
}
