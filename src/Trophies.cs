using CalneNor;
using UnityEngine;

/// <summary>
/// The basketball trophies on the room's shelf: the first trophieLevel of them are shown.
/// </summary>
public class Trophies : MonoBehaviour
{
    public GameObject[] trophies;
    public int trophieLevel;

    public void InitTrophies()
    {
        // The basketball game raises "trophieLevel" when a trophy is won, up to the trophy count.
        trophieLevel = Mathf.Clamp(SavedData.GetInt("trophieLevel", 0), 0, trophies.Length);

        for (int i = 0; i < trophies.Length; i++)
        {
            trophies[i].SetActive(i < trophieLevel);
        }
    }

    /// <summary>
    /// The x extent of the shown trophies; like the other extents it starts at 0, so it always
    /// spans the origin.
    /// </summary>
    public Vector2 GetMinMax()
    {
        float min = 0f;
        float max = 0f;

        foreach (var trophy in trophies)
        {
            if (trophy != null && trophy.activeSelf)
            {
                min = Mathf.Min(min, trophy.transform.position.x);
                max = Mathf.Max(max, trophy.transform.position.x);
            }
        }

        return new Vector2(min, max);
    }
}
