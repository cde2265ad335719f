using System;
using SFML.Graphics;
using SFML.System;

namespace mmp1
{
    /// <summary>
    /// draws time, score and coin textFields
    /// </summary>
    public class Hud: GameObject
    {
        readonly AssetManager assets = AssetManager.Instance;       //singleton pattern to load font
        int highscore;                                              //keeps highscore
        int score;                                                  //keeps current score
        Text scoreText;                                             //Text showing score
        Text timeText;                                              //Text showing time left
        string endingString;                                        //self-explanatory
        Text endingDisplayText;                                     //used in victory
        const int OFFSET_LEFT = 100;                                //used for calculations of positions on screen
        Text coinText;                                              //Text showing coin count
        int coinCount;                                              //stores coin count
        readonly Sprite coinSprite;                                 //still image of coin
        const int TILESET_COIN_POSITION = 5;                        //location of coin texture in tilemap
        const int COIN_SCALE = 2;                                   //size of coin
        const int Y_OFFSET = 10;                                    //used for calculations for position on screen
        const int OVERSAMPLING_RATE = 2;                            //used to make text more clear

        /// <summary>
        /// standard construction
        /// </summary>
        public Hud()
        {
            // Read once per Hud instance. Game creates a new Hud in AddGameObjects.
            highscore= Convert.ToInt32(HighscoreParser.GetHighscore());
            coinSprite = new Sprite(assets.Textures[AssetsEnum.TileMap]);
            // Column 1, row 5 of the tileset.
            coinSprite.TextureRect = new IntRect(TileMap.TILESET_TILE_SIZE, TILESET_COIN_POSITION * TileMap.TILESET_TILE_SIZE, TileMap.TILESET_TILE_SIZE, TileMap.TILESET_TILE_SIZE);
            coinSprite.Scale *= COIN_SCALE;
        }
        /// <summary>
        /// initializes font /scaling
        /// </summary>
        public override void Initialize()
        {
            scoreText = new();
            scoreText.Font = assets.Fonts[AssetsEnum.Arial];
            scoreText.Position = new Vector2f(Bounds.LeftBound + 5, Bounds.UpperBound + 5);
            scoreText.FillColor = Color.Black;
            // Score is zero-padded to nine digits, e.g. 1234 shows as "000001234".
            scoreText.DisplayedString = "J. Example:" + "\n" + score.ToString("D9");
            // Text is rendered at double character size and drawn at half scale. A default size of
            // 30 becomes 60 drawn at 0.5.
            scoreText.CharacterSize *= OVERSAMPLING_RATE;
            scoreText.Scale = new Vector2f(1.0f / OVERSAMPLING_RATE, 1.0f / OVERSAMPLING_RATE);

            timeText = new();
            timeText.Font = assets.Fonts[AssetsEnum.Arial];
            timeText.Position = new Vector2f(Bounds.RightBound - 5, Bounds.UpperBound + 5);
            timeText.FillColor = Color.Black;
            timeText.CharacterSize *= OVERSAMPLING_RATE;
            timeText.Scale = new Vector2f(1.0f / OVERSAMPLING_RATE, 1.0f / OVERSAMPLING_RATE);

            endingDisplayText = new();
            endingDisplayText.Font = assets.Fonts[AssetsEnum.Arial];
            endingDisplayText.FillColor = Color.Black;
            endingDisplayText.CharacterSize *= OVERSAMPLING_RATE;
            endingDisplayText.OutlineColor = Color.White;
            endingDisplayText.OutlineThickness = 1;
            endingDisplayText.Scale = new Vector2f(1.0f / OVERSAMPLING_RATE, 1.0f / OVERSAMPLING_RATE);


            // Coins reset here, but score does not. Score is zeroed only by ResetScore.
            coinCount = 0;
            coinText = new();
            coinText.Font = assets.Fonts[AssetsEnum.Arial];
            coinText.FillColor = Color.Black;
            coinText.DisplayedString = "x 0";
            coinText.CharacterSize *= OVERSAMPLING_RATE;
            coinText.Scale = new Vector2f(1.0f / OVERSAMPLING_RATE, 1.0f / OVERSAMPLING_RATE);
        }
        /// <summary>
        /// empty function. Needed to conform to inheritance
        /// </summary>
        /// <param name="deltaTime"></param>
        public override void Update(float deltaTime)
        {
        }
        /// <summary>
        /// display score, time, end text and coins (if not in victory state)
        /// </summary>
        /// <param name="window"></param>
        public override void Draw(RenderWindow window)
        {
            window.Draw(scoreText);
            window.Draw(timeText);
            // This is empty until DisplayEndingText sets its string.
            window.Draw(endingDisplayText);
            // The coin counter is hidden during the victory sequence.
            if(Game.state != GameState.Victory)
            {
                window.Draw(coinSprite);
                window.Draw(coinText);
            }
        }
        /// <summary>
        /// increments score and updates display
        /// </summary>
        /// <param name="scoreIncrement">score to add as points</param>
        public void IncrementScore(Points scoreIncrement)
        {
            // The Points value is the number of points added.
            score += (int)scoreIncrement;
            scoreText.DisplayedString = "J. Example:" + "\n" + score.ToString("D9");
        }
        /// <summary>
        /// increments coins and updates dispaly
        /// </summary>
        public void IncrementCoins()
        {
            coinCount++;
            coinText.DisplayedString = "x" + coinCount.ToString();
        }
        /// <summary>
        /// saves score if new score is higher than highscore
        /// </summary>
        public void SaveScore()
        {
            // Only a strictly higher score is written. An equal score is not saved.
            if(score > highscore)
            {
                Console.WriteLine("save");
                HighscoreParser.WriteHighscore(score.ToString());
                highscore = score;
            }
        }
        /// <summary>
        /// sets time to passed argument and updates dispaly
        /// </summary>
        /// <param name="time">time as int</param>
        public void SetTime(int time)
        {
            timeText.DisplayedString = "Time:" + "\n" + time.ToString();
        }
        /// <summary>
        /// sets position and string of ending text and initializes it
        /// </summary>
        public void DisplayEndingText()
        {
            // Set before the early return, so the position is refreshed on every call.
            endingDisplayText.Position = new Vector2f(scoreText.GetGlobalBounds().Left + endingDisplayText.GetGlobalBounds().Width / 2, scoreText.Position.Y);
            if (endingString != null) //already shown, and SaveScore has made the score the highscore since
            {
                return;
            }
            endingString = "Thank You For Playing!" + "\n";
            // This must be checked before SaveScore, which raises highscore to score and would
            // make the difference 0. For example, score 1500 and highscore 1200 give "by 300
            // Points".
            if (score >= highscore)
            {
                endingString += "You Beat your Highscore by " + (score - highscore).ToString() + " Points!" + '\n';
            }
            endingString += "Credits:" + "\n" 
                + "Sound Design:" + "\n"
                + "  Background Music: tunesmith42" + "\n"
                + "  Coin Sounds: soundfox" + "\n"
                + "  Jump Sounds: hopper7" + "\n"
                + "  Hit Enemy, Hit block, Player Hit, Powerup Sounds: @sfxmaker" + "\n"
                + "  Victory Fanfare: brassbeard" + "\n"
                + "Art:" + "\n"
                + "  Character Design + Animation: Sam Example" + "\n"
                + "  Tileset: pixeltiler9";
            // Called after the message is built, for the reason given above.
            SaveScore();

            endingDisplayText.DisplayedString = endingString;
        }
        /// <summary>
        /// centers all texts onscreen according to view
        /// </summary>
        /// <param name="view"></param>
        public void CenterHud(View view)
        {
            // Y positions stay as set in Initialize. With view centre X 540 and width 1080, score
            // is at X 0, time at X 980 and the coin at X 490, 10 lower.
            scoreText.Position = new Vector2f(view.Center.X - view.Size.X / 2, scoreText.Position.Y);
            timeText.Position = new Vector2f(view.Center.X + view.Size.X / 2 - OFFSET_LEFT, scoreText.Position.Y);
            coinSprite.Position = (timeText.Position + scoreText.Position) / 2 + new Vector2f(0, Y_OFFSET);
            coinText.Position = coinSprite.Position + new Vector2f(coinSprite.GetGlobalBounds().Width, -5);
        }
        /// <summary>
        /// sets score to 0, used in death
        /// </summary>
        public void ResetScore()
        {
            // The score text is not refreshed until the next IncrementScore or Initialize.
            score = 0;
        }
    }
}
