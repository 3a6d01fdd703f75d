// Blank placeholders for the game's missing art and sound: the scenes and prefabs of the Unity
// project are not in the repo, so every texture, sprite and clip the scripts need is an empty one.
using UnityEngine;

public static class Blank
{
    public static Texture2D Texture(string name)
    {
        var tex = new Texture2D(4, 4);
        tex.name = name;
        return tex;
    }

    public static Sprite Sprite(string name)
    {
        var tex = Texture(name);
        var sprite = UnityEngine.Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    public static AudioClip Clip(string name)
    {
        return AudioClip.Create(name, 44100, 1, 44100, false);
    }
}
