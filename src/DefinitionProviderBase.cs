using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of each story's puzzle data. A subclass registers one loader per puzzle key in Init; every
/// lookup calls the loader again, so each caller gets a fresh definition it may change.
/// </summary>
public class DefinitionProviderBase : MonoBehaviour
{
    public Dictionary<int, Func<PuzzleDefinitionBase>> DefinitionLookup = new Dictionary<int, Func<PuzzleDefinitionBase>>();

    /// <summary>
    /// Registers the loaders. Called again every round, so it only ever sets the same keys.
    /// </summary>
    public virtual void Init()
    {
    }

    /// <summary>
    /// A new definition for the key, or null (with an error) when no puzzle has that key.
    /// </summary>
    public PuzzleDefinitionBase GetPuzzleDefinition(int key)
    {
        if (DefinitionLookup.Count == 0)
        {
            Init();
        }
        Func<PuzzleDefinitionBase> loader;
        if (!DefinitionLookup.TryGetValue(key, out loader))
        {
            Debug.LogError(GetType().Name + " has no puzzle with key " + key);
            return null;
        }
        return loader();
    }
}
