/*
 * Runs frames of a fresh World, or a lone HandleCollision, and checks what PhysX makes of them.
 * xUnit builds a World for each test, but PhysX, Game.state, the music and InputManager are
 * static, so tests that press keys or change them set them back.
 */
using mmp1;
using SFML.System;
using SFML.Window;

namespace tests;

// Player, TileMap, Hud and PhysX as Game joins them, on Level1
public class PhysXTests
{
    private readonly World world = new();

    /// <summary>
    /// Cell center, with rows offset by UpperBound as in TileAt.
    /// </summary>
    private static Vector2f At(int column, int row) =>
        new(column * TileMap.TILESIZE + TileMap.TILESIZE / 2, row * TileMap.TILESIZE + Bounds.UpperBound + TileMap.TILESIZE / 2);

    [Fact]
    public void PlayerLandsOnGroundAndFallsOffAnEdge()
    {
        world.Run(0.5f);
        Assert.True(world.Player.IsGrounded);
        // Position.Y ends 32 above the floor tile's top.
        Assert.Equal(world.TileAt(6, 10).Position.Y - 32, world.Player.Position.Y, 0.5f);
        Assert.True(world.TileAt(5, 10).IsStandingOn);

        // There is no floor below; IsGrounded is rewritten on each pass, so one frame clears it.
        world.Player.Move(At(23, 9));
        world.Step();
        Assert.False(world.Player.IsGrounded);
    }

    [Fact]
    public void WalkingCrossesFloorSeamsAndStopsAtAWall()
    {
        world.Run(0.2f);
        World.Key(Keyboard.Key.D, true);
        // Floor seams overlap less than a step high, so IsWall never takes them for walls.
        world.Run(0.5f);
        Assert.True(world.Player.Position.X > 370);
        world.Run(2);
        World.Key(Keyboard.Key.D, false);

        Assert.Equal(world.TileAt(15, 9).Position.X - 25, world.Player.Position.X, 0.5f);
        Assert.True(world.Player.IsGrounded);
    }

    [Fact]
    public void HeadBumpEndsTheJumpAndHitsTheBlock()
    {
        world.Run(0.2f);
        // A positive Impulse moves up, into the coin block at 6,6.
        world.Player.Impulse = 800;
        world.Run(0.2f);
        // Pushed below with Impulse zeroed, HitBlock made the block Depleted and added a coin and
        // Points.Coin.
        Assert.True(world.Player.Position.Y > world.TileAt(6, 6).Position.Y + TileMap.TILESIZE);
        Assert.Equal(TileType.Depleted, world.TileAt(6, 6).Type);
        Assert.Equal("x1", world.Shown("coinText"));
        Assert.EndsWith("000000200", world.Shown("scoreText"));

        // The coin launched from the block is only a show, gone once it falls back
        Assert.DoesNotContain(world.Map.ItemLayer, i => i.Type == TileType.Coin && i.getIsActive());
    }

    [Fact]
    public void PoweredUpHeadBumpBreaksABreakableBlock()
    {
        Tile block = world.TileAt(10, 6);
        // When powered up, map.HitBlock removes the breakable block and scores Points.Block.
        world.Player.SetPowerUp(true);
        world.Player.Move(At(10, 8));
        world.Player.Impulse = 800;
        world.Run(0.2f);
        Assert.DoesNotContain(block, world.Map.LevelLayer);
        Assert.EndsWith("000000050", world.Shown("scoreText"));
    }

    [Fact]
    public void MushroomFromItsBlockWalksTheLevelAndPowersThePlayerUp()
    {
        world.Player.Move(At(11, 8));
        world.Player.Impulse = 800;
        // Bumping the block at 11,6 releases its mushroom; the player then moves off so it is not
        // picked up at once.
        world.Run(0.1f);
        Mushroom mushroom = world.Map.ItemLayer.OfType<Mushroom>().Single();
        world.Player.Move(At(3, 9));
        world.Run(1.5f);
        // HandleItemLayerCollision has landed it; later it reaches the player, and HandleCollision
        // powers him up.
        Assert.True(mushroom.Position.X < world.TileAt(9, 6).Position.X);
        Assert.True(mushroom.IsGrounded);

        world.Run(3);
        Assert.DoesNotContain(mushroom, world.Map.ItemLayer);
        Assert.True(world.Player.isPoweredUp);
    }

