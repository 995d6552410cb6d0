using UnityEngine;

public static class ResourceManager {
    static public Sprite GetSpriteResource(string resourceName)
    {
        // Loads every asset under Resources/Textures on each call; returns null if no name matches
        // or the match is not a Sprite.
        Object[] resources = Resources.LoadAll("Textures");
        foreach (var input in resources)
        {
            if (input.name == resourceName)
            {
                return input as Sprite;
            }
        }
        return null;
    }
}
