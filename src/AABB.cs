using SFML.System;

namespace mmp1;

// Axis aligned bounding box for collisions
public struct AABB
{
    public Vector2f min;
    public Vector2f max;
}
