using System.Collections.Generic;

/// <summary>
/// Saved to JSON under "GiftList".
/// </summary>
[System.Serializable]
public class GiftList
{
    public List<GiftData> list = new List<GiftData>();
}
