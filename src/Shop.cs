/*
 * Inspector record for one hat offer: its sprite, price UI, coin cost and ad-lock flag.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Hats
{
    public HatType type;
    public Sprite sprite;
    public Text price;
    public Button buyButton;
    public LerpScale lerpScale;
    public int priceCoins;
    public bool adLocked;
}
