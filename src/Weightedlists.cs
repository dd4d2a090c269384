/*
 * Holds lists of weighted Spine animations and picks one by index, by a weighted random roll over
 * all entries, or uniformly among entries flagged playInToy. WeightedAsset pairs an animation
 * reference asset with the same weight and flag. WeightedAnimList stores WeightedAnim entries,
 * which are filled by Add or merged by Chain, and Anim routes to the index or weighted pick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class WeightedAsset
{
    public AnimationReferenceAsset asset;
    public int weight;
    public bool playInToy = true;

    public WeightedAsset(AnimationReferenceAsset _asset, int _weight, bool _playInToy)
    {
        asset = _asset;
        weight = _weight;
        playInToy = _playInToy;
    }
}

public class WeightedAnim
{
    public SpineAni animation;
    public int weight;
    public bool playInToy = true;

    public WeightedAnim(SpineAni _animation, int _weight, bool _playInToy)
    {
        this.animation = _animation;
        weight = _weight;
        playInToy = _playInToy;
    }
}

public class WeightedAnimList
{
    protected List<WeightedAnim> anims;

    public int Count
    {
        get
        {
            if (anims == null)
            {
                return 0;
            }

            return anims.Count;
        }
    }

    public WeightedAnim this[int index]
    {
        get { return anims[index]; }
        set { anims[index] = value; }
    }

    public WeightedAnimList()
    {
        anims = new List<WeightedAnim>();
    }

    /// <summary>
    /// Builds a new list with the other list's entries first, then this list's; both source lists
    /// are left unchanged, but the entry objects are shared rather than copied.
    /// </summary>
    public WeightedAnimList Chain(WeightedAnimList other)
    {
        WeightedAnimList newAnims = new WeightedAnimList();
        newAnims.anims.AddRange(other.anims);
        newAnims.anims.AddRange(anims);
        return newAnims;
    }

    public void Add(SpineAni anim, int weight, bool _playInToy)
    {
        anims.Add(new WeightedAnim(anim, weight, _playInToy));
    }

    /// <summary>
    /// -1 selects a weighted random pick; any other value indexes directly and throws if out of
    /// range.
    /// </summary>
    public SpineAni Anim(int index = -1)
    {
        if (index != -1)
        {
            return SpecificAnim(index);
        }

        return RandomAnim(false);
    }

    public SpineAni RandomInToyOnlyAnim()
    {
        var inToyAnims = anims.Where(_a => _a.playInToy).ToList();
        // Weights are ignored here; only playInToy decides the pool.
        int index = Random.Range(0, inToyAnims.Count);
        return inToyAnims[index].animation;
    }

    public SpineAni RandomAnim(bool isInToy = false)
    {
        if (isInToy)
        {
            return RandomInToyOnlyAnim();
        }

        // Random.Range excludes its int maximum, so weights 2 and 3 give rolls 0 to 4: 0-1 picks
        // the first and 2-4 the second.
        int randomWeight = Random.Range(0, GetSumOfWeights());
        int total = 0;
        for (int i = 0; i < anims.Count; i++)
        {
            total += anims[i].weight;
            // The first entry whose running weight total exceeds the roll wins.
            if (total > randomWeight)
            {
                return anims[i].animation;
            }
        }

        // Reached when all weights are zero, since the roll is then 0 and no total exceeds it; an
        // empty list throws here.
        return anims[0].animation;
    }

    public SpineAni SpecificAnim(int index)
    {
        return anims[index].animation;
    }

    private int GetSumOfWeights()
    {
        int total = 0;
        foreach (WeightedAnim a in anims)
        {
            total += a.weight;
        }

        return total;
    }
}
