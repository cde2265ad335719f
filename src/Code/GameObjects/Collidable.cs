using System;
using SFML.Graphics;
using SFML.Window;
using SFML.System;

namespace mmp1
{
    /// <summary>
    /// Abstract class for Collidable items. Stores Movement and active variables as well as PositioningLogic. Performs graivity
    /// </summary>
    public abstract class Collidable : GameObject
    {
        //public fields
        public float Mass { get; protected set; }
        public AABB Aabb;                                                   //Bounding Box for collision detection
        public float Impulse;                                               //Y speed
        public Vector2f Movement;                                           //2d speed
        public Vector2f LastSpeed { get; protected set; }
        
        //private consts
        protected const float GRAVITY = 1100;                               //the acceleration of gravity for all items
        const float TERMINAL_VELOCITY = -1500;                              //the maximum speed any item can achieve
        private const float MaxDistance = 4;                                //maximum distance an item can move without risking skipping collisions

        //protected fields
        protected bool isActive;                                            //stores whether item should be affected by its surroundings (movement/gravity/collision)
        public bool IsGrounded;                                             //stores whether item is currently on the ground (used for jump)
        protected Sprite sprite;                                            //stores Sprite of the item. Is needed for internal Size calculations

        /// <summary>
        /// perform gravity acceleration for this frame and set speed in x/y accordingly
        /// </summary>
        /// <param name="deltaTime">time passed since last frame</param>
        public override void Update(float deltaTime)
        {
            if(!isActive || !isVisible())
            {
                return;
            }
            Impulse -= GRAVITY * deltaTime;
            if (Impulse < TERMINAL_VELOCITY)
            {
                Impulse = TERMINAL_VELOCITY;
            }
            Movement = new Vector2f(Movement.X, Impulse);
        }
        /// <summary>
        /// positions sprite with aabb on the screen. Aabb and Sprite are properly positioned when this function exits
        /// </summary>
        /// <param name="position">position to move to as Vector2f</param>
        public void Move(Vector2f position)
        {
            if (position.X - sprite.GetGlobalBounds().Width + this.sprite.Origin.X / 4 <= Bounds.LeftBound  || position.X + this.sprite.Origin.X / 4 >= Bounds.RightBound)
            {
                return;
            }
            Position = position;
            this.sprite.Position = position;
            PositionAABB();
        }
        /// <summary>
        /// performes incremental movement. Divides Speed into MaxDitance Segments and positions item by segments until destination is reached.
        /// </summary>
        /// <param name="distance">distance to move as vector2f</param>
        /// <param name="CollisionHandler">Collision handler for ItemLayer</param>
        protected void DynamicMove(Vector2f distance, Action CollisionHandler)
        {
            int steps = (int)Math.Ceiling(Math.Max(Math.Abs(distance.X), Math.Abs(distance.Y)) / MaxDistance);
            Vector2f movement = distance / steps;
            for (int i = 0; i < steps; ++i)
            {
                Move(Position + movement);
                CollisionHandler();
            }
        }
        /// <summary>
        /// Activates or deactivates the item. Stops movement aswell. Used for whenever an item can be spawned later (like a powerup or a shell) but should not be active upon game start.
        /// </summary>
        /// <param name="isActive">bool value. True for active, else false</param>
        public void SetActive(bool isActive) 
        {
            if (!isActive)
            {
                Impulse = 0;
                Movement = new Vector2f(0, 0);
                IsGrounded = true;
            }
            this.isActive = isActive;
        }
        /// <summary>
        /// Returns activity status of item.
        /// </summary>
        /// <returns>bool</returns>
        public bool getIsActive()
        {
            return isActive;
        }
        /// <summary>
        /// Checks whether item is in PhysX VisibleArea. If not it returns false else true
        /// </summary>
        /// <returns></returns>
        public bool isVisible()
        {
            return this.sprite.Position.X >= PhysX.GetVisibleArea().minX - this.sprite.GetSize().X && this.sprite.Position.X <= PhysX.GetVisibleArea().maxX;
        }

        /// <summary>
        /// Positions aabb according to sprite and origin.
        /// If sprite is not origined at center of the aabb the sprite should be offset from the aabb using this function
        /// </summary>
        protected abstract void PositionAABB();
    }
}
