using UnityEngine;

/// <summary>
/// One unopened gift, saved in GiftList. type is a GiftboxType as a byte; giftIndex picks the toy
/// for ItemLevel gifts.
/// </summary>
[System.Serializable]
public class GiftData
{
    public float x;
    public float z;
    public byte type;
    public byte coinAmount;
    public byte giftIndex;

    [System.NonSerialized] public GameObject go;

    public GiftData()
    {
    }

    public GiftData(float x, float z, byte type, byte coinAmount, byte giftIndex)
    {
        this.x = x;
        this.z = z;
        this.type = type;
        this.coinAmount = coinAmount;
        this.giftIndex = giftIndex;
    }
}
