/*
 * Reads an embedded PNG resource, found through this class's namespace, into a Unity texture;
 * LoadImage replaces the placeholder 64×64 size with the image's own.
 */
using UnityEngine;

namespace ScavThudReforged;

public class CustomImage
{
    public static Texture2D GetEmbedded(string name)
    {
        using var fs = typeof(CustomImage).Assembly.GetManifestResourceStream(typeof(CustomImage), name + ".png");
        Texture2D texture = new Texture2D(64, 64);
        var bytes = new byte[fs.Length];
        fs.Read(bytes, 0, (int)fs.Length);
        texture.LoadImage(bytes);
        return texture;
    }
}
