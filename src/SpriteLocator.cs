/*
 * Loads sprites from Resources by name and caches them per name in this component; Get keeps the
 * scene's SpriteLocator once found.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds sprites by name: each is loaded from Resources once and kept.
/// </summary>
public class SpriteLocator : MonoBehaviour
{
    public static SpriteLocator instance = null;

    public static SpriteLocator Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<SpriteLocator>();
        }
        return instance;
    }

    private readonly Dictionary<string, Sprite> loaded = new Dictionary<string, Sprite>();

    public Sprite GetSpriteByName(string spriteName)
    {
        Sprite sprite;
        // A cached null, from a name Resources did not find or a destroyed sprite, is looked up
        // again on each call instead of being kept.
        if (!loaded.TryGetValue(spriteName, out sprite) || sprite == null)
        {
            sprite = Resources.Load<Sprite>(spriteName);
            loaded[spriteName] = sprite;
        }
        return sprite;
    }
}
