using System.Collections.Generic;
using SFML.Graphics;
using SFML.Window;
using SFML.System;
using SFML.Audio;
using System;

namespace mmp1
{
    /// <summary>
    /// contains the main Game logic. Initializes and loops the Game.
    /// </summary>
    public class Game
    {
        private readonly RenderWindow window;
        private readonly AssetManager assets;
        private readonly List<GameObject> gameObjects;
        private Hud hud;
        private Player player;
        private TileMap map;

        const int TILESET_WIDTH = 19;

        private readonly List<Tile> activeTiles = new();
        private float timer;
        /// <summary>
        /// Frames longer than 1/20 s (0.05 s) are dropped in Update. At 60 fps a frame is about
        /// 0.0167 s, so normal frames pass.
        /// </summary>
        private const float LAG_CUTOFF = 1 / 20f;
        /// <summary>
        /// Seconds per level. The HUD shows it truncated to whole seconds.
        /// </summary>
        private const int TIME = 300;

        private const string title = "Gravity Glide";

        private const int LevelCount = 2;
        private int currentLevel = 0;

        /// <summary>
        /// Seconds the victory animation runs before the next level loads or the ending shows.
        /// </summary>
        const float LevelEndTimer = 5;
        private float LevelTimer;
        private Vector2f startPosition = new Vector2f(300, 205);

        public static GameState state;
        private readonly int[] victoryTiles = { //tile indices for the victory mechanic. Note that the texture is not straight and therefore not continous
            115, 116, 117, 118, 119, 120, 134, 135, 136, 137, 138, 139 }; 



        /// <summary>
        /// Default object construction, sets window icon and title and events.
        /// </summary>
        public Game()
        {
            gameObjects = new List<GameObject>();
            assets = AssetManager.Instance;
            VideoMode videoMode = new(1080, 720);
            window = new RenderWindow(videoMode, title);
            window.Closed += OnWindowClose;
            Image icon = new Image("./Assets/Icon.png");
            window.SetIcon(icon.Size.X, icon.Size.Y, icon.Pixels);
            window.SetVerticalSyncEnabled(true);
        }
        /// <summary>
        /// initializes assets, window, inputmanager, view and GameObjects. Sets variables for Stuff like timers
        /// </summary>
        private void Initialize()
        {
            // currentLevel starts at 0, so this must run before AddGameObjects to load "Level1".
            ++currentLevel;
            assets.LoadTexture(AssetsEnum.PlayerBig, "./Assets/Player_Big.png");
            assets.LoadTexture(AssetsEnum.PlayerSmall, "./Assets/Player_Small.png");
            assets.LoadTexture(AssetsEnum.TileMap, "./Assets/Tileset.png");

            assets.LoadSound(AssetsEnum.GameOver, "./Assets/GameOver.wav");
            assets.LoadSound(AssetsEnum.Coin, "./Assets/Coin.flac");
            assets.LoadSound(AssetsEnum.EnemyHit, "./Assets/Enemy_Hit.wav");
            assets.LoadSound(AssetsEnum.BlockHit, "./Assets/Block_Hit.wav");
            assets.LoadSound(AssetsEnum.Jump, "./Assets/Jump.wav");
            assets.LoadSound(AssetsEnum.PlayerHit, "./Assets/Player_Hit.wav");
            assets.LoadSound(AssetsEnum.PowerUp, "./Assets/Powerup.wav");
            assets.LoadMusic(AssetsEnum.BackgroundMusic, "./Assets/Background.wav");
            assets.LoadMusic(AssetsEnum.Victory, "./Assets/Victory.ogg");

            assets.LoadFont(AssetsEnum.Arial, "./Assets/ArialTh.ttf");

            assets.Sounds[AssetsEnum.PowerUp].Pitch = 1.4f;
            assets.Sounds[AssetsEnum.PowerUp].Volume = 50;

            assets.Sounds[AssetsEnum.Jump].Pitch = -1.4f;

            assets.Sounds[AssetsEnum.BlockHit].Volume = 60;
            assets.Sounds[AssetsEnum.Jump].Volume = 55;
            assets.Sounds[AssetsEnum.EnemyHit].Volume = 60;
            assets.Sounds[AssetsEnum.Coin].Volume = 60;
            assets.Sounds[AssetsEnum.PlayerHit].Volume = 110;

            assets.Musics[AssetsEnum.BackgroundMusic].Volume = 80f;
            assets.Musics[AssetsEnum.BackgroundMusic].Loop = true;
            MusicHandler.PlayMusic(AssetsEnum.BackgroundMusic);

            InputManager.Instance.Initialize(window);

            // The view is sized to the window and starts at the origin. Update re-centres it every
            // running frame.
            View view = new View();
            view.Size = (Vector2f)window.Size;
            view.Center = new Vector2f();
            window.SetView(view);

            // This must come before SetTime and PhysX.Initialize, because it creates the hud, map
            // and player those calls use.
            AddGameObjects();
            timer = TIME;
            LevelTimer = LevelEndTimer;
            hud.SetTime((int)timer);

            // Death is handed over as the callback PhysX uses when the player dies.
            PhysX.Initialize(map, player, activeTiles, hud, victoryTiles, Death);
            PhysX.SetVisibleArea(window.GetView());
            Joystick.Update();
        }
        /// <summary>
        /// closes window
        /// </summary>
        private void OnWindowClose(object? sender, EventArgs e)
        {
            window.Close();
        }
        
