using UnityEngine;

public static class ResourceManager {
    static public Sprite GetSpriteResource(string resourceName)
    {
        // Loads every sprite under Resources/Textures on each call; returns null if no name matches.
        Object[] resources = Resources.LoadAll("Textures", typeof(Sprite));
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
