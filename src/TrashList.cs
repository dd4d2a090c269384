using System.Collections.Generic;

/// <summary>
/// Saved to JSON under "TrashList".
/// </summary>
[System.Serializable]
public class TrashList
{
    public List<TrashData> list = new List<TrashData>();
}
