using SFML.Graphics;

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

    public static void HandlePlayerCollision()
    {
    }

    public static void HandleItemLayerCollision()
    {
    }

    public static void HandleCollision()
    {
    }
}
