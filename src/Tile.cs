using SFML.Graphics;
using SFML.System;

namespace mmp1;

// Tiles are the smallest structure of a level and have different types.
// The type determines texture and interactions of the tile.
//
// Variables:   position, texture
// Special variable: contentAmount is an int that should represent the amount of content of the tile if type
// is block. If content is coins, the amount determines how many coins are left. Should this happen and then 
// content should be set to none and type set to depleted.
public class Tile : Collidable
{
    // True if other tiles are standing on it
    public bool IsStandingOn;

    // Assets
    private readonly AssetManager assets = AssetManager.Instance;

    // Type of tile
    public TileType Type { get; protected set; }

    // if any content is in the block, set this value
    public readonly int TileSize;
    /// <summary>
    /// Tile index in the tileset, also used to pick the type.
    /// </summary>
    public readonly int Tid;

    // Amount of content if tile is depleted gets set to 0
    public Content Content;
    /// <summary>
    /// Remaining hits before the tile turns depleted.
    /// </summary>
    private int Amount;
    private readonly int tileSetTileSize;

    public Tile(
        int number,
        Vector2f position,
        int tilesize,
        int tilesetWidth,
        bool isGrounded,
        int tileSetTileSize,
        Content c = Content.None
    )
    {
        // Init
        Tid = number;
        TileSize = tilesize;
        this.tileSetTileSize = tileSetTileSize;

        // Depending on TID tile has different content which is hardcoded
        Content = Content.None;

        // Create tile sprite
        sprite = new Sprite(assets.Textures[AssetsEnum.TileMap]);
        // An index maps to column number % tilesetWidth and row number / tilesetWidth. Index 20
        // with width 9 gives column 2, row 2, which is (32, 32) with 16-pixel tiles.
        sprite.TextureRect = new IntRect(
            number % tilesetWidth * tileSetTileSize,
            number / tilesetWidth * tileSetTileSize,
            tileSetTileSize,
            tileSetTileSize
        );
        sprite.Position = position;
        // Integer division: 48 / 16 scales the sprite by 3; a non-multiple size would truncate.
        sprite.Scale *= TileSize / tileSetTileSize;

        // Init AABB
        Aabb.min = sprite.Position;
        // Unlike the player, the box starts at the top-left corner and spans the full tile size.
        Aabb.max = sprite.Position + new Vector2f(tilesize, tilesize);

        // Set mass, is used for physic calculation
        Mass = 2;

        // Init position
        Position = sprite.Position;

        // Set in TileMap
        IsGrounded = isGrounded;

        // Set tyle depending on TID
        Type = DetermineType(number);

        // Override pregenerated content
        Content = c;

        // Contents are hardcoded but this could be changed and a table created where each tileID has different content and amount values.
        switch (Content)
        {
            // Mushroom only allowed on block
            case Content.Mushroom:
                Amount = 1;
                break;
            case Content.Coins:
                // Coin content pays out over ten hits.
                Amount = 10;
                break;
            case Content.None:
                // Only blocks are allowed content
                if (Type == TileType.Block)
                {
                    Amount = 1;
                    Content = Content.Coins;
                }
                else
                {
                    Content = Content.None;
                    Amount = 0;
                }

                break;
        }
    }


    // Init
    public override void Initialize()
    {
    }

    // Determines tile type based on tid
    private TileType DetermineType(int number)
    {
        switch (number)
        {
            case 27:
            case 28:
            case 29:
                return TileType.BreakableBlock;
            case 25:
            case 26:
            case 34:
            case 35:
                return TileType.Block;
            case 78:
            case 79:
                return TileType.Enemy;
            case 77:
                return TileType.PowerUp;
            case 96:
                return TileType.Coin;
            default:
                return TileType.Others;
        }
    }

    public override void Update(float deltaTime)
    {
        // Handle standing physics base class
        base.Update(deltaTime);
        
        // isActive is set when level bottom border collide with tile, locking the tile down
        if (!isActive || !isVisible())
        {
            return;
        }

        // Update camera offset when moving the cam right or left
        if (Movement != new Vector2f(0, 0))
        {
            // The tile moves opposite to Movement, at Movement pixels per second.
            Move(Position + Movement * -1 * deltaTime);
        }
    }

    protected override void PositionAABB()
    {
        Aabb.min = Position;
        Aabb.max = Position + new Vector2f(TileSize, TileSize);
    }

    public void Stop(Vector2f depth)
    {
        // Pushes the tile up by half the penetration depth, then deactivates it, freezing it in
        // place.
        Move(Position + new Vector2f(0, -depth.Y / 2));
        SetActive(false);
    }

    public override void Draw(RenderWindow window)
    {
        if (!isVisible())
        {
            return;
        }

        window.Draw(sprite);
    }

    public Points GotHit(int tilesetWidth)
    {
        // Check for coin hit
        Points points = Content == Content.Coins ? Points.Coin : Points.None;

        // decrement tiles content amount. if amount is 0 set tile to depleted
        Amount--;
        if (Amount == 0)
        {
            Content = Content.None;
            Type = TileType.Depleted;
            // The depleted look uses the same index-to-column/row mapping as the constructor.
            sprite.TextureRect = new IntRect(
                36 % tilesetWidth * tileSetTileSize,
                36 / tilesetWidth * tileSetTileSize,
                tileSetTileSize,
                tileSetTileSize
            );
        }

        return points;
    }

    // Can only break when power up
    public bool IsBreakable()
    {
        return Type == TileType.BreakableBlock && Content == Content.None;
    }
}
