/*
 * Shows a fixed, ordered set of display items whose unlock flags are kept in saved data under
 * "SortedItemUnlocked" plus the item's index. Awake hides everything, and DisplayItems then shows
 * either all items or only the unlocked ones. The level lookups pick the item to award next: the
 * one at the given level if it is still locked, or else the first locked item after it.
 */
using UnityEngine;

public class ItemsDisplay : MonoBehaviour
{
    public static ItemsDisplay instance;
    public GameObject[] sortedObjects;
    public bool unlockAll;

    void Awake()
    {
        instance = this;
        HideAll();
    }

    /// <summary>
    /// Walks forward recursively from the item after _level and returns the first one still locked,
    /// or null past the end. With five items, level 1 and item 2 unlocked, it returns item 3.
    /// </summary>
    GameObject GiveNextInLine(int _level)
    {
        GameObject go = null;
        _level++;

        if (_level <= sortedObjects.Length - 1)
        {
            if (CalneNor.SavedData.GetInt("SortedItemUnlocked" + _level) == 0)
            {
                go = sortedObjects[_level];
            }
            else
            {
                go = GiveNextInLine(_level);
            }
        }

        return go;
    }

    public GameObject GetDisplayItemByLevel(int _level)
    {
        GameObject go = null;

        // Levels past the last index have no item.
        if(_level > sortedObjects.Length - 1)
        {
            return null;
        }

        if (CalneNor.SavedData.GetInt("SortedItemUnlocked" + _level) == 0)
        {
            go = sortedObjects[_level];
        }
        else
        {
            // The loop breaks at i = _level - 1, or at i = 0 for levels 0 and 1, and then sets go
            // from GiveNextInLine. The result is therefore the first locked item after _level, or
            // null.
            for (int i = 0; i < sortedObjects.Length; i++)
            {
                if (CalneNor.SavedData.GetInt("SortedItemUnlocked" + i) == 0)
                {
                    go = sortedObjects[i];
                }

                if (i + 1 >= _level)
                {
                    go = GiveNextInLine(_level);
                    break;
                }
            }
        }

        return go;
    }

    public void SetItemOwnedByLevel(int _level)
    {
        CalneNor.SavedData.SetInt("SortedItemUnlocked" + _level, 1);
    }

    /// <summary>
    /// Getting toy gift index by the game object.
    /// </summary>
    public int GetToyGiftIndexByItem(GameObject _go)
    {
        // Returns the item's position in sortedObjects, or the array length when the item is not
        // there.
        int index = 0;

        foreach(GameObject go in sortedObjects)
        {
            if(go.gameObject == _go)
            {
                break;
            }
            index++;
        }

        return index;
    }

    public Vector2 GetMinMax()
    {
        // Both bounds start at 0, so the range always includes 0: active items at x 3 and 7 give
        // (0, 7).
        float min = 0;
        float max = 0;
        for(int i = 0; i < sortedObjects.Length; i++)
        {
            if(sortedObjects[i].activeSelf)
            {
                if(sortedObjects[i].transform.position.x < min)
                {
                    min = sortedObjects[i].transform.position.x;
                }

                if(sortedObjects[i].transform.position.x > max)
                {
                    max = sortedObjects[i].transform.position.x;
                }
            }
        }
        return new Vector2(min, max);
    }

    public void DisplayItems()
    {
        if (unlockAll)
        {
            for(int i = 0; i < sortedObjects.Length; i++)
            {
                sortedObjects[i].SetActive(true);
            }

            return;
        }

        for (int i = 0; i < sortedObjects.Length; i++)
        {
            // Only a flag of 1 shows an item.
            sortedObjects[i].SetActive(CalneNor.SavedData.GetInt("SortedItemUnlocked" + i) == 1);
        }
    }

    void HideAll()
    {
        for (int i = 0; i < sortedObjects.Length; i++)
        {
            sortedObjects[i].SetActive(false);
        }
    }
}
