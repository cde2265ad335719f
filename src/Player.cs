/*
 * Drives the player each frame. During game over or victory only the animation advances. Otherwise
 * Update runs the hit flicker timer, then the base Collidable physics, then turns input into a
 * displacement passed to DynamicMove with PhysX.HandlePlayerCollision, then picks an animation
 * frame. isPoweredUp is shared state that sets the texture, scale and collider size, and
 * IsGrounded decides whether a jump or a ground pound is allowed. Initialize must run before
 * Update or Draw, because it creates the sprite that every other method changes.
 */
using SFML.Audio;
using SFML.Graphics;
using SFML.System;
using SFML.Window;

namespace mmp1;

// Player class
// Manages player sprite, state, input, animation, physics, interactions
// Variables:   sprite, animation states and animation frames
//              physic controller values
//              player state variables
//
public class Player : Collidable
{
    // Constants
    // Player texture constants
    private const int PLAYER_TILING_X = 21;
    /// <summary>
    /// The sheet is 21 columns by 2 rows, and one frame is the texture size divided by these.
    /// Right-facing frames sit on row 0 and left-facing frames on row 1, at the offset of one frame
    /// height.
    /// </summary>
    private const int PLAYER_TILING_Y = 2;

    // Animation
    private int spriteYOffset;
    private float animationTime;
    /// <summary>
    /// animationTime grows by 3 per second, so a 4-frame cycle such as walk left (columns 2 to 5)
    /// repeats every 4/3 seconds.
    /// </summary>
    private const float ANIMATION_SPEED = 3f;
    /// <summary>
    /// Each pair is the inclusive first and last column of an animation. It is indexed by the
    /// animation value modulo 10.
    /// </summary>
    private readonly Tuple<int, int>[] animationFrames;
    private AnimationType currentAnimation = AnimationType.IdleLeft;

    // Colliders
    private readonly Vector2f colliderSmall = new(25, 32);
    /// <summary>
    /// These are half-extents, because the AABB is Position minus and plus this vector: 50x64 when
    /// small and 50x80 when powered up.
    /// </summary>
    private readonly Vector2f colliderBig = new(25, 40);

    // Manager
    private readonly AssetManager assets;
    private readonly InputManager input;

    // Joystick
    private const float JOYSTICK_THRESHOLD = 50;

    // Physic
    private const float speed = 180;
    /// <summary>
    /// The vertical displacement is -Impulse * deltaTime, so a positive impulse moves the player up
    /// on screen, where Y grows downward.
    /// </summary>
    private const float JUMP_FORCE = 800f;
    public const float STEP_HEIGHT = 0.5f;
    private const float SPRINT_MODIFIER = 1.5f;

    // Sprite
    private readonly Vector2f playerScaleBig = new(1f / 6f, 1f / 6f);
    private readonly Vector2f playerScaleSmall = new(1 / 4f, 1 / 4f);

    // Player variables
    public readonly List<Tile> LastStoodBlocks = new();
    public bool isPoweredUp { get; private set; }
    public float invisibleSeconds { get; private set; }
    private Vector2f startPosition;
    /// <summary>
    /// LastStoodBlocks holds at most this many tiles, and the oldest is dropped first.
    /// </summary>
    private const int MAX_STANDING_TILES = 3;

    /// <summary>
    /// The flicker hides the player while flickerTime is between 0.1 and 0, shows it from 0 down to
    /// -0.1, then resets to 0.1, giving a 0.2 s blink cycle.
    /// </summary>
    private float flickerTime = flickerSpeed;
    private const float flickerSpeed = 0.1f;
    private bool isInvisible;
    private bool isSprinting;
    public bool IsGroundPounding { get; private set; }
    private const float groundPoundSpeedModifier = 2f;

    // Victory
    private const int victoryMoveIncrement = 200;
    /// <summary>
    /// Pixels left to walk right before dropping to the floor. SetEndingPosition overwrites it. The
    /// walk after landing is 300 px at 200 px/s, which is 1.5 s.
    /// </summary>
    private float victoryMoveRight = 96;
    private float victoryEndPosX = 300;


