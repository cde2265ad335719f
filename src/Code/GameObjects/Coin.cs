using System;
using SFML.Graphics;
using SFML.System;

namespace mmp1
{
    /// <summary>
    /// tile object for coins. Needs to be spawned via Startmovement to properly move upwards.
    /// </summary>
    public class Coin : Tile
    {

        float animationTime = 0;                    // stores time pased in seconds since last animation
        const float ANIMATION_SPEED = 5;            // speed of the animation
        const int ANIMATION_FRAMECOUNT = 4;         // amount of frames in animation
        readonly int yOffset;                       // used for animation
        readonly int xOffset;                       // used for animation

        const int MOVE_SPEED = 100;                 //speed at which the coin should spawn above its originating tile

        /// <summary>
        /// Overrides update to call animate as well
        /// </summary>
        /// <param name="deltaTime">time passed since last frame in seconds</param>
        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            Animate(deltaTime);
        }

        /// <summary>
        /// default coin construction. Passes construction to Tile
        /// </summary>
        /// <param name="number">Identifier into the tileset</param>
        /// <param name="position">spawn location</param>
        /// <param name="tilesetWidth">width of the tileset in tiles</param>
        /// <param name="tilesize">size of tiles in pixels</param>
        /// <param name="tilesetTileSize">size of tile in tileset</param>
        public Coin(int number, Vector2f position, int tilesize, int tilesetWidth, int tilesetTileSize) : base(number, position, tilesize, tilesetWidth,true, tilesetTileSize)
        {
            // Column and row of the base frame in the tileset. For example, number 43 with width
            // 19 gives column 5, row 2.
            xOffset = number % tilesetWidth;
            yOffset = number / tilesetWidth;
            Type = TileType.Coin;
        }

        /// <summary>
        /// performs the idle animation.
        /// </summary>
        /// <param name="deltaTime">time passed since last frame in seconds</param>
        private void Animate(float deltaTime)
        {
            // Five frames per second. The frame index is floor(animationTime) mod 4. For example,
            // after 0.5 s animationTime is 2.5, giving frame 2.
            animationTime += deltaTime * ANIMATION_SPEED;
            // The four frames lie in consecutive columns to the right of the base tile, in the
            // same row.
            int x = ((int)(animationTime % ANIMATION_FRAMECOUNT) + xOffset) * sprite.TextureRect.Width;
            sprite.TextureRect = new IntRect(x, yOffset * sprite.TextureRect.Height, sprite.TextureRect.Width, sprite.TextureRect.Height);
        }
        /// <summary>
        /// Sets the starting movement for the coin. Coins cannot move on their own and need to be launched via this function.
        /// </summary>
        /// <param name="speed">vector containing initial speed</param>
        public void StartMovement(Vector2f speed)
        {
            // Without this call the coin does not move. For example, speed.Y = -200 gives Impulse
            // = -100.
            isActive = true;
            Movement = speed;

            Impulse = speed.Y + MOVE_SPEED;
        }
    }
}
