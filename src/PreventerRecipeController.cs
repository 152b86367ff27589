/*
 * Keeps a fixed table of two-input tile recipes and answers which tile types combine, what a mixed
 * group produces and which particle prefab plays for a pair. Init rebuilds the table from particle
 * prefabs held by NewPreventerBossMan, so it must run before any lookup. Until then every lookup
 * sees an empty list and returns null or None. Each lookup treats a recipe's two inputs as
 * unordered. The controller in the scene is found lazily through Get and cached in the static
 * field.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using System.Collections.Generic;
using UnityEngine;

public class PreventerRecipeController : MonoBehaviour
{
    /// <summary>
    /// Static cache filled by Get on its first successful scene search.
    /// </summary>
    public static PreventerRecipeController instance = null;

    public List<PreventerRecipe> Recipes = new List<PreventerRecipe>();
      
    public PreventerRecipeController()
    {

    }

    public void Init()
    {
        Debug.Log("creating recipes...");
        // Clearing first means a second Init call replaces the table instead of doubling every
        // entry.
        Recipes.Clear();

        Recipes.Add(new PreventerRecipe(PreventerTileType.Fire, PreventerTileType.Ice, PreventerTileType.Water, "Melt!",
            NewPreventerBossMan.Get().PreventerMeltParticles, "PreventerIceMelt"));
        // This recipe's output is None, so a Fire/Leaf pair yields no output tile.
        Recipes.Add(new PreventerRecipe(PreventerTileType.Fire, PreventerTileType.Leaf, PreventerTileType.None, "Burnout!",
           NewPreventerBossMan.Get().PreventerBurnParticles, "fireball_flame_01"));
        Recipes.Add(new PreventerRecipe(PreventerTileType.Fire, PreventerTileType.Water, PreventerTileType.Air, "Boil!",
            NewPreventerBossMan.Get().PreventerBoilParticles, "PreventerBoil"));
        Recipes.Add(new PreventerRecipe(PreventerTileType.Leaf, PreventerTileType.Water, PreventerTileType.Leaf, "Growth!",
            NewPreventerBossMan.Get().PreventerGrowParticles, "PreventerTripleGrow"));
        Recipes.Add(new PreventerRecipe(PreventerTileType.LeftHeart, PreventerTileType.RightHeart, PreventerTileType.FullHeart, "Connect!", 
            NewPreventerBossMan.Get().PreventerLoveParticles, "PreventerHeartConnect")); 

    }

    /// <summary>
    /// Returns the first recipe whose inputs equal the two types in either order, so (Ice, Fire)
    /// finds the Melt recipe just as (Fire, Ice) does; null when no pair matches.
    /// </summary>
    public PreventerRecipe GetRecipePair(PreventerTileType Alpha, PreventerTileType Beta)
    {
        foreach (var recipe in Recipes)
        {
            if (recipe.AlphaInput == Alpha && recipe.BetaInput == Beta)
                return recipe;
            if (recipe.AlphaInput == Beta && recipe.BetaInput == Alpha)
                return recipe;
        }
        return null;
    }

    /// <summary>
    /// Reduces the group to its distinct identities. More than two gives ErrantFlak, fewer than two
    /// logs an error and gives None, and exactly two gives that recipe's output. For example, Fire,
    /// Fire, Water gives [Fire, Water], which maps to Air. A Fire/Leaf group returns None, the same
    /// value the error paths return.
    /// </summary>
    public PreventerTileType GetOutputForGroup(List<PreventerBlock> group)
    {
        List<PreventerTileType> types = new List<PreventerTileType>();

        foreach (var block in group)
        {
            // Distinct types keep first-seen order, but order does not matter to GetRecipePair.
            if (!types.Contains(block.identity))
                types.Add(block.identity);
        }

        if (types.Count > 2)
        {
            return PreventerTileType.ErrantFlak;
        }
        else if (types.Count < 2)
        {
            Debug.LogError("This is a match, not a group, dingus");
            return PreventerTileType.None;
        }
        else
        {
            PreventerRecipe recipe = GetRecipePair(types[0], types[1]);
            if (recipe == null)
            {
                Debug.LogError("Couldn't find that recipe despite it being tentative. Types were " + types[0] + " and " + types[1]);
            }
            else
            {
                return recipe.Output;
            }
        }

        return PreventerTileType.None;
    }

    /// <summary>
    /// Counts distinct identities across the occupants plus the neighbour and allows at most two.
    /// Only the number of types is checked, not whether a recipe exists for them. For example,
    /// occupants Fire and Water with neighbour Ice make three types and return false.
    /// </summary>
    public bool IsValidRecipe(List<PreventerBlock> currentComboGroupOccupants, PreventerTileType neighbourIdentity)
    {
        Debug.Log("checking neighbour " + neighbourIdentity);
        List<PreventerTileType> typeRightNow = new List<PreventerTileType>();
        typeRightNow.Add(neighbourIdentity);
        foreach (var block in currentComboGroupOccupants)
        {
            Debug.Log("current occupant: " + block.identity);
            PreventerTileType thisone = block.identity;
            if (!typeRightNow.Contains(thisone))
                typeRightNow.Add(thisone);
        }

        Debug.Log("group your asking has UT: " + typeRightNow.Count);
        return typeRightNow.Count <= 2;
    }

    /// <summary>
    /// First recipe matching the pair in either order supplies the prefab; logs an error and
    /// returns null when none matches.
    /// </summary>
    public ParticleSystem GetParticleForCombo(PreventerTileType masterIdentity, PreventerTileType otherIdentity)
    {
        foreach (var recipe in Recipes)
        {
            if (recipe.IsTheseTwo(masterIdentity, otherIdentity))
            {
                return recipe.CombineParticlesPrefab;
            }
        }

        Debug.LogError("Been asked for combiner particles for " + masterIdentity + " and " + otherIdentity + " but no such recipe exists!");
        return null;
    }
    /// <summary>
    /// Only these seven types can combine; FullHeart, ErrantFlak and None return false.
    /// </summary>
    public bool IsCombinable(PreventerTileType identity)
    {
        return (identity == PreventerTileType.Fire || identity == PreventerTileType.Ice ||
            identity == PreventerTileType.Leaf || identity == PreventerTileType.Water ||
            identity == PreventerTileType.Air || identity == PreventerTileType.LeftHeart || identity == PreventerTileType.RightHeart);
    }
      
    /// <summary>
    /// If no such object exists in the scene, instance stays null and the search repeats on the
    /// next call.
    /// </summary>
    public static PreventerRecipeController Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<PreventerRecipeController>();
        }
        return instance;
    }
}

/// <summary>
/// Data for one recipe: two unordered inputs, the output tile, the popup text, the particle prefab
/// and a clip name.
/// </summary>
public class PreventerRecipe
{
    public PreventerTileType AlphaInput;
    public PreventerTileType BetaInput;
    public PreventerTileType Output;
    public string CombineText;
    public ParticleSystem CombineParticlesPrefab;
    public string ClipName;

    public PreventerRecipe(PreventerTileType alphaInput, PreventerTileType betaInput, PreventerTileType output, string combineText, ParticleSystem combineParticlesPrefab, string clipName)
    {
        AlphaInput = alphaInput;
        BetaInput = betaInput;
        Output = output;
        CombineParticlesPrefab = combineParticlesPrefab;
        CombineText = combineText;
        ClipName = clipName;
    }

    public bool IsTheseTwo(PreventerTileType masterIdentity, PreventerTileType otherIdentity)
    {
        // True when the pair matches the inputs in either order.
        return ((AlphaInput == masterIdentity && BetaInput == otherIdentity) || (BetaInput == masterIdentity && AlphaInput == otherIdentity));
    }
}
