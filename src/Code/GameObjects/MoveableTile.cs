using SFML.System;

namespace mmp1
{
    /// <summary>
    /// aligns behaviour of moving enemies
    /// </summary>
    public abstract class MoveableTile : Tile
    {
        const float SPEED = 90;                 //Movement speed 
        Vector2f movement = new Vector2f(-1, 0);//Movement direction and speed

        /// <summary>
        /// passes construction down to tile
        /// </summary>
        /// <param name="number">Identifier in tileset</param>
        /// <param name="position">spawn position</param>
        /// <param name="tilesize">tile size on screen</param>
        /// <param name="tilesetWidth">width of tileset in tiles</param>
        /// <param name="isGrounded">should conform to tile standards</param>
        /// <param name="tilesetTileSize">tilesize in tileset</param>
        protected MoveableTile(int number, Vector2f position, int tilesize, int tilesetWidth, bool isGrounded, int tilesetTileSize) : base(number, position, tilesize, tilesetWidth, isGrounded, tilesetTileSize)
        {
            Type = TileType.Enemy;
        }

        /// <summary>
        /// moves the tile according to movement speed and direction. passes onto dynamic move for incremental movement
        /// </summary>
        /// <param name="deltaTime">time passed since last frame in seconds</param>
        protected void Move(float deltaTime)
        {
            if (Position.X + movement.X * SPEED * deltaTime - sprite.GetGlobalBounds().Width <= Bounds.LeftBound || Position.X + movement.X * SPEED * deltaTime >= Bounds.RightBound)
            {
                TurnAround();
            }
            DynamicMove(movement * SPEED * deltaTime, PhysX.HandleItemLayerCollision);
        }
        /// <summary>
        /// makes enemy move in opposite direction
        /// </summary>
        public void TurnAround()
        {
            movement.X *= -1;
        }
    }
}
