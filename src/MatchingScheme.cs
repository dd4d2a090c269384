/*
 * Holds the table of animal pairs and the type each pair produces, behind a static instance set in
 * Awake. Lookups read combineArray, which Awake points at the same array as combinations. TryMatch
 * goes from a pair to its result. ExtractAnimalsFromResult goes from a result name back to its
 * pair.
 */
using UnityEngine;

[System.Serializable]
public class AnimalCombination
{
    public string name;
    public UnicornTypes resultType;
    public UnicornTypes type1;
    public UnicornTypes type2;
}

public class MatchingScheme : MonoBehaviour
{
    public static MatchingScheme instance;
    public AnimalCombination[] combinations;
    public AnimalCombination[] IAPcombinations;
    public AnimalCombination[] combineArray;

    void Awake()
    {
        instance = this;
        combineArray = combinations;
    }

    /// <summary>
    /// Compares each result's enum name with the given string and returns the first matching pair.
    /// With no match, both slots stay null.
    /// </summary>
    public string[] ExtractAnimalsFromResult(string result)
    {
        string[] animals = new string[2];

        for (int i = 0, length = combineArray.Length; i < length; i++)
        {
            if(combineArray[i].resultType.ToString() == result)
            {
                animals[0] = combineArray[i].type1.ToString();
                animals[1] = combineArray[i].type2.ToString();
                break; 
            }
        }
        return animals;
    }

    /// <summary>
    /// Order doesn't matter, and the first matching entry wins.
    /// </summary>
    public UnicornTypes TryMatch(UnicornTypes type1, UnicornTypes type2)
    {
        // Stays None when no entry matches either order.
        UnicornTypes result = UnicornTypes.None;
        for (int i = 0, length = combineArray.Length; i < length; i++)
        {
            bool matchesInOrder = false;
            bool matchesSwapped = false;
            if (combineArray[i].type1 == type1 && combineArray[i].type2 == type2)
            {
                matchesInOrder = true;
            }

            // For an entry with type1 X and type2 Y, a call with (Y, X) sets this flag and still
            // matches.
            if (combineArray[i].type1 == type2 && combineArray[i].type2 == type1)
            {
                matchesSwapped = true;
            }

            if (matchesInOrder || matchesSwapped)
            {
                result = combineArray[i].resultType;
                break;
            }
        }

        return result;
    }
}
