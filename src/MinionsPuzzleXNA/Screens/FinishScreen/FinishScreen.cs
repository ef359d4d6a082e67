/*
 * Shows the level-complete screen: a background, the finish time on a board, an optional record
 * badge, a star logo, and three buttons that replay the level, go to the next level or category,
 * or return to the main menu. Initialize must run before Update and Draw. It scales the layout
 * from an 800-pixel-wide design, builds the GUI once and reuses it after that, decides whether the
 * next button shows, formats the time and plays a sound. The state it reads and writes lives in
 * static FinishInfo and Commons members, which the button handlers change before switching screens
 * by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PhantomEngine2D.AudioManagers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using PhantomEngine2D.GUI;
using PhantomEngine2D.ScreenManager;
using MinionsPuzzleXNA;
using MinionsPuzzleLevelLib;



namespace MinionsPuzzleXNA.Screens.FinishScreen
{
    class FinishScreen : Screen
    {    
        //Graphic staff
        private GuiManager gm;
        private GraphicsDevice graphicsDevice;
        /// <summary>
        /// Screen width divided by 800, so every coordinate written for an 800-wide layout is
        /// multiplied by it; at 1280 pixels wide it is 1.6.
        /// </summary>
        private float size_ratio;
        /// <summary>
        /// Set once the textures, logo and GUI tree exist, so later Initialize calls reuse them
        /// instead of building new buttons and handlers.
        /// </summary>
        private bool _isLoadTexture;
        /// <summary>
        /// Clear colour used behind the background texture.
        /// </summary>
        private Color myColor = new Color(162, 203, 236);
        private SpriteFont _font;
        private Texture2D backGound;
        private Texture2D logo;
        private Texture2D star;
        private Texture2D stargrayed;
        private FinishLogo finlogo;
        private Texture2D boardTime;
        private Texture2D timeRecord;
        //--------------//

        private ContentButton refreshBtn;
        private ContentButton backToMenuBtn;
        private ContentButton nextLvlBtn;
        private GuiContainer globalContainer;
        private StackPanel stack;

        /// <summary>
        /// Finish time as text, rebuilt in each Initialize and drawn on the time board.
        /// </summary>
        private string _time;

        AudioManager audioManager;

        public FinishScreen(GraphicsDevice graphicsDevice)
            : base("FinishScreen")
        {            
            this.graphicsDevice = graphicsDevice;
            audioManager = (AudioManager)Commons.Game.Services.GetService(typeof(IAudioManager));
        }

        #region Initialization

        public override bool Initialize()
        {
            // Computed before LoadTexture because its sizes use it; the buttons are sized only on
            // the first call, so a later width change reaches the drawn sprites but not the
            // buttons.
            size_ratio = Commons.ScreenSize.Width / 800f;
            LoadTexture();
            // finlogo exists only after LoadTexture, so this assignment must follow it.
            finlogo.NumderOfStars = FinishInfo.Stars;

            Loader loader = new Loader();
            // Reads the current category's level list from its data file to find where the
            // finished level sits.
            List<LevelSaveData> levels = loader.LevelsListSaverLoader.LoadFromMemoryStream(loader.ReadDatFile(Commons.selectedCateg));

            // Matched by LevelId; if none matches, level is null and IndexOf gives -1.
            LevelSaveData level = levels.Where(levelSaveData => levelSaveData.LevelId == Commons.levelSaveData.LevelId).FirstOrDefault();
            
            int index = levels.IndexOf(level);
            // The next button is hidden on the last level of the last category; on the last level
            // of any other, it moves on to the next category.
            if (index + 1 == levels.Count && !loader.GetLevelsDatsList().Contains(Commons.selectedCateg + 1))
            {
                nextLvlBtn.IsVisible = false;
            }
            else
            {
                nextLvlBtn.IsVisible = true;

            }

            // Minutes get a leading zero only from 1 to 9, seconds whenever below 10: 5 min 7 s
            // gives "05:07", 12 min 3 s gives "12:03", and 0 min 42 s gives "0:42".
            _time = "";
            if (FinishInfo.GameTime.Minutes < 10 && FinishInfo.GameTime.Minutes != 0)
            {
                _time += "0";
            }
            _time += FinishInfo.GameTime.Minutes + ":";

            if (FinishInfo.GameTime.Seconds < 10)
            {
                _time += "0";
            }
            _time += FinishInfo.GameTime.Seconds;

            // A new time record plays one sound, and any other finish plays another.
            if (FinishInfo.TimeRecord)
            {
                audioManager.PlaySound("tada");
            }
            else
            {
                audioManager.PlaySound("winnerRecords");
            }

            return base.Initialize();
        }
        #endregion
        #region Content

        /// <summary>
        /// Recreates the GUI manager and reloads the background on each call, but loads the other
        /// assets and builds the button layout only on the first. The reused container is then set
        /// as the new manager's root, so it shows the same buttons.
        /// </summary>
        private void LoadTexture()
        {
            gm = new GuiManager(graphicsDevice, Commons.ScreenSize);


            backGound = Commons.Content.Load<Texture2D>("Screen/FinishScreen/MainCategory/backGround");

            if (!_isLoadTexture)
            {

                //Graphic staff
                boardTime= Commons.Content.Load<Texture2D>("Screen/FinishScreen/MainCategory/boardTime");
                timeRecord = Commons.Content.Load<Texture2D>("Screen/FinishScreen/MainCategory/timeRecord");
                _font = Commons.Content.Load<SpriteFont>("Screen/FinishScreen/MainCategory/font");
                //--------------//

                logo = Commons.Content.Load<Texture2D>("Screen/FinishScreen/MainCategory/VictoryIcon");
                star = Commons.Content.Load<Texture2D>("Screen/FinishScreen/MainCategory/star");
                stargrayed = Commons.Content.Load<Texture2D>("Screen/FinishScreen/MainCategory/starWhite");

                // The logo box is 320x200 at (240, 60) in the 800-wide design; at ratio 2 it
                // becomes 640x400 at (480, 120).
                finlogo = new FinishLogo(new Rectangle(
                    (int)(240*size_ratio), 
                    (int)(60 * size_ratio), 
                    (int)(320 * size_ratio), 
                    (int)(200 * size_ratio)), logo, star, stargrayed);

                backToMenuBtn = new ContentButton()
                {
                    NormalDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/FinishScreen/MainCategory/menuButton")),
                    ClickedDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/FinishScreen/MainCategory/menuButton")),
                    HAlignment = GuiAlignment.Near,
                    VAlignment = GuiAlignment.Far,
                    Width = (int)(70 * size_ratio),
                    Height = (int)(70 * size_ratio),
                    MarginHoriz = (int)(20 * size_ratio),
                    MarginVert = (int)(55 * size_ratio)

                };
                backToMenuBtn.Click += new EventHandler(backToMenuBtn_Click);

                refreshBtn = new ContentButton()
                {
                    NormalDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/FinishScreen/MainCategory/refreshButton")),
                    ClickedDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/FinishScreen/MainCategory/refreshButton")),
                    HAlignment = GuiAlignment.Center,
                    VAlignment = GuiAlignment.Far,
                    Width = (int)(70 * size_ratio),
                    Height = (int)(70 * size_ratio),
                    MarginHoriz = (int)(20 * size_ratio),
                    MarginVert = (int)(55 * size_ratio)

                };
                refreshBtn.Click += new EventHandler(refreshBtn_Click);

                nextLvlBtn = new ContentButton()
                {
                    NormalDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/FinishScreen/MainCategory/nextLevel")),
                    ClickedDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/FinishScreen/MainCategory/nextLevel")),
                    HAlignment = GuiAlignment.Far,
                    VAlignment = GuiAlignment.Far,
                    Width = (int)(100 * size_ratio),
                    Height = (int)(100 * size_ratio),
                    MarginVert = (int)(110 * size_ratio)
                };
                nextLvlBtn.Click += new EventHandler(nextLvlBtn_Click);

                // The buttons sit side by side in a horizontal stack, in the order refresh, next,
                // menu, inside a container stretched over the screen.
                stack = new StackPanel()
                {
                    VAlignment = GuiAlignment.Stretch,
                    HAlignment = GuiAlignment.Center,
                    MarginVert = (int)(10 * size_ratio),
                    MarginHoriz = (int)(10 * size_ratio),
                    Orientation = GuiOrientation.Horizontal
                };
                stack.AddElement(refreshBtn);
                stack.AddElement(nextLvlBtn);
                stack.AddElement(backToMenuBtn);

                globalContainer = new GuiContainer();
                globalContainer.VAlignment = GuiAlignment.Stretch;
                globalContainer.HAlignment = GuiAlignment.Stretch;

                globalContainer.AddElement(stack);

                _isLoadTexture = true;

            }


            gm.RootElement = globalContainer;
        }
        #endregion


        /// <summary>
        /// Moves to the next level of the current category, or to the first level of the next
        /// category, wrapping to category 0 after the last one, then starts GameScreen. It rereads
        /// the level file rather than reusing what Initialize found.
        /// </summary>
        private void nextLvlBtn_Click(object sender, EventArgs e)
        {
            
            // Ignores clicks when Initialize hid the button on the final level.
            if (nextLvlBtn.IsVisible)
            {
                // Marks the coming level as a fresh start, unlike the refresh button, which sets
                // this to false.
                FinishInfo.PuzzleSolvedInOneTry = true;

                Loader loader = new Loader();
                List<LevelSaveData> levels = loader.LevelsListSaverLoader.LoadFromMemoryStream(loader.ReadDatFile(Commons.selectedCateg));

                LevelSaveData level = levels.Where(levelSaveData => levelSaveData.LevelId == Commons.levelSaveData.LevelId).FirstOrDefault();

                int index = levels.IndexOf(level);
                if (index + 1 < levels.Count)
                {
                    LevelSaveData nextlevel = levels[index + 1];
                    Commons.levelSaveData = nextlevel;
                    // LevelNumber is 1-based while index is 0-based: finishing the level at index
                    // 3 moves to index 4, shown as level 5.
                    Commons.LevelNumber = index + 2;

                    audioManager.StopAllSounds();
                    ScreenManager.ActivateScreenByName("GameScreen");
                }
                else 
                {
                    List<int> categories = loader.GetLevelsDatsList();

                    #region Find next Category
                    // Moves on when the category file list holds the next number; otherwise it
                    // wraps to 0.
                    if (categories.IndexOf(Commons.selectedCateg + 1) >= 0)
                    {
                        Commons.selectedCateg++;
                    }
                    else
                    {
                        Commons.selectedCateg = 0;
                    }
                    #endregion

                    levels = loader.LevelsListSaverLoader.LoadFromMemoryStream(loader.ReadDatFile(Commons.selectedCateg));

                    // If the chosen category has no levels, nothing else changes and this screen
                    // stays up.
                    if (levels.Count > 0)
                    {
                        Commons.levelSaveData = levels[0];
                        Commons.LevelNumber = 1;
                        MinionsPuzzleXNA.Screens.LevelScreen.LevelScreen.LevelsShift = 0;

                        audioManager.StopAllSounds();
                        ScreenManager.ActivateScreenByName("GameScreen");
                    }
                }
                
            }

        }

        /// <summary>
        /// Replays the same level: Commons.levelSaveData is left as it is, so GameScreen gets the
        /// level just finished.
        /// </summary>
        void refreshBtn_Click(object sender, EventArgs e)
        {
            FinishInfo.PuzzleSolvedInOneTry = false;

            audioManager.StopAllSounds();
            ScreenManager.ActivateScreenByName("GameScreen");
            
        }

        /// <summary>
        /// Silences the finish sounds before starting the menu music and showing the main menu.
        /// </summary>
        void backToMenuBtn_Click(object sender, EventArgs e)
        {
            audioManager.StopAllSounds();            

            audioManager.PlaySong("bgmusic", true);
            ScreenManager.ActivateScreenByName("MainMenu");
        }

        #region Update and Draw

        /// <summary>
        /// Passes the frame to the GUI manager, which drives the buttons set up in LoadTexture.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            gm.Update(gameTime);
            base.Update(gameTime);
        }

        /// <summary>
        /// Draw order sets the layering: clear colour, full-screen background, time board and text,
        /// record badge, then logo. The sprite batch is closed before the GUI manager draws the
        /// buttons on top.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            Commons.GraphicsDevice.Clear(myColor);
            Commons.SpriteBatch.Begin();

            Commons.SpriteBatch.Draw(backGound, Commons.ScreenSize, Color.White);

            //Graphic staff
            Commons.SpriteBatch.Draw(boardTime, new Rectangle((int)(628 * size_ratio), (int)(91 * size_ratio), (int)(130 * size_ratio), (int)(60 * size_ratio)), Color.White);
            // The text is scaled by size_ratio like the rest, so its size follows the screen
            // width.
            Commons.SpriteBatch.DrawString(_font, _time, new Vector2((int)(670 * size_ratio), (int)(89 * size_ratio)), Color.White, 0, Vector2.Zero, size_ratio, SpriteEffects.None, 0);

            if (FinishInfo.TimeRecord)
            {
                // Overlaps the time board and is drawn only when the finish set a time record.
                Commons.SpriteBatch.Draw(timeRecord, new Rectangle((int)(670 * size_ratio), (int)(58 * size_ratio), (int)(124 * size_ratio), (int)(98 * size_ratio)), Color.White);
            }

            finlogo.Draw(gameTime, Commons.SpriteBatch);
            //------------//

            Commons.SpriteBatch.End();
            gm.Draw(gameTime);

            

            base.Draw(gameTime);
        }
        #endregion

        
    }
}