    [Fact]
    public void TouchingTheVictoryTilesWinsTheLevel()
    {
        MusicHandler.PlayMusic(AssetsEnum.BackgroundMusic);
        world.Player.Move(At(44, 9) - new Vector2f(40, 0));
        World.Key(Keyboard.Key.D, true);
        // Walking right touches one of the victory tile ids given in World.
        world.Run(0.3f);
        World.Key(Keyboard.Key.D, false);
        Assert.Equal(GameState.Victory, Game.state);
        Assert.Equal(SFML.Audio.SoundStatus.Playing, AssetManager.Instance.Musics[AssetsEnum.Victory].Status);
        Assert.Equal(SFML.Audio.SoundStatus.Stopped, AssetManager.Instance.Musics[AssetsEnum.BackgroundMusic].Status);
        // Static music and state are set back.
        MusicHandler.StopMusic(AssetsEnum.Victory);
        Game.state = GameState.Running;
    }

    [Fact]
    public void GroundPoundSetsAFloatingTileFallingUntilItLocksOnTheGround()
    {
        Tile platform = world.TileAt(28, 6);
        // One frame lands the player on the platform at 28,6, which is not grounded.
        world.Player.Move(At(28, 4));
        world.Step();
        // With S held, the landing puts the platform into ActiveTiles.
        World.Key(Keyboard.Key.S, true);
        world.Run(0.1f);
        World.Key(Keyboard.Key.S, false);
        Assert.Contains(platform, world.ActiveTiles);

        world.Run(1);
        // HandleCollision stopped it on the floor at 28,10 and dropped it from ActiveTiles.
        Assert.Empty(world.ActiveTiles);
        Assert.False(platform.getIsActive());
        Assert.InRange(platform.Position.Y, world.TileAt(28, 10).Position.Y - TileMap.TILESIZE, world.TileAt(28, 10).Position.Y);
    }

    [Fact]
    public void GoombaLandsAndTurnsAroundAtAWall()
    {
        Goomba goomba = world.Map.ItemLayer.OfType<Goomba>().First();
        float minX = goomba.Position.X;
        for (int frame = 0; frame < 150; frame++)
        {
            world.Step();
            minX = Math.Min(minX, goomba.Position.X);
        }

        // It turned at the wall tile at 15,9, walked back over 20 units, and stands one tile above
        // the floor.
        Assert.Equal(world.TileAt(15, 9).Position.X + TileMap.TILESIZE, minX, 1f);
        Assert.True(goomba.Position.X > minX + 20);
        Assert.Equal(world.TileAt(18, 10).Position.Y - TileMap.TILESIZE, goomba.Position.Y, 0.5f);
    }

    [Fact]
    public void PlayerCollectsACoin()
    {
        Tile coin = world.Map.ItemLayer.First(i => i.Type == TileType.Coin);
        world.Player.Move(coin.Position + new Vector2f(19, 24));
        world.Step();
        Assert.DoesNotContain(coin, world.Map.ItemLayer);
        Assert.Equal("x1", world.Shown("coinText"));
        Assert.EndsWith("000000200", world.Shown("scoreText"));
    }

    [Fact]
    public void GoombaDiesWhenStompedAndHurtsOrKillsOnAnyOtherTouch()
    {
        Goomba goomba = world.Map.ItemLayer.OfType<Goomba>().First();
        // Coming from above while Impulse is below zero counts as a stomp.
        world.Player.Move(goomba.Position + new Vector2f(24, -30));
        world.Player.Impulse = -100;
        world.Step();
        Assert.DoesNotContain(goomba, world.Map.ItemLayer);
        Assert.Equal(0, world.Deaths);

        Goomba other = world.Map.ItemLayer.OfType<Goomba>().First();
        // A touch from beside, while not powered up, calls the death action.
        world.Player.Move(other.Position + new Vector2f(24, 8));
        world.Step();
        Assert.Equal(1, world.Deaths);

        world.Player.SetPowerUp(true);
        // When powered up, the touch costs the power-up and sets invisibleSeconds, so the next
        // frame does not kill.
        world.Step();
        Assert.False(world.Player.isPoweredUp);
        Assert.True(world.Player.invisibleSeconds > 0);
        world.Step();
        Assert.Equal(1, world.Deaths);
    }

    [Fact]
    public void FallingBelowTheLevelKillsThePlayerAndRemovesItems()
    {
        Goomba goomba = world.Map.ItemLayer.OfType<Goomba>().First();
        goomba.Move(At(23, 12) + new Vector2f(0, 10));
        world.Player.Move(At(23, 13));
        // Called alone so nothing moves first; both lie below the bottom, which is UpperBound
        // twice plus LowerBound.
        PhysX.HandleCollision();
        Assert.Equal(1, world.Deaths);
        Assert.DoesNotContain(goomba, world.Map.ItemLayer);
    }
}
