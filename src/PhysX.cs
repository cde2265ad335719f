using SFML.Graphics;
using SFML.System;

namespace mmp1;

// Collision handling between player, level tiles and items
public static class PhysX
{
    private static TileMap map;
    private static Player player;
    private static List<Tile> activeTiles;
    private static Hud hud;
    private static int[] victoryTiles;
    private static Action death;

    // Left and right edge of the view, only items in it collide
    private static float minX;
    private static float maxX;

    public static void Initialize(TileMap map, Player player, List<Tile> activeTiles, Hud hud, int[] victoryTiles, Action death)
    {
        PhysX.map = map;
        PhysX.player = player;
        PhysX.activeTiles = activeTiles;
        PhysX.hud = hud;
        PhysX.victoryTiles = victoryTiles;
        PhysX.death = death;
    }

    public static void SetVisibleArea(View view)
    {
        minX = view.Center.X - view.Size.X / 2;
        maxX = view.Center.X + view.Size.X / 2;
    }

    public static (float minX, float maxX) GetVisibleArea()
    {
        return (minX, maxX);
    }

    // Player against the level, after each step of his move: lands, hits walls and blocks, reaches the goal
    public static void HandlePlayerCollision()
    {
        if (Game.state != GameState.Running)
        {
            return;
        }

        bool landed = false;
        foreach (var tile in map.LevelLayer.ToList())
        {
            if (!Overlaps(player, tile, out Vector2f depth))
            {
                continue;
            }

            if (victoryTiles.Contains(tile.Tid))
            {
                Game.state = GameState.Victory;
                player.SetEndingPosition(tile.Position.X, TileMap.TILESIZE);
                MusicHandler.StopMusic(AssetsEnum.BackgroundMusic);
                MusicHandler.PlayMusic(AssetsEnum.Victory);
                return;
            }

            if (IsWall(depth))
            {
                player.Move(player.Position + new Vector2f(player.Position.X < Center(tile).X ? -depth.X : depth.X, 0));
            }
            else if (player.Position.Y < Center(tile).Y)
            {
                player.Move(player.Position - new Vector2f(0, depth.Y));
                player.Impulse = 0;
                landed = true;
                if (!tile.IsStandingOn)
                {
                    player.HandleStandingBlocks(tile);
                }

                // A ground pound sets a tile with nothing below falling
                if (player.IsGroundPounding && !tile.IsGrounded && !tile.getIsActive())
                {
                    tile.SetActive(true);
                    activeTiles.Add(tile);
                }
            }
            else
            {
                player.Move(player.Position + new Vector2f(0, depth.Y));
                if (player.Impulse > 0)
                {
                    HitBlock(tile);
                }
            }
        }

        player.IsGrounded = landed;
    }

    // Head bump: ends the jump and hits the block
    private static void HitBlock(Tile tile)
    {
        player.Impulse = 0;
        Points points = map.HitBlock(tile, player.isPoweredUp);
        hud.IncrementScore(points);
        if (points == Points.Coin)
        {
            hud.IncrementCoins();
            MusicHandler.PlaySound(AssetsEnum.Coin);
        }

        MusicHandler.PlaySound(AssetsEnum.BlockHit);
    }

    // Goombas and mushrooms against the level: they land on tiles and turn around at walls
    public static void HandleItemLayerCollision()
    {
        foreach (var item in map.ItemLayer)
        {
            if (item is not MoveableTile moveable || !moveable.getIsActive() || !moveable.isVisible())
            {
                continue;
            }

            foreach (var tile in map.LevelLayer)
            {
                if (!Overlaps(moveable, tile, out Vector2f depth))
                {
                    continue;
                }

                if (IsWall(depth))
                {
                    moveable.Move(moveable.Position + new Vector2f(moveable.Position.X < tile.Position.X ? -depth.X : depth.X, 0));
                    moveable.TurnAround();
                }
                else if (moveable.Position.Y < tile.Position.Y)
                {
                    moveable.Move(moveable.Position - new Vector2f(0, depth.Y));
                    moveable.Impulse = 0;
                    moveable.IsGrounded = true;
                }
            }
        }
    }

    // Once a frame: the player against items, the level's bottom, and falling tiles landing
    public static void HandleCollision()
    {
        // Rows start at UpperBound, and UpperBound + LowerBound is the level's height
        float bottom = Bounds.UpperBound + Bounds.UpperBound + Bounds.LowerBound;

        foreach (var item in map.ItemLayer.ToList())
        {
            if (item.Aabb.min.Y > bottom)
            {
                map.ItemLayer.Remove(item);
                continue;
            }

            // A coin launched from a block is only a show: gone once it falls back
            if (item.Type == TileType.Coin && item.getIsActive())
            {
                if (item.Impulse <= 0)
                {
                    item.SetActive(false);
                    map.ItemLayer.Remove(item);
                }

                continue;
            }

            if (!Overlaps(player, item, out _))
            {
                continue;
            }

            switch (item.Type)
            {
                case TileType.Coin:
                    map.ItemLayer.Remove(item);
                    hud.IncrementCoins();
                    hud.IncrementScore(Points.Coin);
                    MusicHandler.PlaySound(AssetsEnum.Coin);
                    break;
                case TileType.Mushroom:
                    map.ItemLayer.Remove(item);
                    player.SetPowerUp(true);
                    MusicHandler.PlaySound(AssetsEnum.PowerUp);
                    break;
                case TileType.Enemy when player.Impulse < 0 && player.Position.Y < item.Aabb.min.Y:
                    map.ItemLayer.Remove(item);
                    MusicHandler.PlaySound(AssetsEnum.EnemyHit);
                    break;
                case TileType.Enemy when player.invisibleSeconds <= 0:
                    if (!player.isPoweredUp)
                    {
                        death();
                        return;
                    }

                    player.GotHit();
                    MusicHandler.PlaySound(AssetsEnum.PlayerHit);
                    break;
            }
        }

        if (player.Aabb.min.Y > bottom)
        {
            death();
            return;
        }

        // Falling tiles lock where they land on another tile or reach the bottom
        foreach (var tile in activeTiles.ToList())
        {
            Tile? ground = map.LevelLayer.FirstOrDefault(other => other != tile && Overlaps(tile, other, out _));
            if (ground != null)
            {
                Overlaps(tile, ground, out Vector2f depth);
                tile.Stop(depth);
                activeTiles.Remove(tile);
            }
            else if (tile.Aabb.max.Y > bottom)
            {
                tile.Stop(new Vector2f(0, tile.Aabb.max.Y - bottom));
                activeTiles.Remove(tile);
            }
        }
    }

    // Overlap depth of two visible boxes on each axis, true if they overlap
    private static bool Overlaps(Collidable a, Collidable b, out Vector2f depth)
    {
        depth = new Vector2f(Math.Min(a.Aabb.max.X, b.Aabb.max.X) - Math.Max(a.Aabb.min.X, b.Aabb.min.X),
            Math.Min(a.Aabb.max.Y, b.Aabb.max.Y) - Math.Max(a.Aabb.min.Y, b.Aabb.min.Y));
        return depth.X > 0 && depth.Y > 0 && a.isVisible() && b.isVisible();
    }

    // Pushed out sideways along the shallower axis; an overlap no deeper than a step is never a wall
    private static bool IsWall(Vector2f depth)
    {
        return depth.Y > Player.STEP_HEIGHT && depth.X < depth.Y;
    }

    private static Vector2f Center(Tile tile)
    {
        return tile.Position + new Vector2f(tile.TileSize, tile.TileSize) / 2;
    }
}
