using SFML.Graphics;
using SFML.System;

namespace mmp1
{
    /// <summary>
    /// Abstract class which stores a position used by all abstract classes. Forces all child-objects to conform to Update, Draw and Initialisation standards.
    /// </summary>
    public abstract class GameObject: Transformable
    {
        public abstract void Initialize();
        public abstract void Update(float deltaTime);
        public abstract void Draw(RenderWindow window);
    }
}