    // Constructor
    public Player(Vector2f startingPosition)
    {
        // Manager
        assets = AssetManager.Instance;
        input = InputManager.Instance;

        // Sprite animation frames
        animationFrames = new Tuple<int, int>[6];
        animationFrames[0] = new Tuple<int, int>(8, 8); // Idle Left
        animationFrames[1] = new Tuple<int, int>(2, 5); // Walk left
        animationFrames[2] = new Tuple<int, int>(6, 9); // Run left
        animationFrames[3] = new Tuple<int, int>(10, 13); // Jump left
        animationFrames[4] = new Tuple<int, int>(14, 17); // Walk right
        animationFrames[5] = new Tuple<int, int>(17, 20); // Run right

        // Init variables
        isActive = true;
        isPoweredUp = false;
        startPosition = startingPosition;
    }

    public override void Initialize()
    {
        // Start Position
        startPosition = new Vector2f(startPosition.X, Bounds.UpperBound + Bounds.LowerBound + TileMap.FLOOR_OFFSET);

        // Sprite
        sprite = new Sprite(assets.Textures[AssetsEnum.PlayerSmall]);
        SetTexture();
        PositionAABB();

        Mass = 4;
        Move(startPosition);
    }

    private void SetTexture()
    {
        // One sheet cell: for example, a 2100-pixel-wide sheet gives 100-pixel frames. The centred
        // origin matches the AABB, which is built symmetrically around Position.
        sprite.TextureRect = isPoweredUp
            ? new IntRect(0, 0,
                (int)(assets.Textures[AssetsEnum.PlayerBig].Size.X / PLAYER_TILING_X),
                (int)(assets.Textures[AssetsEnum.PlayerBig].Size.Y / PLAYER_TILING_Y))
            : new IntRect(0, 0, (int)(assets.Textures[AssetsEnum.PlayerSmall].Size.X / PLAYER_TILING_X),
                (int)(assets.Textures[AssetsEnum.PlayerSmall].Size.Y / PLAYER_TILING_Y));

        sprite.Texture = isPoweredUp ? assets.Textures[AssetsEnum.PlayerBig] : assets.Textures[AssetsEnum.PlayerSmall];

        sprite.Scale = isPoweredUp ? playerScaleBig : playerScaleSmall;
        sprite.Origin = new Vector2f(sprite.TextureRect.Width / 2, sprite.TextureRect.Height / 2);
    }

    public override void Update(float deltaTime)
    {
        // These are other states except for won
        if (Game.state is GameState.GameOver or GameState.Victory)
        {
            HandleAnimation(deltaTime);
            return;
        }

        // Invisibility
        HandleInvisibility(deltaTime);

        // Stand physics
        base.Update(deltaTime);

        // Get and handle input
        HandleInput(deltaTime);

        // Animation
        HandleAnimation(deltaTime);
    }

    private void HandleInvisibility(float deltaTime)
    {
        if (invisibleSeconds > 0)
        {
            // Both timers count down only while invisibleSeconds is positive. Once it runs out the
            // player is always drawn, whatever flickerTime is.
            invisibleSeconds -= deltaTime;
            flickerTime -= deltaTime;
            if (flickerTime >= 0)
            {
                isInvisible = true;
                return;
            }

            isInvisible = false;
            if (flickerTime < -flickerSpeed)
            {
                flickerTime = flickerSpeed;
            }
        }
        else
        {
            isInvisible = false;
        }
    }

    public override void Draw(RenderWindow window)
    {
        if (isInvisible)
        {
            return;
        }

        window.Draw(sprite);
    }

    public void MoveToStart()
    {
        Move(startPosition);
    }

    protected override void PositionAABB()
    {
        // The collider depends only on Position and isPoweredUp, not on the sprite, so it must be
        // refreshed after a power-up change to take effect.
        Aabb.min = isPoweredUp ? Position - colliderBig : Position - colliderSmall;
        Aabb.max = isPoweredUp ? Position + colliderBig : Position + colliderSmall;
    }

    public void SetAnimation(AnimationType animationType)
    {
        currentAnimation = animationType;
        switch (animationType)
        {
            // Left-facing animations read from the second sheet row. Every other value reads from
            // row 0.
            case AnimationType.IdleLeft or AnimationType.RunLeft or AnimationType.JumpLeft or AnimationType.WalkLeft:
                spriteYOffset = sprite.TextureRect.Height;
                break;
            default:
                spriteYOffset = 0;
                break;
        }

        UpdateAnimationFrame();
    }

