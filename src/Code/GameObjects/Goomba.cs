using System.Linq;
using SFML.Graphics;
using SFML.System;

namespace mmp1
{
    //enemy: removed from item layer when colliding with bottom of player. KO's and hurts player otherwise
    /// <summary>
    /// Class containing enemy behaviour of a Goomba
    /// </summary>
    public class Goomba : MoveableTile
    {
        float animationTime = 0;                // time passed since last animation frame in seconds
        const float animationSpeed = 5;         // Speed of the animation in frames per second
        const int ANIMATION_FRAMECOUNT = 8;     // number of frames in the animation
        readonly int yOffset;                   //used for animation
        readonly int xOffset;                   //used for animation 
        
        /// <summary>
        /// Goombas need no special initialization
        /// </summary>
        public Goomba(int number, Vector2f position, int tilesize, int tilesetWidth, int tilesetTileSize) : base(number, position, tilesize, tilesetWidth,true, tilesetTileSize)
        {
            yOffset = number / tilesetWidth;
            xOffset = number % tilesetWidth;
            isActive = true;
        }

        /// <summary>
        /// default update function. Triggers movement animation and base classes update function in addition to its own
        /// </summary>
        /// <param name="deltaTime"></param>
        public override void Update(float deltaTime)
        {
            if (!isActive || !isVisible())
            {
                return;
            }
            base.Update(deltaTime);
            Move(deltaTime);
            Animate(deltaTime);
        }

        /// <summary>
        /// performes animation of the goombas moving
        /// </summary>
        /// <param name="deltaTime"></param>
        private void Animate(float deltaTime)
        {
            animationTime += deltaTime * animationSpeed;
            int x = ((int)(animationTime % ANIMATION_FRAMECOUNT) + xOffset) * sprite.TextureRect.Width;
            sprite.TextureRect = new IntRect(x, yOffset * sprite.TextureRect.Height, sprite.TextureRect.Width, sprite.TextureRect.Height);
        }
    }
}
