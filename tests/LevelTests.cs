/*
 * Loads Level1 through World and checks what loading builds: bounds in tiles, the level name,
 * block types and contents, grounded flags and item counts.
 */
using mmp1;

namespace tests;

public class LevelTests
{
    [Fact]
    public void LoadingLevel1BuildsLayersBoundsAndBlockContents()
    {
        var world = new World();

        // Level1 is 50 columns wide and 12 rows tall.
        Assert.Equal(50 * TileMap.TILESIZE, Bounds.RightBound);
        Assert.Equal(12 * TileMap.TILESIZE, Bounds.UpperBound + Bounds.LowerBound);
        Assert.Equal("Level1", world.Map.CurrentLevel);

        Assert.Equal(Content.Coins, world.TileAt(6, 6).Content);
        Assert.Equal(TileType.Block, world.TileAt(6, 6).Type);
        Assert.Equal(Content.Mushroom, world.TileAt(11, 6).Content);
        Assert.Equal(TileType.BreakableBlock, world.TileAt(10, 6).Type);
        // Row 6 of column 28 floats, while row 10 rests on the ground.
        Assert.False(world.TileAt(28, 6).IsGrounded);
        Assert.True(world.TileAt(28, 10).IsGrounded);

        Assert.Equal(2, world.Map.ItemLayer.Count(i => i is Goomba));
        Assert.Equal(6, world.Map.ItemLayer.Count(i => i.Type == TileType.Coin));
    }
}
