using SFML.Graphics;
using SFML.System;

namespace mmp1;

public static class SpriteExtensions
{
    // Size of the sprite on screen
    public static Vector2f GetSize(this Sprite sprite)
    {
        FloatRect bounds = sprite.GetGlobalBounds();
        return new Vector2f(bounds.Width, bounds.Height);
    }
}
