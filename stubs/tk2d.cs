// Stand-in for 2D Toolkit (tk2d): named sprite collections and a sprite component that shows one
// named sprite of a collection. The art is placeholder, so a collection is its name.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData : Object
{
}

public static class tk2dSystem
{
    private static readonly Dictionary<string, tk2dSpriteCollectionData> loaded = new Dictionary<string, tk2dSpriteCollectionData>();

    /// <summary>The collection of that name, the same object each time.</summary>
    public static T LoadResourceByName<T>(string name) where T : tk2dSpriteCollectionData, new()
    {
        if (!loaded.TryGetValue(name, out tk2dSpriteCollectionData data))
        {
            loaded[name] = data = new T { name = name };
        }
        return (T)data;
    }
}

public class tk2dBaseSprite : Behaviour
{
    public Color color = Color.white;

    public tk2dSpriteCollectionData Collection { get; private set; }

    public string CurrentSprite { get; private set; }

    public void SetSprite(tk2dSpriteCollectionData collection, string spriteName)
    {
        Collection = collection;
        CurrentSprite = spriteName;
    }

    /// <summary>A sprite of the collection it already shows.</summary>
    public void SetSprite(string spriteName)
    {
        CurrentSprite = spriteName;
    }
}
