using SFML.Graphics;
using SFML.System;


namespace mmp1;

// TileMap class
// Variables:   Level Layer: collision, interaction, textures
//              Background Layer: textures only
//              Item Layer: textures and Velocity of movement (items which are interactable or move through the level)
//              LevelWidth, LevelHeight: Level dimension
//
// Levels are loaded from csv files.
public class TileMap : GameObject
{
    /// <summary>
    /// Tiles are drawn at 48 px from 16-pixel tileset cells, a scale of 3.
    /// </summary>
    public const int TILESIZE = 48;
    private readonly int tileSetWidth;
    public const int TILESET_TILE_SIZE = 16;

    // Current level is needed when coming from game over
    public string CurrentLevel;

    // Layer
    private readonly List<Tile> backgroundLayer = new();
    public readonly List<Tile> LevelLayer = new();
    public readonly List<Tile> ItemLayer = new();

    // Temp items
    private const int TEMP_SPRITE_AMOUNT = 5;
    /// <summary>
    /// The counters grow without limit; modulo the pool size they pick slots in turn.
    /// </summary>
    private int tempCoinCounter;
    /// <summary>
    /// With five in the pool, the sixth spawn reuses the first coin and moves it away from wherever
    /// it was.
    /// </summary>
    private readonly List<Coin> tempCoinSprites = new();
    private int tempMushroomCounter;
    private readonly List<Mushroom> tempMushroomSprites = new();

    /// <summary>
    /// Combined with Bounds, this gives the player's start Y.
    /// </summary>
    public const int FLOOR_OFFSET = 240;

    public TileMap(int tileSetWidth)
    {
        this.tileSetWidth = tileSetWidth;
    }

    public override void Initialize()
    {
        // Create a few coin sprites that can be copied to save performance
        for (int i = 0; i < TEMP_SPRITE_AMOUNT; i++)
        {
            tempCoinSprites.Add(new Coin(96, new Vector2f(0, 0), TILESIZE, tileSetWidth, TILESET_TILE_SIZE));
            tempCoinSprites[i].SetActive(false);

            // Same for mushrooms
            tempMushroomSprites.Add(new Mushroom(77, new Vector2f(0, 0), TILESIZE, tileSetWidth, TILESET_TILE_SIZE));
        }
    }

    public override void Update(float deltaTime)
    {
        // Update tiles. updates AABB and falling off screen after movement.
        foreach (var tile in LevelLayer)
        {
            tile.Update(deltaTime);
        }

        // Update items. updates AABB and falling off screen after movement.
        foreach (var item in ItemLayer)
        {
            item.Update(deltaTime);
        }

        // Update temporary coin sprites movement and AABB after movement
        foreach (var coin in tempCoinSprites)
        {
            coin.Update(deltaTime);
        }
    }

    // Separated from update for easier drawing
    public override void Draw(RenderWindow window)
    {
        // Background
        foreach (var tile in backgroundLayer)
        {
            tile.Draw(window);
        }

        // Level
        foreach (var tile in LevelLayer)
        {
            tile.Draw(window);
        }

        // Item
        foreach (var tile in ItemLayer)
        {
            tile.Draw(window);
        }
    }


