using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;

/// <summary>
/// The UI sprites by name, loaded through Addressables once and then kept.
/// </summary>
public static class SpriteManager
{
    private static Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

    public static Sprite Get(string name)
    {
        if (!sprites.TryGetValue(name, out Sprite sprite))
        {
            sprite = Addressables.LoadAssetAsync<Sprite>(name).WaitForCompletion();
            sprites[name] = sprite;
        }
        return sprite;
    }
}
