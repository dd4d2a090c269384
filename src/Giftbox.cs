/*
 * A gift box that grows from zero scale, shows the child variant matching its type and pulses
 * through ScaleByZ. On touch it grants its reward, removes its entry from World's saved gift list,
 * plays effects, destroys itself and extends the room.
 */
using UnityEngine;
using CalneNor;

public class Giftbox : MonoBehaviour, ITouchable
{
    public float scaleSmoothTime;
    private float scaleVelocity;
    private float scale;
    public int giftCoinsAmount;
    public GiftData giftData;
    public GiftboxType type;
    public ScaleByZ scaleByZ;
    private float startZScale;

    void Awake()
    {
        transform.localScale = Vector3.zero;

        if (scaleByZ != null)
        {
            startZScale = scaleByZ.scaleMultiplier;
        }
    }

    void Start()
    {
        int i = 0;
        if(type == GiftboxType.ItemLevel)
        {
            // Integer Random.Range excludes the upper bound, so this picks variant 1 or 2; Coins
            // and any other type use variant 0.
            i = Random.Range(1, 3);
        }
        else if (type == GiftboxType.MatchingMachine)
        {
            i = 3;
        }
        else if(type == GiftboxType.ClothesRack)
        {
            i = 4;
        }
        // The container takes the variant's offset and the variant moves to the container's
        // origin, so GetChild(0).position in OnTouch is where the variant sits.
        transform.GetChild(0).localPosition = transform.GetChild(0).GetChild(i).transform.localPosition;
        transform.GetChild(0).GetChild(i).localPosition = Vector3.zero;
        transform.GetChild(0).GetChild(i).gameObject.SetActive(true);

        GameObject starPopup = Instantiate(World.instance.prefabStarExplode, transform.position, Quaternion.identity);
    }

    public void OnTouch(DorvaraTouch _touch)
    {
        switch (type)
        {
            case GiftboxType.Coins:
                SavedData.SetInt("CoinGiftActive", 0);
                World.instance.CreatePopup(Popups.BonusCoins, customCoins:giftData.coinAmount);
                break;
            case GiftboxType.ItemLevel:
                ItemsDisplay.instance.SetItemOwnedByLevel(giftData.giftIndex);
                ItemsDisplay.instance.DisplayItems();
                break;
            case GiftboxType.MatchingMachine:
                SavedData.SetInt("MatchingMachine", 1);
                
                // The machine is placed on the ground at the gift's saved x and z, and it is
                // tagged with the same save key as the flag above.
                GameObject machineInstance = Instantiate(World.instance.prefabMatchingMachine,
                    new Vector3(giftData.x, World.GetYFromZ(giftData.z), giftData.z),
                    Quaternion.identity,
                    World.instance.gameParent);
                World.instance.machine = machineInstance.GetComponent<Machine>();
                machineInstance.AddComponent<Saveable>().key = "MatchingMachine";
                break;
            case GiftboxType.ClothesRack:
                SavedData.SetInt("ClothesRackOwned", 1);
                break;
            default:
                break;
        }
        World.instance.listGifts.list.Remove(giftData);
        World.instance.SaveGifts();
        SoundController.instance.PlaySound(Sounds.BoxOpen);

        GameObject starPopup = Instantiate(World.instance.prefabStarExplode, transform.GetChild(0).position, Quaternion.identity);
        // Destroy takes effect at the end of the frame, so the call after it still runs.
        Destroy(gameObject);
        World.instance.ExtendRoom();
    }

    void Update()
    {
        scale = Mathf.SmoothDamp(scale, 1, ref scaleVelocity, scaleSmoothTime);
        transform.localScale = Vector3.one * scale;

        if (scaleByZ != null)
        {
            // One sine cycle per second scales the multiplier between 1 and 1.08 times its start
            // value; at t = 0.75 it peaks at 1.08.
            scaleByZ.scaleMultiplier = startZScale * (1 + (Mathf.Sin((Time.time - 0.5f) * 90 * Mathf.Deg2Rad * 4) + 1) / 2 * 0.08f);
        }
    }
}