    // Loads csv and creates from these a level
    public void loadLevel(string level)
    {
        // If a file cannot be read, the exception comes after the layers have already been
        // emptied.
        backgroundLayer.Clear();
        LevelLayer.Clear();
        ItemLayer.Clear();
        CurrentLevel = level;
        string[] bg = File.ReadAllLines("./Levels/" + level + "/BG.csv");
        string[] lvl = File.ReadAllLines("./Levels/" + level + "/Level.csv");
        string[] itm = File.ReadAllLines("./Levels/" + level + "/Item.csv");

        // Set the boundaries of the level and sets them.
        Bounds.SetBounds(bg[0].Split(",").Length, bg.Length , TILESIZE);
        
        // Go through every background unit
        for (int y = 0; y < bg.Length; y++)
        {
            string[] tempHorizontal = bg[y].Split(",");
            for (int x = 0; x < tempHorizontal.Length; x++)
            {
                // If its -1 there is no texture at this place
                if (!tempHorizontal[x].Equals("-1"))
                {
                    Vector2f position = new(TILESIZE * x + Bounds.LeftBound, TILESIZE * y + Bounds.UpperBound);
                    backgroundLayer.Add(
                        new Tile(Convert.ToInt32(tempHorizontal[x]), position, TILESIZE, tileSetWidth, true,
                            TILESET_TILE_SIZE));
                }
            }
        }

        // No row lies below the bottom row, so the array keeps that row itself and every bottom
        // tile counts as grounded.
        string[] belowHorizontal = new string[lvl[0].Length];
        // Go through every level unit
        for (int y = 0; y < lvl.Length; y++)
        {
            string[] levelHorizontal = lvl[y].Split(",");
            // Item.csv needs at least as many rows and cells as Level.csv.
            string[] itemHorizontal = itm[y].Split(",");
            if (y + 1 < lvl.Length)
            {
                belowHorizontal = lvl[y + 1].Split(",");
            }

            for (int x = 0; x < levelHorizontal.Length; x++)
            {
                if (levelHorizontal[x] != "-1")
                {
                    // Under a level tile, the item cell holds a Content value. A non-numeric cell
                    // throws a FormatException.
                    Content content = (Content)Convert.ToInt32(itemHorizontal[x]);
                    string below = belowHorizontal[x];
                    // A tile is grounded when the cell directly below it is not empty.
                    bool isGrounded = below != "-1";
                    Vector2f position = new(TILESIZE * x + Bounds.LeftBound, TILESIZE * y + Bounds.UpperBound);
                    LevelLayer.Add(
                        new Tile(Convert.ToInt32(levelHorizontal[x]), position, TILESIZE, tileSetWidth, isGrounded,
                            TILESET_TILE_SIZE, content));
                    continue;
                }

                // On an empty level cell, only the two item ids below create objects; every other
                // value is ignored.
                int number = Convert.ToInt32(itemHorizontal[x]);
                switch (number)
                {
                    case 96:
                    {
                        Vector2f position = new(TILESIZE * x + Bounds.LeftBound, TILESIZE * y + Bounds.UpperBound);
                        ItemLayer.Add(
                            new Coin(Convert.ToInt32(itemHorizontal[x]), position, TILESIZE, tileSetWidth,
                                TILESET_TILE_SIZE));
                        break;
                    }
                    case 153:
                    {
                        Vector2f position = new(TILESIZE * x + Bounds.LeftBound, TILESIZE * y + Bounds.UpperBound);
                        ItemLayer.Add(
                            new Goomba(Convert.ToInt32(itemHorizontal[x]), position, TILESIZE,
                                tileSetWidth,
                                TILESET_TILE_SIZE));
                        break;
                    }
                }
            }
        }
    }

    // Spawn a coin when the player hits a block with coin.
    private void SpawnCoin(Tile source)
    {
        // The pooled coin appears one tile above the block and takes on the block's movement.
        tempCoinSprites[tempCoinCounter % tempCoinSprites.Count].Move(source.Position - new Vector2f(0, TILESIZE));
        tempCoinSprites[tempCoinCounter % tempCoinSprites.Count].StartMovement(source.Movement);
        ItemLayer.Add(tempCoinSprites[tempCoinCounter % tempCoinSprites.Count]);
        tempCoinCounter++;
    }

    // Spawn mushroom when player hits block with mushroom. Copied from pool again
    private void SpawnMushroom(Tile source)
    {
        tempMushroomSprites[tempMushroomCounter % tempMushroomSprites.Count].Move(source.Position - new Vector2f(0, TILESIZE));
        tempMushroomSprites[tempMushroomCounter % tempMushroomSprites.Count].StartMovement(source.Movement);
        ItemLayer.Add(tempMushroomSprites[tempMushroomCounter % tempMushroomSprites.Count]);
        tempMushroomCounter++;
    }

    public Points HitBlock(Tile tile, bool hasPowerUp)
    {
        // If the player has a powerup he can destroy a breakable block. Remove block from levelLayer
        if (tile.Type == TileType.BreakableBlock & hasPowerUp)
        {
            LevelLayer.Remove(tile);
            return Points.Block;
        }

        // Determine and spawn content based on content type. 
        switch (tile.Content)
        {
            case Content.Mushroom:
                SpawnMushroom(tile);
                break;
            case Content.Coins:
                SpawnCoin(tile);
                break;
        }

        // See if content has no left to spawn and set the tile to depleted.
        return tile.GotHit(tileSetWidth);
    }
}