    private void HandleAnimation(float deltaTime)
    {
        // Priority order: airborne first, then sprinting with a direction, then walking, then idle
        // in the last facing direction. A jump faces right only while right is held.
        animationTime += deltaTime * ANIMATION_SPEED;
        if (!IsGrounded && GetInputRight())
        {
            currentAnimation = AnimationType.JumpRight;
        }
        else if (!IsGrounded)
        {
            currentAnimation = AnimationType.JumpLeft;
        }
        else if (GetInputSprint() && GetInputRight())
        {
            currentAnimation = AnimationType.RunRight;
        }
        else if (GetInputSprint() && GetInputLeft())
        {
            currentAnimation = AnimationType.RunLeft;
        }
        else if (GetInputRight())
        {
            currentAnimation = AnimationType.WalkRight;
        }
        else if (GetInputLeft())
        {
            currentAnimation = AnimationType.WalkLeft;
        }
        else if (AnimateRight())
        {
            currentAnimation = AnimationType.IdleRight;
        }
        else if (AnimateLeft())
        {
            currentAnimation = AnimationType.IdleLeft;
        }

        // The row is chosen from the live input again, so holding left shows the left row even
        // during a jump.
        if (GetInputLeft() || currentAnimation == AnimationType.IdleLeft)
        {
            spriteYOffset = sprite.TextureRect.Height;
        }
        else
        {
            spriteYOffset = 0;
        }

        UpdateAnimationFrame();
    }

    public void SetEndingPosition(float tilePos, float TileWidth)
    {
        // Example: tile at X 1000, player at X 900, tile width 48 gives 148 px to walk right.
        victoryMoveRight = tilePos - Position.X + TileWidth;
    }

    /// <summary>
    /// Phases in order: walk right until victoryMoveRight is used up, then fall at 200 px/s until
    /// reaching the floor line, then walk right for victoryEndPosX, then show Win. Each call moves
    /// 200 * deltaTime px.
    /// </summary>
    public void MoveVictory(float deltaTime)
    {
        if (victoryMoveRight > 0)
        {
            SetAnimation(AnimationType.IdleLeft);
            Move(Position + new Vector2f(victoryMoveIncrement, 0) * deltaTime);
            victoryMoveRight -= victoryMoveIncrement * deltaTime;
        }
        else if (Position.Y < Bounds.UpperBound + Bounds.LowerBound + TileMap.FLOOR_OFFSET)
        {
            SetAnimation(AnimationType.IdleLeft);
            Move(Position + new Vector2f(0, victoryMoveIncrement) * deltaTime);
        }
        else if (victoryEndPosX > 0)
        {
            SetAnimation(AnimationType.WalkRight);
            Move(Position + new Vector2f(victoryMoveIncrement, 0) * deltaTime);
            victoryEndPosX -= victoryMoveIncrement * deltaTime;
        }
        else
        {
            SetAnimation(AnimationType.Win);
        }
    }

    private void UpdateAnimationFrame()
    {
        // Count = last - first + 1, and column = first + floor(animationTime mod count). Walk left
        // (2,5) at animationTime 5.5 gives 5.5 mod 4 = 1.5, which truncates to 1, so column 3 and
        // x = 3 * frame width.
        int x = ((int)(animationTime %
                       (animationFrames[(int)currentAnimation % 10].Item2 -
                        animationFrames[(int)currentAnimation % 10].Item1 + 1)) +
                 animationFrames[(int)currentAnimation % 10].Item1) * sprite.TextureRect.Width;
        sprite.TextureRect = new IntRect(x, spriteYOffset, sprite.TextureRect.Width, sprite.TextureRect.Height);
    }

    public void Death()
    {
        // The power-up is cleared first, so that Initialize builds the small texture, scale and
        // collider.
        isPoweredUp = false;
        Initialize();
    }

