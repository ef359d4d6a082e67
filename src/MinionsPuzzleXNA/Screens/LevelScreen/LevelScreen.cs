/*
 * Shows one page of up to fifteen level buttons for the category in Commons.selectedCateg, with
 * arrows to page through them, a back button to the category screen, and a circle indicator whose
 * count and current index follow the pages. The first Initialize loads saved level data, textures
 * and the GUI tree on a background thread while Update and Draw show a loading animation;
 * _isDataLoaded, set last, switches both over to the GUI. Later Initialize calls reload the levels
 * and rebuild the page synchronously. Each rebuild merges the level list with per-level records
 * matched by level id, which give the blocked flag and stars. A click on an unblocked button
 * stores the level in Commons and activates the game screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhantomEngine2D.AudioManagers;
using PhantomEngine2D.GUI;
using PhantomEngine2D.ScreenManager;
using MinionsPuzzleLevelLib;
using MinionsPuzzleXNA.savers;
using CydeZo;
using MinionsPuzzleXNA.Screens.FinishScreen;

namespace MinionsPuzzleXNA.Screens.LevelScreen
{
    internal class LevelScreen : Screen
    {
        /// <summary>
        /// Page size: LevelsShift moves in steps of this, and showLevels builds at most this many
        /// buttons.
        /// </summary>
        private const int NumLevelToShow = 15;
        private Color myColor = new Color(162, 203, 236);

        //Условия отображения объектов на экране
        private volatile bool _isDataLoaded;
        /// <summary>
        /// Guards LoadTexture, so textures, buttons and containers are set up, and their handlers
        /// attached, only once per screen instance.
        /// </summary>
        private bool isLoadTexture = false;
   
        LoadObject loadAnimation;
        Thread LoadDataThread;

        private GuiManager gm;
        private readonly GraphicsDevice graphicsDevice;
        private AudioManager audioManager;

        GuiContainer globalGuiContainer = new GuiContainer();
        GuiContainer topStackContainer = new GuiContainer();
        GuiContainer levelsContainer = new GuiContainer();

        //Кнопка для вещщения регионов
        ContentButton upBtnCateg = new ContentButton();
        //Кнопки для перемещения по уровням
        ContentButton leftBtnLevel = new ContentButton();
        ContentButton rightBtnLevel = new ContentButton();
        ContentButton mainCategory = new ContentButton();
        WrapPanel panelLevels = new WrapPanel();

        private Texture2D _star;
        private Texture2D _starGrayed;
        private Texture2D backGround;

        private Texture2D _circle;
        private Texture2D _circleBlue;
        private circles_contr _circles_contr;

        private List<LevelSaveData> levels;

        private TextureDrawable _levelBtnCloseText;
        private TextureDrawable _levelBtnOpenText;
        private TextureDrawable _levelBtnCompleteText;
        private TextureDrawable _levelBtGreen;

        /// <summary>
        /// Static, so the current page survives leaving the screen and is shared by every
        /// LevelScreen instance.
        /// </summary>
        public static int LevelsShift = 0;
        /// <summary>
        /// Screen width divided by 800, used to scale every size and margin. At 1280 pixels wide it
        /// is 1.6, which makes level buttons 128 pixels square.
        /// </summary>
        float size_ratio;

        private SpriteFont _font;

        public LevelScreen(GraphicsDevice graphicsDevice) : base("LevelScreen")
        {
            this.graphicsDevice = graphicsDevice;
            audioManager = (AudioManager)Commons.Game.Services.GetService(typeof(IAudioManager));

            _isDataLoaded = false;

            // Centers the 59×59 animation by offsetting about half its size from the screen
            // center.
            loadAnimation = new LoadObject(Commons.ScreenSize.Width / 2 - 29, Commons.ScreenSize.Height / 2 - 29, ContentData.LoadingData_Tex, 59, 59);
            loadAnimation.fps = 15;
           
        }

    public override bool Initialize()
    {
            try
            {
                // Any exception from this call is swallowed, so it cannot stop the screen from
                // initializing.
                Activity1.AddsResume();
            }
            catch (Exception) { }

            size_ratio = Commons.ScreenSize.Width / 800f;

            if (!_isDataLoaded)
            {
                // The thread builds the buttons and GUI state that Update and Draw read only after
                // _isDataLoaded turns true.
                LoadDataThread = new Thread(() =>
                {// поток, который загружает данные   

                    loadLevels();
                    LoadTexture();
                    showLevels();
                    // Hides the left arrow after showLevels has set the arrows' visibility, so the
                    // first load never shows it.
                    leftBtnLevel.IsVisible = false;
                    // Set last, and the field is volatile, so the main thread sees it only after
                    // all the loading work above has been done.
                    _isDataLoaded = true;
                });

                LoadDataThread.Start();
            }
            else
            {                                                      
                // On re-entry the textures and GUI tree already exist, so only the level list and
                // the page are rebuilt, with no loading screen.
                loadLevels();
                showLevels();               
            }

            return base.Initialize();
        }

        private void loadLevels()
        {
            Loader loader = new Loader();
            var lst = loader.GetLevelsDatsList();

            // When the category has no saved-data file, levels keeps its previous value; on the
            // first load that is null, and showLevels then builds nothing.
            if (lst.Contains(Commons.selectedCateg))
            {
                levels = loader.LevelsListSaverLoader.LoadFromMemoryStream(loader.ReadDatFile(Commons.selectedCateg));
            }
        }
        private void showLevels()
        {   
            // Old buttons are removed first. If levels is null, the page stays empty and the
            // arrows keep their previous visibility.
            panelLevels.ClearElements();
            if (levels != null)
            {
                ResLoader resLoader = new ResLoader();
                var lst = resLoader.GetLevelsDatsList();
                List<LevelResData> levelsRes=null;
                // A missing records file leaves levelsRes null, which blocks every level except
                // the first below.
                if (lst.Contains(Commons.selectedCateg))
                {
                    levelsRes = resLoader.LevelsResListSaverLoader.LoadFromMemoryStream(resLoader.ReadDatFile(Commons.selectedCateg));
                }

                int max = levels.Count;

                // Walks the window [LevelsShift, LevelsShift+15) and skips indices past the end;
                // with 40 levels and a shift of 30, it builds buttons for indices 30 to 39.
                for (int i = LevelsShift; i < NumLevelToShow+LevelsShift; i++)
                {
                    if (i < max)
                    {
                        LevelSaveData levelSaveData = levels[i];

                        LevelButton button = new LevelButton();

                        button.NormalDrawable = _levelBtnOpenText;
                        button.BlockedDrawable = _levelBtnCloseText;
                        button.CompleteDrawable = _levelBtnCompleteText;
                        button.GreenDrawable = _levelBtGreen;
                        button.Font = _font;
                        button.TextColor = Color.White;
                        button.Star = _star;
                        button.StarGrayed = _starGrayed;
                        // Setting zero stars on a fresh, unblocked button already puts it in the
                        // Green state before any record is applied.
                        button.NumderOfStars = 0;
                        button.Width = (int)(80 * size_ratio);
                        button.Height = (int)(80 * size_ratio);
                        button.MarginHoriz = (int)(20 * size_ratio);
                        button.MarginVert = (int)(10 * size_ratio);
                        // The tag carries the level data back to lvlBtn_Click.
                        button.Tag = levelSaveData;

                        if (levelsRes != null)
                        {
                            // Takes the first record whose IdLevel equals this level's LevelId; no
                            // match gives null.
                            LevelResData levelResData = levelsRes.Where(levelResData => levelResData.IdLevel == levelSaveData.LevelId).FirstOrDefault();
                            if(levelResData != null)
                            {
                                // IsBlocked must come before NumderOfStars: it resets the state,
                                // and the star setter then restores Green for an unblocked level
                                // with zero stars.
                                button.IsBlocked = levelResData.IsBlockedLevel;
                                button.NumderOfStars = levelResData.Stars;
                                // Labels use the absolute index plus one, so the first button on
                                // the second page reads 16.
                                button.Text = (i + 1).ToString();
                            }
                            else if (i!=0)
                            {
                                // A level with no record is blocked, except index 0, which is
                                // opened below; that first button then gets no text.
                                button.IsBlocked = true;
                            }
                        }
                        else if (i != 0)
                        {
                            // Without any records file, every level after the first is blocked.
                            button.IsBlocked = true;
                        }
                        else
                        {
                            button.Text = (i + 1).ToString();
                        }                                                                   

                        // Forcing index 0 open also resets its state to Normal, replacing any
                        // Green state set above.
                        if (i==0)//первый всегда открыт
                        {
                            button.IsBlocked = false;
                        }

                        button.Click += lvlBtn_Click;
                        panelLevels.AddElement(button);
                    }
                }

                left_right_buttons_activator();
            }
        }

        private void LoadTexture()
        {
            
            // A new GuiManager is created on every call, but the tree it gets as its root is built
            // only once.
            gm = new GuiManager(graphicsDevice, Commons.ScreenSize);
            if (!isLoadTexture)
            {// грузим из файлов текстуры
             
                _font = Commons.Content.Load<SpriteFont>("fonts/font");
                backGround = Commons.Content.Load<Texture2D>("Screen/LevelScreen/MainCategory/Background");
                _star = Commons.Content.Load<Texture2D>("Screen/LevelScreen/MainCategory/star");
                _starGrayed = Commons.Content.Load<Texture2D>("Screen/LevelScreen/MainCategory/stargrayed");

                _circle = Commons.Content.Load<Texture2D>("Screen/LevelScreen/MainCategory/circle");
                _circleBlue = Commons.Content.Load<Texture2D>("Screen/LevelScreen/MainCategory/circleBlue");
                _circles_contr = new circles_contr(_circle, _circleBlue, Commons.ScreenSize.Height - (int)(35 * size_ratio) + Commons.ScreenSize.Top, (int)(20 * size_ratio));

                _levelBtnCloseText = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/LevelScreen/MainCategory/levelClose"));
                _levelBtnOpenText = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/LevelScreen/MainCategory/lvlComplete"));
                _levelBtnCompleteText = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/LevelScreen/MainCategory/lvlComplete"));
                _levelBtGreen = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/LevelScreen/MainCategory/lvlOpen"));

                panelLevels.countEllWidth = 5;

                upBtnCateg.NormalDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/LevelScreen/MainCategory/ButtonUp"));
                upBtnCateg.ClickedDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/LevelScreen/MainCategory/ButtonUpClick"));
                upBtnCateg.HAlignment = GuiAlignment.Near;
                upBtnCateg.VAlignment = GuiAlignment.Near;
                upBtnCateg.MarginHoriz = (int)(20 * size_ratio);
                upBtnCateg.MarginVert = (int)(20 * size_ratio);
                upBtnCateg.Width = (int)(50 * size_ratio);
                upBtnCateg.Height = (int)(50 * size_ratio);
                upBtnCateg.Click += upBtnCateg_Click;

                leftBtnLevel.NormalDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/LevelScreen/MainCategory/leftLevelBtn"));
                leftBtnLevel.ClickedDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/LevelScreen/MainCategory/leftLevelBtn"));
                leftBtnLevel.HAlignment = GuiAlignment.Near;
                leftBtnLevel.VAlignment = GuiAlignment.Center;
                leftBtnLevel.MarginHoriz = (int)(20 * size_ratio);
                leftBtnLevel.MarginVert = (int)(0 * size_ratio);
                leftBtnLevel.Width = (int)(40 * size_ratio);
                leftBtnLevel.Height = (int)(80 * size_ratio);
                leftBtnLevel.Click += leftBtnLevel_Click;

                rightBtnLevel.NormalDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/LevelScreen/MainCategory/rightLevelBtn"));
                rightBtnLevel.ClickedDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/LevelScreen/MainCategory/rightLevelBtn"));
                rightBtnLevel.HAlignment = GuiAlignment.Far;
                rightBtnLevel.VAlignment = GuiAlignment.Center;
                rightBtnLevel.MarginHoriz = (int)(20 * size_ratio);
                rightBtnLevel.MarginVert = (int)(0 * size_ratio);
                rightBtnLevel.Width = (int)(40 * size_ratio);
                rightBtnLevel.Height = (int)(80 * size_ratio);
                rightBtnLevel.Click += rightBtnLevel_Click;

                levelsContainer.HAlignment = GuiAlignment.Stretch;
                levelsContainer.VAlignment = GuiAlignment.Stretch;
                levelsContainer.MarginHoriz = (int)(10 * size_ratio);
                levelsContainer.MarginVert = (int)(10 * size_ratio);
                levelsContainer.AddElement(leftBtnLevel);
                levelsContainer.AddElement(panelLevels);
                levelsContainer.AddElement(rightBtnLevel);

                topStackContainer.HAlignment = GuiAlignment.Stretch;
                topStackContainer.VAlignment = GuiAlignment.Near;
                topStackContainer.AddElement(upBtnCateg);

                globalGuiContainer.HAlignment = GuiAlignment.Stretch;
                globalGuiContainer.VAlignment = GuiAlignment.Stretch;
                globalGuiContainer.AddElement(topStackContainer);
                globalGuiContainer.AddElement(levelsContainer);

                isLoadTexture = true;
            }
            gm.RootElement = globalGuiContainer;
        }

        private void left_right_buttons_activator()
        {
            leftBtnLevel.IsVisible = true;
            rightBtnLevel.IsVisible = true;

            // The left arrow shows only past the first page, and the right arrow only while a
            // later index exists. With 30 levels and a shift of 15, 15+15 >= 30 hides the right
            // arrow. This is called only from showLevels after its null check, so levels is set
            // here.
            if (LevelsShift == 0)
            {
                leftBtnLevel.IsVisible = false;
            }

            if ((LevelsShift + NumLevelToShow) >= (levels.Count))
            {
                rightBtnLevel.IsVisible = false;
            }

            // The page count is the ceiling of count/15, and the current page is shift/15. For
            // example, 40 levels give 2, plus 1 for the remainder of 10, making 3 pages, and a
            // shift of 30 makes page 2 current.
            _circles_contr.Circles = levels.Count / NumLevelToShow;
            if (levels.Count % NumLevelToShow != 0)
            {
                _circles_contr.Circles++;
            }
            _circles_contr.CurCircle = LevelsShift / NumLevelToShow;
        }

        private void rightBtnLevel_Click(object sender, EventArgs e)
        {
            // The sound plays only when the arrow is visible, but the paging below still runs.
            if (rightBtnLevel.IsVisible) audioManager.PlaySound("leftRightLevel");

            if (levels != null)
            {
                int max = levels.Count;
                int min = LevelsShift + NumLevelToShow;
                // Advances only when the next page would start inside the list; the page is
                // rebuilt either way.
                if (min < max)
                {
                    LevelsShift = min;
                }
                showLevels();
            }
        }

        private void leftBtnLevel_Click(object sender, EventArgs e)
        {
            if (leftBtnLevel.IsVisible) audioManager.PlaySound("leftRightLevel");

            // Steps back one page and clamps at zero; showLevels handles a null list.
            LevelsShift -= NumLevelToShow;
            if (LevelsShift < 0) LevelsShift = 0;

            showLevels();
        }

        private void lvlBtn_Click(object sender, EventArgs e)
        {
            LevelButton levelButton = (LevelButton)sender;

            // LevelButton raises Click only when it is not blocked, so this check repeats that
            // condition.
            if (!levelButton.IsBlocked)
            {
                LevelSaveData tag = (LevelSaveData)levelButton.Tag;
                Commons.levelSaveData = tag;
                FinishInfo.PuzzleSolvedInOneTry = true;
                // The tag is an element of levels, so IndexOf finds it, and adding one gives a
                // 1-based level number.
                Commons.LevelNumber = levels.IndexOf(tag) + 1;
                ScreenManager.ActivateScreenByName("GameScreen");
                audioManager.PlaySound("clickLevel");
            }
        }

        private void upBtnCateg_Click(object sender, EventArgs e)
        {
            audioManager.PlaySound("clickBack");
            ScreenManager.ActivateScreenByName("CategoryScreen");
        }

        public override void Update(GameTime gameTime)
        {
            // gm is created only during loading, so it is updated only after the flag is set.
            if (_isDataLoaded)
                gm.Update(gameTime);
            else
                loadAnimation.Update(gameTime);

          
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // The clear color shows behind the loading animation.
            Commons.GraphicsDevice.Clear(myColor);
            if (_isDataLoaded)
            {
                Commons.SpriteBatch.Begin();
                // The background is stretched over the full screen bounds.
                Commons.SpriteBatch.Draw(backGround, Commons.ScreenSize, Color.White);

                _circles_contr.Draw(Commons.SpriteBatch, gameTime);

                Commons.SpriteBatch.End();

                // The GUI is drawn after the sprite batch has ended, on top of the background and
                // the circle indicator.
                gm.Draw(gameTime);
            }
            else //Пока данные не загружены...
            {
                Commons.SpriteBatch.Begin();
                loadAnimation.Draw(Commons.SpriteBatch, gameTime);
                Commons.SpriteBatch.End();
            }
            base.Draw(gameTime);
        }
    }
}
