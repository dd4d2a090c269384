/*
 * Maps an animal type number to its unicorn category and unicorn enum values to strings that start
 * in lowercase. It also stores one animal's type, life type and id. The three static counts split
 * type numbers into consecutive ranges, so changing one shifts every range after it.
 */
using UnityEngine;

public class AnimalData 
{
    /// <summary>
    /// With 11, 10 and 10 the ranges are Small 0–10, Tall 11–20 and Flying 21–30. These statics are
    /// mutable and are read at call time.
    /// </summary>
    public static int SmallAmount = 11;
    public static int TallAmount = 10;
    public static int FlyingAmount = 10;

    public int id;
    public AnimalLifeTypes lifeType;
    public int type;

    /// <summary>
    /// Needs World.instance to be set and type to be within animalIds, otherwise it throws. The id
    /// is copied once, so later changes in animalIds are not seen here.
    /// </summary>
    public AnimalData(int type, AnimalLifeTypes lifeType)
    {
        this.type = type;
        this.lifeType = lifeType;
        id = World.instance.animalIds[type];
    }

    /// <summary>
    /// Checks the ranges from the lowest up. Type 15 fails 15 &lt; 11 and passes 15 &lt; 21, so it
    /// is Tall. Types 31 and above give Null, and a negative type gives Small.
    /// </summary>
    public static UnicornCategory GetUnicornTypeFromAnimalType(int type)
    {
        if (type < SmallAmount)
            return UnicornCategory.Small;
        if (type < (SmallAmount + TallAmount))
            return UnicornCategory.Tall;
        if (type < (SmallAmount + TallAmount + FlyingAmount))
            return UnicornCategory.Flying;
        return UnicornCategory.Null;
    }

    /// <summary>
    /// With second set, the listed cases return the name all in lowercase. Otherwise only the first
    /// letter is lowercased. Other enum values go through the default case, where second has no
    /// effect.
    /// </summary>
    public static string GetUnicornTypesToString(UnicornTypes type, bool second = false)
    {
        switch (type)
        {
            case UnicornTypes.SmallBlue:
                if (second)
                    return "smallblue";
                return "smallBlue";
            case UnicornTypes.SmallChonky:
                if (second)
                    return "smallchonky";
                return "smallChonky";
            case UnicornTypes.SmallFiery:
                if (second)
                    return "smallfiery";
                return "smallFiery";
            case UnicornTypes.SmallMint:
                if (second)
                    return "smallmint";
                return "smallMint";
            case UnicornTypes.SmallPeach:
                if (second)
                    return "smallpeach";
                return "smallPeach";
            case UnicornTypes.SmallPear:
                if (second)
                    return "smallpear";
                return "smallPear";
            case UnicornTypes.SmallPinky:
                if (second)
                    return "smallpinky";
                return "smallPinky";
            case UnicornTypes.SmallRainbow:
                if (second)
                    return "smallrainbow";
                return "smallRainbow";
            case UnicornTypes.SmallRosy:
                if (second)
                    return "smallrosy";
                return "smallRosy";
            case UnicornTypes.SmallSnowy:
                if (second)
                    return "smallsnowy";
                return "smallSnowy";
            case UnicornTypes.SmallStary:
                if (second)
                    return "smallstary";
                return "smallStary";
            default:
                // Example: a value named "AbcDef" becomes "abcDef". An undefined numeric value is
                // converted to its digits by ToString first.
                return type.ToString().Substring(0, 1).ToLower() + type.ToString().Substring(1);
        }
    }
}