    private void HandleInput(float deltaTime)
    {
        // Reset movement
        Movement = new Vector2f(0, 0);

        // Update movement
        if (GetInputLeft())
        {
            Movement += new Vector2f(-1, 0);
        }

        if (GetInputRight())
        {
            Movement += new Vector2f(1, 0);
        }

        isSprinting = GetInputSprint();
        IsGroundPounding = GetGroundPoundInput();

        // Jump
        if (GetInputJump())
        {
            // A jump leaves the ground. It clears the IsStandingOn flag of every remembered tile
            // and empties the list.
            assets.Sounds[AssetsEnum.Jump].Play();
            IsGrounded = false;
            Impulse = JUMP_FORCE;

            // Reset standing blocks
            foreach (var tile in LastStoodBlocks)
            {
                tile.IsStandingOn = false;
            }

            LastStoodBlocks.Clear();
        }

        // Ground Pound
        if (IsGroundPounding)
        {
            // IsGroundPounding was read before the jump set IsGrounded to false, so a jump and a
            // ground pound never start in the same frame. The ground pound drops horizontal
            // movement and sets a strong downward impulse.
            Movement = new Vector2f(0, -1);
            Impulse = -2200f;
        }

        // Sprint
        if (isSprinting)
        {
            // Only X is scaled. During a ground pound X is 0, so sprinting has no effect then.
            Movement.X *= SPRINT_MODIFIER;
        }

        // Move Player
        LastSpeed = Movement * speed * deltaTime + new Vector2f(0, 1) * Impulse;
        DynamicMove(
            Movement * speed * deltaTime + new Vector2f(0, -1) * Impulse * deltaTime,
            PhysX.HandlePlayerCollision
        );
    }

    private bool GetInputLeft()
    {
        // SFML axis positions run from -100 to 100, so the threshold of 50 needs half deflection
        // of joystick 0.
        return input.GetKeyPressed(Keyboard.Key.A) || Joystick.GetAxisPosition(0, Joystick.Axis.X) < -JOYSTICK_THRESHOLD;
    }

    private bool GetInputRight()
    {
        return input.GetKeyPressed(Keyboard.Key.D) || Joystick.GetAxisPosition(0, Joystick.Axis.X) > JOYSTICK_THRESHOLD;
    }

    private bool GetInputSprint()
    {
        // Left Shift or joystick buttons 2 or 3 start a sprint, for as long as they are held.
        return input.GetKeyPressed(Keyboard.Key.LShift) || Joystick.IsButtonPressed(0, 3) ||
               Joystick.IsButtonPressed(0, 2);
    }

    private bool GetInputJump()
    {
        // A jump is accepted only while grounded, whichever key or button is used.
        return (input.GetKeyDown(Keyboard.Key.Space) || input.GetKeyDown(Keyboard.Key.W) ||
                Joystick.IsButtonPressed(0, 1) || Joystick.IsButtonPressed(0, 0)) && IsGrounded;
    }

    private bool GetGroundPoundInput()
    {
        // Down input counts as a ground pound only in the air.
        return (input.GetKeyPressed(Keyboard.Key.S) || Joystick.GetAxisPosition(0, Joystick.Axis.Y) >
                JOYSTICK_THRESHOLD) && !IsGrounded;
    }

    private bool AnimateRight()
    {
        return currentAnimation is AnimationType.IdleRight or AnimationType.RunRight or AnimationType.WalkRight;
    }

    private bool AnimateLeft()
    {
        return currentAnimation is AnimationType.IdleLeft or AnimationType.RunLeft or AnimationType.WalkLeft;
    }

    public void HandleStandingBlocks(Tile tile)
    {
        // The same tile added twice takes two entries. When the list passes three, the oldest
        // entry has its flag cleared and is removed.
        LastStoodBlocks.Add(tile);
        tile.IsStandingOn = true;
        if (LastStoodBlocks.Count > MAX_STANDING_TILES)
        {
            LastStoodBlocks[0].IsStandingOn = false;
            LastStoodBlocks.RemoveAt(0);
        }
    }

    public void SetPowerUp(bool hasPowerUp)
    {
        isPoweredUp = hasPowerUp;
        SetTexture();
    }

    public void GotHit()
    {
        SetPowerUp(false);
        // A hit removes the power-up and starts one second of flicker, which is about five 0.2 s
        // blink cycles.
        invisibleSeconds = 1f;
    }
}
