using System.Reflection;
using mmp1;
using SFML.Graphics;
using SFML.System;
using SFML.Window;

// The game keeps its state in statics and singletons: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests;

// Joins map, player, hud and PhysX as Game.Initialize and Game.AddGameObjects do, without the window
public class World
{
    public readonly TileMap Map = new(19);
    public readonly Player Player;
    public readonly Hud Hud;
    /// <summary>
    /// Falling tiles, as Game keeps them; PhysX adds and removes them.
    /// </summary>
    public readonly List<Tile> ActiveTiles = new();
    public int Deaths;

    /// <summary>
    /// This runs once for all tests, with paths relative to the working directory.
    /// </summary>
    static World()
    {
        var assets = AssetManager.Instance;
        assets.LoadTexture(AssetsEnum.PlayerBig, "./Assets/Player_Big.png");
        assets.LoadTexture(AssetsEnum.PlayerSmall, "./Assets/Player_Small.png");
        assets.LoadTexture(AssetsEnum.TileMap, "./Assets/Tileset.png");
        foreach (var (name, file) in new[] { (AssetsEnum.GameOver, "GameOver.wav"), (AssetsEnum.Coin, "Coin.flac"),
                     (AssetsEnum.EnemyHit, "Enemy_Hit.wav"), (AssetsEnum.BlockHit, "Block_Hit.wav"), (AssetsEnum.Jump, "Jump.wav"),
                     (AssetsEnum.PlayerHit, "Player_Hit.wav"), (AssetsEnum.PowerUp, "Powerup.wav") })
        {
            assets.LoadSound(name, "./Assets/" + file);
        }
        assets.LoadMusic(AssetsEnum.BackgroundMusic, "./Assets/Background.wav");
        assets.LoadMusic(AssetsEnum.Victory, "./Assets/Victory.ogg");
        assets.LoadFont(AssetsEnum.Arial, "./Assets/ArialTh.ttf");
    }

    public World()
    {
        // The previous test may have left Victory behind.
        Game.state = GameState.Running;
        Map.loadLevel("Level1");
        Player = new Player(new Vector2f(300, 205));
        Hud = new Hud();
        Map.Initialize();
        Player.Initialize();
        Hud.Initialize();
        PhysX.Initialize(Map, Player, ActiveTiles, Hud, new[] { 115, 116, 117, 118, 119, 120, 134, 135, 136, 137, 138, 139 },
            () => Deaths++);
        ViewPlayer();
    }

    // The view on the player inside the level, as Game.Update keeps it
    private void ViewPlayer()
    {
        // The clamp keeps the 1080-wide view inside the level, 540 from each side. A player at x
        // 100 still gives centre 540.
        float centerX = Math.Clamp(Player.Position.X, 540, Bounds.RightBound - 540);
        PhysX.SetVisibleArea(new View { Size = new Vector2f(1080, 720), Center = new Vector2f(centerX, 576) });
    }

    // One frame as Game.Update runs it
    public void Step(float deltaTime = 1 / 60f)
    {
        ViewPlayer();
        // Same order as Game.Update; changing it changes what every test sees.
        Map.Update(deltaTime);
        Player.Update(deltaTime);
        PhysX.HandleCollision();
        InputManager.Instance.Update(deltaTime);
    }

    public void Run(float seconds)
    {
        // Adding 1/60 in float may run one frame more than the whole seconds suggest.
        for (float t = 0; t < seconds; t += 1 / 60f)
        {
            Step();
        }
    }

    // A key as the window's KeyPressed and KeyReleased events hand it to the InputManager
    public static void Key(Keyboard.Key key, bool pressed)
    {
        // This calls the private handlers with a null sender, just as the window's events would.
        typeof(InputManager).GetMethod(pressed ? "OnKeyPressed" : "OnKeyReleased", BindingFlags.NonPublic | BindingFlags.Instance)!
            .Invoke(InputManager.Instance, new object?[] { null, new KeyEventArgs(key) });
    }

    // What one of the hud's texts shows
    public string Shown(string text)
    {
        // A renamed hud field makes GetField return null and this throw.
        return ((Text)typeof(Hud).GetField(text, BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(Hud)!).DisplayedString;
    }

    // The level tile at a column and row of Level.csv
    public Tile TileAt(int column, int row)
    {
        // Single throws once the tile at that cell is gone, such as a broken block.
        return Map.LevelLayer.Single(t => t.Position == new Vector2f(column * TileMap.TILESIZE, row * TileMap.TILESIZE + Bounds.UpperBound));
    }
}