        /// <summary>
        /// handles Gameover. Restarts the Level as long as the Gameover Sound is not stopped
        /// </summary>
        private void HandleGameOverTransition()
        {
            // Death restarts this sound just before, so it is normally still playing here and the
            // level restarts at once. If it has already stopped, the state stays GameOver.
            if (assets.Sounds[AssetsEnum.GameOver].Status != SoundStatus.Stopped)
            {
                GameOver();
            }
        }

        /// <summary>
        /// is called by run in constant loop. Calls update on subprocesses with min deltatime
        /// </summary>
        /// <param name="deltaTime">time elapsed since last update in seconds</param>
        private void Update(float deltaTime)
        {
            // Checked before the state tests. When time runs out, Death sets GameOver and the
            // check below restarts the level in this same call.
            if(timer < 0)
            {
                Death();
            }
            if (state == GameState.GameOver)
            {
                HandleGameOverTransition();
                return;
            }
            if (state == GameState.Victory)
            {
                Victory(deltaTime);
                return;
            }
            // Placed after the GameOver and Victory branches, so only running frames are skipped.
            // A stall then neither drains the timer nor moves objects by one large step.
            if (deltaTime > LAG_CUTOFF) 
            {
                return;
            }
            timer -= deltaTime;

            // Only X follows the player. Y is fixed, and the two checks below clamp X to the level
            // edges. With a view width of 1080, the centre X is at least LeftBound + 540.
            window.GetView().Center = new Vector2f(player.Position.X, Bounds.UpperBound + Bounds.LowerBound); //Keeps view centered on player without going outside of bounds

            if (window.GetView().Center.X - window.GetView().Size.X / 2 < Bounds.LeftBound)
            {
                window.GetView().Center = new Vector2f(Bounds.LeftBound + window.GetView().Size.X / 2, Bounds.UpperBound + Bounds.LowerBound);
            }

            // Applied after the left clamp, so the right edge wins when the level is narrower than
            // the view.
            if (window.GetView().Center.X + window.GetView().Size.X / 2 > Bounds.RightBound)
            {
                window.GetView().Center = new Vector2f(Bounds.RightBound - window.GetView().Size.X / 2, Bounds.UpperBound + Bounds.LowerBound);
            }

            // The adjusted view is set back on the window and passed to PhysX, so physics uses the
            // same area that is drawn this frame.
            window.SetView(window.GetView());
            PhysX.SetVisibleArea(window.GetView());


            foreach (var gameObject in gameObjects)
            {
                gameObject.Update(deltaTime);
            }
            // Collisions run after every object has moved this frame.
            PhysX.HandleCollision();




            InputManager.Instance.Update(deltaTime);
            // The HUD is placed after the view moved, so it stays fixed on screen.
            hud.CenterHud(window.GetView());
            hud.SetTime((int)timer);

        }
        /// <summary>
        /// is called by run in constant loop. Draws all child objects to screen.
        /// </summary>
        private void Draw()
        {
            // Objects draw in list order (map, player, hud), so the HUD ends up on top.
            window.Clear(Color.Cyan);
            foreach (var gameObject in gameObjects)
            {
                gameObject.Draw(window);
            }
            window.Display();
        }
        /// <summary>
        /// Reinitializes and adds Gameobjects. Initializes them as well.
        /// </summary>
        private void AddGameObjects()
        {
            // Map, player and hud are recreated. The order they are added sets the draw order.
            gameObjects.Clear();

            map = new TileMap(TILESET_WIDTH);
            // Level files are named by number, e.g. "Level1", "Level2".
            map.loadLevel("Level" + currentLevel);
            gameObjects.Add(map);

            player = new Player(startPosition);
            gameObjects.Add(player);

            hud = new Hud();
            gameObjects.Add(hud);

            // This runs after all three are added.
            foreach (var gameObject in gameObjects)
            {
                gameObject.Initialize();
            }
        }


