/*
 * Runs one puzzle level on screen. The first Initialize loads textures and builds the level on a
 * worker thread, and until that finishes Update and Draw show only a loader animation; later
 * Initialize calls rebuild the level directly. A level object is built from Commons.levelSaveData.
 * Its events are routed to sounds, the arrow hint and the solve handler, and a TimeLogo countdown
 * decides the star count. When the level is solved, the result goes into FinishScreen.FinishInfo,
 * the category's stored results are merged and saved through ResSaver, and control passes to
 * FinishScreen; the back button returns to LevelScreen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PhantomEngine2D.BaseObjects;
using PhantomEngine2D.GUI;
using PhantomEngine2D.Helpers;
using PhantomEngine2D.ScreenManager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CydeZo;
using MinionsPuzzleXNA.savers;
using Android.Gms.Ads;
using PhantomEngine2D.AudioManagers;
using Screen = PhantomEngine2D.ScreenManager.Screen;
using MinionsPuzzleLevelLib;
using Microsoft.Xna.Framework.Input;
using System.Threading;
using System.IO.IsolatedStorage;
using System.IO;
namespace MinionsPuzzleXNA.Screens.GameScreen
{
    class GameScreen : Screen
    {
        private AnimationWithInterval arrowAnim;
        stopableanim dustcloud;
        level l;
        /// <summary>
        /// Scale factor from an 800-pixel-wide layout; every position and size below is multiplied
        /// by it, so on a 1280-wide screen it is 1.6 and a 50-pixel button becomes 80 pixels.
        /// </summary>
        float size_ratio = 0;
        GuiManager gm;
        LevelDataLoader levelDataLoader = new LevelDataLoader();
        
        private GraphicsDevice graphicsDevice;
        private LoadObject loadAnimation;
        /// <summary>
        /// The loading thread sets this only after both the textures and the first level exist;
        /// being volatile, the game thread's Update and Draw see the change and only then start
        /// using gm, l and timeLogo.
        /// </summary>
        private volatile bool _isDataLoaded = false;
        private Thread LoadDataThread;

        private Texture2D backGound;
        private Texture2D boardPlayBlock;
        private Texture2D  boardBlock;
        private Texture2D boardDown;

        private Texture2D logo;
        private Texture2D star;
        private Texture2D stargrayed;
        private TimeLogo timeLogo;

        private SpriteFont _fontTime;
        private SpriteFont _fontLevel;      
        
        private Color colorText =  new Color(252, 222, 9);
        private Color myColor = new Color(162, 203, 236);


        private ContentButton leftBtn = new ContentButton();
        private ContentButton refreshBtn = new ContentButton();
        private ContentButton backBtn = new ContentButton();

        private GuiContainer globalContainer = new GuiContainer();

        private List<Texture2D[]> Minion1Animation;
        private List<Texture2D[]> Minion2Animation;
        private List<Texture2D[]> Minion3Animation;

        /// <summary>
        /// Wall-clock start of the current attempt, reset by LoadNewLevel; OnLevelSolved subtracts
        /// it from DateTime.Now to get the play time, so it measures real time, not game time.
        /// </summary>
        private DateTime _levelTime;

        private AudioManager audioManager;

        public GameScreen(GraphicsDevice graphicsDevice):base ("GameScreen")
        {
            this.graphicsDevice = graphicsDevice;

           
            // The service is fetched as IAudioManager and cast to the concrete AudioManager; the
            // cast throws if the registered service is of another type.
            audioManager = (AudioManager)Commons.Game.Services.GetService(typeof(IAudioManager));
            // The loader is 59 by 59 pixels, so subtracting 29 from each half of the screen size
            // centres it.
            loadAnimation = new LoadObject(Commons.ScreenSize.Width / 2 - 29, Commons.ScreenSize.Height / 2 - 29, ContentData.LoadingData_Tex, 59, 59);
            loadAnimation.fps = 15;
        }
        public override bool Initialize()
        {
            try
            {
                // Any exception from Activity1.AddsResume is caught and dropped, so the rest of
                // Initialize still runs.
                Activity1.AddsResume();
            }
            catch (Exception)
            {
            }
            
            
            // Computed before the loading thread starts, because LoadTexture reads it for every
            // size it builds.
            size_ratio = Commons.ScreenSize.Width / 800f;
            
            audioManager.PlaySong("bgmusic2", true);
            if (!_isDataLoaded)
            {
                // The first time, textures and the level are built off the game thread;
                // _isDataLoaded is set last, so until then Update and Draw touch none of the
                // objects being created.
                LoadDataThread = new Thread(delegate()
                {
                    LoadTexture();
                    LoadNewLevel();
                    _isDataLoaded = true;
                });
                LoadDataThread.Start();

            }
            else
            {
                // Textures already exist on later visits, so only the level is rebuilt, on the
                // calling thread.
                LoadNewLevel();            
            }

            return base.Initialize();
        }


        

        
        /// <summary>
        /// Builds every texture, font, animation and GUI element once; it runs on the loading
        /// thread and must finish before LoadNewLevel, which reads arrowAnim, the minion animation
        /// lists, dustcloud, boardPlayBlock and timeLogo.
        /// </summary>
        void LoadTexture()
        {
             gm = new GuiManager(graphicsDevice, Commons.ScreenSize);

            Texture2D[] arrowAnimTexture = AnimationLoader.Load(Commons.Content, "Screen/GameScreen/MainCategory/ArrowAnim/skeleton-AnimShow", 10);
            // Arrow hint at (5, 280) in layout units; LoadNewLevel hides it and OnNoMoreMoves
            // shows it.
            arrowAnim = new AnimationWithInterval((int)(5 * size_ratio), (int)(280 * size_ratio), arrowAnimTexture, (int)(80 * size_ratio), (int)(120 * size_ratio));
            arrowAnim.Interval = 0;

            // Each minion type gets a list of frame arrays that is handed to every level object;
            // Minion3 has three arrays, the other two have two each.
            Minion1Animation = new List<Texture2D[]>();
            Minion1Animation.Add(ContentData.Min1Anim1);
            Minion1Animation.Add(ContentData.Min1Anim2);

            Minion2Animation = new List<Texture2D[]>();
            Minion2Animation.Add(ContentData.Min2Anim1);
            Minion2Animation.Add(ContentData.Min2Anim2);


            Minion3Animation = new List<Texture2D[]>();
            Minion3Animation.Add(ContentData.Min3Anim1);
            Minion3Animation.Add(ContentData.Min3Anim2);
            Minion3Animation.Add(ContentData.Min3Anim3);

             dustcloud= new stopableanim(0, 0, ContentData.cloudAnim, (int)(60 * size_ratio), (int)(66 * size_ratio));
            backGound = Commons.Content.Load<Texture2D>("Screen/GameScreen/MainCategory/backGround");
         
            boardBlock = Commons.Content.Load<Texture2D>("Screen/GameScreen/MainCategory/Board");
            boardDown = Commons.Content.Load<Texture2D>("Screen/GameScreen/MainCategory/boardDown");
            boardPlayBlock = Commons.Content.Load<Texture2D>("Screen/GameScreen/MainCategory/boadrPlayBlock");
            _fontTime = Commons.Content.Load<SpriteFont>("fonts/font");
            _fontLevel = Commons.Content.Load<SpriteFont>("fonts/BadaBoomBB");

            logo = Commons.Content.Load<Texture2D>("Screen/GameScreen/MainCategory/boarInf");
            star = Commons.Content.Load<Texture2D>("Screen/FinishScreen/MainCategory/star");
            stargrayed = Commons.Content.Load<Texture2D>("Screen/FinishScreen/MainCategory/starWhite");
            // Timer panel at (690, 50), sized 100 by 90 in layout units; TimeLogo scales its text
            // by the panel height over 90, so here that ratio equals size_ratio.
            timeLogo = new TimeLogo(star, logo, _fontTime, _fontLevel, new Rectangle((int)(690 * size_ratio), (int)(50 * size_ratio), (int)(100 * size_ratio), (int)(90 * size_ratio)));

            // Кнопка левая
            leftBtn.NormalDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/GameScreen/MainCategory/backButton"));
            leftBtn.ClickedDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/GameScreen/MainCategory/backButton"));
            leftBtn.HAlignment = GuiAlignment.Near;
            leftBtn.VAlignment = GuiAlignment.Near;
            leftBtn.Width = (int)(50 * size_ratio);
            leftBtn.Height = (int)(50 * size_ratio);
            leftBtn.MarginHoriz = (int)(20 * size_ratio);
            leftBtn.MarginVert = (int)(20 * size_ratio);
            
            // Back button in the top-left corner (Near, Near) with a 20-unit margin on both axes.
            leftBtn.Click += new EventHandler(leftBtn_Click);

            //Кнопка для рексета
            refreshBtn.NormalDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/GameScreen/MainCategory/refreshButton"));
            refreshBtn.ClickedDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/GameScreen/MainCategory/refreshButton"));
            refreshBtn.HAlignment = GuiAlignment.Near;
            // Refresh button in the bottom-left corner: Near horizontally, Far vertically.
            refreshBtn.VAlignment = GuiAlignment.Far;
            refreshBtn.Width = (int)(50 * size_ratio);
            refreshBtn.Height = (int)(50 * size_ratio);
            refreshBtn.MarginHoriz = (int)(20 * size_ratio);
            refreshBtn.MarginVert = (int)(20 * size_ratio);
            refreshBtn.Click += new EventHandler(refreshBtn_Click);

            globalContainer.VAlignment = GuiAlignment.Stretch;
            globalContainer.HAlignment = GuiAlignment.Stretch;


           



            globalContainer.AddElement(leftBtn);
            globalContainer.AddElement(refreshBtn);

            // The stretched container becomes the GUI root, so gm.Update and gm.Draw reach both
            // buttons through it.
            gm.RootElement = globalContainer;
        }

        /// <summary>
        /// Restart marks the puzzle as not solved in one try before reloading, so the new countdown
        /// starts without the time bonus.
        /// </summary>
        void refreshBtn_Click(object sender, EventArgs e)
        {
            FinishScreen.FinishInfo.PuzzleSolvedInOneTry = false;
            LoadNewLevel();
        }

        /// <summary>
        /// Rebuilds the level from Commons.levelSaveData, detaching the previous level first, and
        /// restarts the countdown and the play clock. The first call comes from the loading thread;
        /// later calls come from Initialize and the refresh button.
        /// </summary>
        public void LoadNewLevel()
        {

            arrowAnim.IsActive = false;

            #region Subscribing for Events

            // Before the old level is replaced, it loses its solve handler and its references to
            // the shared animation lists and dust cloud, which the new level reuses.
            if (l != null)
            {

                l.OnSolved -= OnLevelSolved;

                l.Minion1Animation = null;
                l.Minion2Animation = null;
                l.Minion3Animation = null;
                l.dustcloud = null;
                
                
            }

            // A new level is built only when level data is selected. levelDataLoader parses the
            // same data first, supplying the grid sizes x and y for the level and, further down,
            // the move count for the timer.
            if (Commons.levelSaveData != null)
            {
                levelDataLoader.Load(Commons.levelSaveData.LevelData);

                // Board area at (126, 75), sized 545 by 360 in layout units.
                l = new level(levelDataLoader.x, levelDataLoader.y, boardPlayBlock, null, new Rectangle((int)(126 * size_ratio), (int)(75 * size_ratio), (int)(545 * size_ratio), (int)(360 * size_ratio)));

                l.Minion1Animation = Minion1Animation;
                l.Minion2Animation = Minion2Animation;
                l.Minion3Animation = Minion3Animation;

                l.Minion1CryAnimation = ContentData.Minion1CryAnimation;
                l.Minion2CryAnimation = ContentData.Minion2CryAnimation;
                l.Minion3CryAnimation = ContentData.Minion3CryAnimation;

                l.dustcloud = dustcloud;

                l.OnSolved += OnLevelSolved;
                l.OnNoMoreMoves += OnNoMoreMoves;
                l.Load(Commons.levelSaveData.LevelData);
            }

            // Category 0, level 1 gets the hand hint from ContentData.
            if (Commons.selectedCateg == 0 && Commons.LevelNumber==1)
            {
                l.AddHand(ContentData.handup, ContentData.handdown);
            }

            

            // The countdown gets 9000 ms per move from the level data, plus a 14000 ms bonus only
            // while PuzzleSolvedInOneTry is true; for 5 moves that is 59000 ms, or 45000 ms after
            // a restart.
            timeLogo.StartTimer(levelDataLoader.NumMovesToFinishLevel, !FinishScreen.FinishInfo.PuzzleSolvedInOneTry);

            
          
            l.OnHeroStartedMove += OnHeroStartedMove;
            l.OnHeroCollision += OnHeroCollision;
            l.OnThouthRotateMove += OnThouthRotateMove;
            l.OnThouthShiftMove += OnThouthShiftMove;
            l.OnThrouthPortalMove += OnThrouthPortalMove;
            l.OnAtStoneStop += OnAtStoneStop;

            #endregion

            _levelTime = DateTime.Now;
        }

        /// <summary>
        /// Each level event handler below only plays its named sound through the shared
        /// AudioManager.
        /// </summary>
        private void OnAtStoneStop()
        {
            audioManager.PlaySound("stone");
        }

        private void OnThrouthPortalMove()
        {
            audioManager.PlaySound("portals");
        }

        private void OnThouthShiftMove()
        {
             audioManager.PlaySound("shiftRightLeft");
        }

        private void OnThouthRotateMove()
        {
            audioManager.PlaySound("rotate90");
        }

        private void OnHeroCollision()
        {
            audioManager.PlaySound("collisionHero");
        }

        private void OnHeroStartedMove()
        {
            audioManager.PlaySound("moveHero");
        }
        
        /// <summary>
        /// Out of moves: shows the arrow hint and plays the game-over sound; nothing is unloaded,
        /// so the level remains until the player restarts or leaves.
        /// </summary>
        void OnNoMoreMoves()
        {
            arrowAnim.IsActive = true;
            audioManager.PlaySound("game_over_1");
        }

        /// <summary>
        /// Keeps, in the order of levels, the first stored result whose IdLevel matches each
        /// level's LevelId. Results for levels no longer in the category are dropped, and a level
        /// with no result contributes nothing.
        /// </summary>
        List<LevelResData> ClearResDataGhosts(List<LevelSaveData> levels, List<LevelResData> levelResDatas)
        {
            var levelResDatasCleared = new List<LevelResData>();
            foreach(var levelSaveData in levels)
            {
                var resData = levelResDatas.Where(levelResData => levelResData.IdLevel == levelSaveData.LevelId)
                    .FirstOrDefault();
                if(resData!=null)
                {
                    levelResDatasCleared.Add(resData);
                }
                
            }
            return levelResDatasCleared;
        }
        /// <summary>
        /// Records the finished attempt, updates and saves the category's results, then switches to
        /// FinishScreen; the star count is read from the timer at the moment of solving.
        /// </summary>
        private void OnLevelSolved()
        {            
            FinishScreen.FinishInfo.Stars = timeLogo.NumderOfStars;
            FinishScreen.FinishInfo.GameTime = DateTime.Now - _levelTime;
            FinishScreen.FinishInfo.Moves = l.NumMovesToFinishLevel;
            // Detached at once, so a later solve event from the same level does not run this
            // bookkeeping again.
            l.OnSolved -= OnLevelSolved;
            #region Setting Up the game data

            //Загружаем данные уже пройденных категорий
            //Что бы раскрыть или проверить - пройдена ли категория?            
            ResLoader resLoader = new ResLoader();
            var loader = new Loader();
            // List of category ids known to resLoader; when the selected category is in it, its
            // stored results are read and merged, otherwise a new results list is built.
            var categoryList = resLoader.GetLevelsDatsList();
            List<LevelResData> levelsResDatas = null;
            // The selected category's level list, read through Loader; its order defines which
            // level counts as next.
            var levels = loader
                .LevelsListSaverLoader            
                .LoadFromMemoryStream
                (loader.ReadDatFile(Commons.selectedCateg));
            
            
            

            //Если категория пройдена
            //В этом случае перть информацию о категорию и о уровнях которые в ней
            // есть
            if (categoryList.Contains(Commons.selectedCateg))
            {              
                
                levelsResDatas = resLoader
                    .LevelsResListSaverLoader
                    .LoadFromMemoryStream
                        (resLoader.ReadDatFile(Commons.selectedCateg));

                levelsResDatas = ClearResDataGhosts(levels, levelsResDatas);

                //Загружаем информацую о состоянии уровней категории             

                LevelSaveData tmplev = levels.Where(levelSaveData => levelSaveData.LevelId == Commons.levelSaveData.LevelId).First();

                LevelResData curLevelRes
                    = levelsResDatas
                    .Where(levelResData => levelResData.IdLevel == tmplev.LevelId)
                    .FirstOrDefault();


                //Если есть уровень следующий?
                var curLevIndex = levels.IndexOf(tmplev);
                // Unlocks the next level, or adds an unlocked entry for it with the worst time
                // and zero stars, whether or not this level has a stored result.
                if (curLevIndex + 1 < levels.Count)
                {
                    LevelSaveData nextlev = levels[curLevIndex + 1];
                    LevelResData nextLevelRes
                        = levelsResDatas
                        .Where(levelResData => levelResData.IdLevel == nextlev.LevelId)
                        .FirstOrDefault();
                    // New entries use int.MaxValue as the time, so any later real completion
                    // counts as faster and becomes a record.
                    if (nextLevelRes == null)
                    {
                        levelsResDatas.Add(new LevelResData(nextlev.LevelId, false, int.MaxValue, 0));
                    }
                    else
                    {
                        nextLevelRes.IsBlockedLevel = false;
                    }

                }

                if (curLevelRes != null)
                {
                    // A record needs a strictly faster run: with 30000 ms stored, a 25000 ms run
                    // updates both stars and time. An equal or slower run leaves both stored
                    // values unchanged, even if it earned more stars.
                    if (curLevelRes.TimeLevel > (int)FinishScreen.FinishInfo.GameTime.TotalMilliseconds)
                    {
                        FinishScreen.FinishInfo.TimeRecord = true;

                        curLevelRes.Stars = FinishScreen.FinishInfo.Stars;

                        curLevelRes.TimeLevel = (int)FinishScreen.FinishInfo.GameTime.TotalMilliseconds;
                    }
                    else
                    {
                        FinishScreen.FinishInfo.TimeRecord = false;
                    }


                    // The whole merged list, including the unlocked next level, is serialized and
                    // saved.
                    MemoryStream finalbuff = resLoader
                        .LevelsResListSaverLoader
                        .SaveToMemoryStream(levelsResDatas);

                    ResSaver.SaveMS (finalbuff);

                }
                else
                {
                    // No stored result for this level yet, so its first time and stars are
                    // recorded as they are, as a record.
                    levelsResDatas.Add(new LevelResData(Commons.levelSaveData.LevelId, false, (int)FinishScreen.FinishInfo.GameTime.TotalMilliseconds, FinishScreen.FinishInfo.Stars));
                    FinishScreen.FinishInfo.TimeRecord = true;


                    MemoryStream finalbuff = resLoader
                        .LevelsResListSaverLoader
                        .SaveToMemoryStream(levelsResDatas);

                    ResSaver.SaveMS (finalbuff);

                }
                #endregion
            }
            else //If level is solved first time
            {
                // List of category ids from the level-data Loader; a result entry is created for
                // each level only if it contains the selected category.
                var tmpCategoryList = loader.GetLevelsDatsList();
                levelsResDatas = new List<LevelResData>();
                if (tmpCategoryList.Contains(Commons.selectedCateg))
                {
                    for (int i = 0; i < levels.Count; i++)
                    {
                        var level = levels[i];
                        // Every level starts blocked, with time int.MaxValue and zero stars; the
                        // solved level gets its real stars and time, and the first two levels by
                        // position are unblocked.
                        LevelResData fd = new LevelResData(level.LevelId, true, int.MaxValue, 0);
                        if (level.LevelId == Commons.levelSaveData.LevelId)
                        {
                            fd.Stars = FinishScreen.FinishInfo.Stars;
                            fd.TimeLevel = (int)FinishScreen.FinishInfo.GameTime.TotalMilliseconds;
                        }
                        if (i < 2)
                        {
                            fd.IsBlockedLevel = false;
                        }
                        levelsResDatas.Add(fd);
                    }
                }

                var buff = resLoader
                    .LevelsResListSaverLoader
                    .SaveToMemoryStream(levelsResDatas);

                // The list is saved even when empty, and the run always counts as a time record
                // here.
                ResSaver.SaveMS (buff);
                FinishScreen.FinishInfo.TimeRecord = true;
            }

            audioManager.StopSong();
            ScreenManager.ActivateScreenByName("FinishScreen");

        }
        /// <summary>
        /// Back: plays the click, switches to the bgmusic track and returns to LevelScreen without
        /// saving anything.
        /// </summary>
        void leftBtn_Click(object sender, EventArgs e)
        {
            audioManager.PlaySound("clickBack");
            audioManager.PlaySong("bgmusic", true);

            ScreenManager.ActivateScreenByName("LevelScreen");
        }
        /// <summary>
        /// Until loading finishes, only the loader animation advances, because gm, arrowAnim, l and
        /// timeLogo may not exist yet.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (_isDataLoaded)
            {
                gm.Update(gameTime);
                arrowAnim.Update(gameTime);
                l.Update(gameTime);
                timeLogo.Update(gameTime);
            }
            else
            {
                loadAnimation.Update(gameTime);
            }
            

            base.Update(gameTime);
        }
        /// <summary>
        /// The draw order sets the layering. Background, lower board, board block, level, timer
        /// panel and arrow are drawn inside one sprite batch; gm then draws the buttons after End,
        /// so they land on top.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            Commons.GraphicsDevice.Clear(myColor);


            if (_isDataLoaded)
            {
                Commons.SpriteBatch.Begin();
                Commons.SpriteBatch.Draw(backGound, Commons.ScreenSize, Color.White);

                //Рисуем doska
                Commons.SpriteBatch.Draw(boardDown, new Rectangle((int)(42*size_ratio), (int)(58*size_ratio), (int)(708 * size_ratio), (int)(422 * size_ratio)), Color.White);

                Commons.SpriteBatch.Draw(boardBlock, new Rectangle((int)(126 * size_ratio), (int)(92 * size_ratio), (int)(545 * size_ratio), (int)(360 * size_ratio)), Color.White);

                l.Draw(gameTime, Commons.SpriteBatch);
                timeLogo.Draw(Commons.SpriteBatch);
                arrowAnim.Draw(Commons.SpriteBatch, gameTime);
               
                Commons.SpriteBatch.End();

                
                gm.Draw(gameTime);
            }
            else
            {
                Commons.SpriteBatch.Begin();
                loadAnimation.Draw(Commons.SpriteBatch, gameTime);
                Commons.SpriteBatch.End();
            }
            
            base.Draw(gameTime);
        }
    }
}
