using System;
using SFML.Graphics;
using SFML.System;

namespace mmp1
{
    //PowerUp
    /// <summary>
    /// powerup tile that is spawned by a question box tile
    /// </summary>
    public class Mushroom : MoveableTile
    {
        const int MOVE_SPEED = 200;                     // first jump on spawn speed (up), then gravity applies and grounds item

        /// <summary>
        /// standard construction
        /// </summary>
        /// <param name="number">identifier in tileset</param>
        /// <param name="position">spawn position</param>
        /// <param name="tilesetWidth">width of tileset</param>
        /// <param name="tilesetTileSize">tilesize in tileset</param>
        /// <param name="tilesize">size of tiles</param>
        public Mushroom(int number, Vector2f position, int tilesize, int tilesetWidth, int tilesetTileSize) : base(number, position, tilesize, tilesetWidth, true, tilesetTileSize)
        {
            Type = TileType.Mushroom;
        }
        /// <summary>
        /// default update function. Dynamically positions aabb and moves mushroom
        /// </summary>
        /// <param name="deltaTime">time passed since last frame in seconds</param>
        public override void Update(float deltaTime )
        {
            base.Update(deltaTime);
            Move(deltaTime);
        }

        /// <summary>
        /// enables update function, sets its speed and applies an initial jump by adding MOVE_SPEED to y
        /// </summary>
        /// <param name="speed">initial speed</param>
        public void StartMovement(Vector2f speed)
        {
            isActive = true;
            Movement = speed;

            Impulse = speed.Y + MOVE_SPEED;
        }
    }
}