        /// <summary>
        /// passed to PhysX to determine when the player died. Sets State to gameOver and plays gameover sound.
        /// </summary>
        private void Death()
        {
            // This zeroes the score field only. The score text updates when GameOver calls
            // hud.Initialize.
            hud.ResetScore();
            state = GameState.GameOver;
            // Stopping first makes the sound restart from the beginning if it is already playing.
            MusicHandler.StopSound(AssetsEnum.GameOver);
            MusicHandler.PlaySound(AssetsEnum.GameOver);
        }
        /// <summary>
        /// passed to PhysX to determine when the player has hit the end of the level. Starts Victory dance and victory music.
        /// </summary>
        private void Victory(float deltaTime)
        {
            // Update returns before the object loop in this state, so the player is updated here
            // directly.
            LevelTimer -= deltaTime;
            player.Update(deltaTime);
            player.MoveVictory(deltaTime);
            if (LevelTimer < 0)
            {
                // After the last level, the state stays Victory and this branch runs every frame.
                // DisplayEndingText returns early after its first call.
                if(currentLevel >= LevelCount) //Files Level1 and Level2 exist
                {
                    DisplayEnd();
                    return;
                }
                state = GameState.Running;
                LoadNextLevel();
            }
        }

        /// <summary>
        /// loads next level. Expects End of previous level to be victory state, else it acts as reset level mechanic
        /// </summary>
        private void LoadNextLevel()
        {
            // Map, player and hud are reused rather than recreated, so score and coin count carry
            // over to the next level.
            MusicHandler.StopMusic(AssetsEnum.Victory);
            MusicHandler.PlayMusic(AssetsEnum.BackgroundMusic);
            ++currentLevel;

            timer = TIME;
            LevelTimer = LevelEndTimer;
            hud.SetTime((int)timer);

            map.loadLevel("Level" + currentLevel);
            player.MoveToStart();

            // PhysX is set up again for the newly loaded level.
            PhysX.Initialize(map, player, activeTiles, hud, victoryTiles, Death);
            PhysX.SetVisibleArea(window.GetView());
            Joystick.Update();
        }
        /// <summary>
        /// reloades Level, Sets time to 300 and Starts GameState into Running State. Hud initializes aswell to reset Score count to 0.
        /// </summary>
        private void GameOver() 
        {
            MusicHandler.PlaySound(AssetsEnum.GameOver);
            timer= TIME;
            player.Death();
            // This reloads the level currently played, not the next one.
            map.loadLevel(map.CurrentLevel);
            // This rebuilds all texts and sets coinCount to 0. Death already zeroed the score, so
            // it shows as nine zeros.
            hud.Initialize();
            state = GameState.Running;
        }

        /// <summary>
        /// displays ending text and credits. 
        /// </summary>
        private void DisplayEnd()
        {
            hud.DisplayEndingText();
        }

        /// <summary>
        /// handles windows events. So far this is only called to close the window. All other inputs are handled by the InputManager
        /// </summary>
        private void HandleEvents()
        {
            // This raises Closed, which OnWindowClose handles.
            window.DispatchEvents();
        }

        /// <summary>
        /// infinite loop Game Logic. Is stopped when window closes
        /// </summary>
        public void Run()
        {
            Initialize();
            // The clock starts after Initialize, so loading time is not counted in the first
            // deltaTime.
            Clock clock = new();
            while (window.IsOpen)
            {
                float deltaTime = clock.Restart().AsSeconds();
                HandleEvents();

                Update(deltaTime);
                Draw();
            }
        }
    }
}
