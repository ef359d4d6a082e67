/*
 * Shows one level category at a time as a tappable island, with back, left and right buttons to
 * page through categories and counters for category position and opened levels. The first
 * Initialize starts a worker thread that loads content, builds the GUI tree and fills the current
 * category, then sets the volatile _isDataLoaded flag. Until then Update and Draw only run a
 * loading spinner. ShowCategory is shared by startup and the arrow handlers: it rereads the saved
 * lists, rebuilds the island button and animations for categoryShift and sets arrow visibility.
 * Tapping the island stores its Tag in Commons.selectedCateg and opens LevelScreen.
 */
namespace MinionsPuzzleXNA.Screens.CategoryScreen
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PhantomEngine2D.BaseObjects;
    using PhantomEngine2D.GUI;
    using PhantomEngine2D.ScreenManager;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Content;
    using System.Threading;
    using MinionsPuzzleXNA.Screens.LevelScreen;
    using PhantomEngine2D.InputManagers;
    using PhantomEngine2D.AudioManagers;
    using MinionsPuzzleXNA.savers;
    #endregion

    class CategoryScreen : Screen
    {
        #region Fields

        /// <summary>
        /// Number of categories built per page; with 1 the loop in ShowCategory builds a single
        /// island, so categBtn and animation always describe just one category.
        /// </summary>
        private const int numCategToShow = 1;
        /// <summary>
        /// Holds the portal animation that only the third category (shift 2) adds; ShowCategory
        /// clears it on every call so the portal goes away when paging elsewhere.
        /// </summary>
        private List<IBaseObject> island3PortalTextures = new List<IBaseObject>();
        private Texture2D island1Texture;
        private Texture2D island2Texture;
        private Texture2D island3Texture;
        private Texture2D island4Texture;
        private List<IBaseObject> animations;
        /// <summary>
        /// Screen width divided by 800; every hard-coded position and size is authored for an
        /// 800-wide layout and multiplied by this, e.g. a 1280-wide screen gives 1.6, so an x of
        /// 275 becomes 440.
        /// </summary>
        private float size_ratio;
        /// <summary>
        /// GetLevelsDatsList supplies the category list, and ReadDatFile(i) the level data for
        /// category index i.
        /// </summary>
        private Loader loader = new Loader();
        /// <summary>
        /// ShowCategory checks this loader's list for a category index before reading that index's
        /// saved results.
        /// </summary>
        private ResLoader resLoader = new ResLoader();
        
        private GuiManager gm;
        private GraphicsDevice graphicsDevice;

        private CategoryButton2 categBtn;
        private AnimationWithInterval animation;
        private AnimationWithInterval animationPortal;
        LoadObject loadAnimation;
        private Thread LoadDataThread;

        /// <summary>
        /// Rebuilt by each ShowCategory call; its Count bounds categoryShift and its entries become
        /// the island button's Tag.
        /// </summary>
        List<Int32> categoryList;
        List<Int32> categoryResList;

        Texture2D backGound;
        Texture2D blueSmoke;
        Texture2D flagUp;
        Texture2D flagDown;
        Color myColor = new Color(162,203,236);

        /// <summary>
        /// Index of the category being shown; the arrow handlers keep it in 0..Count-1 and
        /// ShowCategory resets it to 0 if the list has fewer entries.
        /// </summary>
        private int categoryShift;

        #endregion

        public CategoryScreen(GraphicsDevice graphicsDevice) : base("CategoryScreen")
        {
           
            this.graphicsDevice = graphicsDevice;

            // Fetched from the game services once here; every click handler and the island tap
            // play sounds through it.
            audioManager = (AudioManager)Commons.Game.Services.GetService(typeof(IAudioManager));
            _isDataLoaded = false;
            // A 59x59 spinner; subtracting 29, about half its size, puts its middle at the screen
            // centre.
            loadAnimation = new LoadObject(Commons.ScreenSize.Width / 2 - 29, Commons.ScreenSize.Height / 2 - 29, 
                   ContentData.LoadingData_Tex, 59, 59);
            loadAnimation.fps = 15;
        }

        public override bool Initialize()
        {
            // Ad pausing is attempted on each activation; any exception is swallowed so a failure
            // there never stops the screen from initializing.
            try
            {
                CydeZo.Activity1.AddsPause();
            }
            catch (Exception) { }

            // Recomputed on every activation before any layout code uses it.
            size_ratio = ((float)Commons.ScreenSize.Width) / 800;
            // Content and GUI are built only the first time; later activations just refresh the
            // shown category on the calling thread.
            if (!_isDataLoaded)
            {
                // The steps must run in this order: ShowCategory needs the island textures and
                // buttons created by LoadTexture, and the flag is set last so Update and Draw
                // never touch half-built state.
                LoadDataThread = new Thread(() =>
                {
                    LoadTexture();
                    ShowCategory(); 
                    leftBtnCateg.IsVisible = false;
                    _isDataLoaded = true;
                });
                // Initialize returns right away; the screen shows the spinner until the thread
                // sets _isDataLoaded.
                LoadDataThread.Start();
            }
            else
            {
                ShowCategory();
            }
            return base.Initialize();
        }

        private void LoadTexture()
        {
            // A new GuiManager is created on each call; its root element is assigned at the end,
            // once the containers are filled.
            gm = new GuiManager(graphicsDevice, Commons.ScreenSize);

            if (!isLoadTexture)
            {
                island1Texture = Commons.Content.Load<Texture2D>("Screen/CategoryScreen/MainCategory/Category1/islandCategory1");
                island2Texture = Commons.Content.Load<Texture2D>("Screen/CategoryScreen/MainCategory/Category2/islandCategory2");
                island3Texture = Commons.Content.Load<Texture2D>("Screen/CategoryScreen/MainCategory/Category3/islandCategory3");
                island4Texture = Commons.Content.Load<Texture2D>("Screen/CategoryScreen/MainCategory/Category4/islandCategory4");

                // Three decorative islands drawn behind the blue smoke; each takes a position and
                // a size in 800-wide units scaled by size_ratio.
                animations = new List<IBaseObject>();
                AnimationShakeable tmpAnimSh = new AnimationShakeable((int)(100 * size_ratio), (int)(100 * size_ratio), new Texture2D[] {
                   Commons.Content.Load<Texture2D>("Screen/CategoryScreen/MainCategory/islandFirst")},
                        (int)(100 * size_ratio), (int)(100 * size_ratio));
                animations.Add(tmpAnimSh);
                AnimationShakeable tmpAnimSh2 = new AnimationShakeable((int)(160 * size_ratio), (int)(350 * size_ratio), new Texture2D[] {
                   Commons.Content.Load<Texture2D>("Screen/CategoryScreen/MainCategory/islandSecond")},
                        (int)(100 * size_ratio), (int)(104 * size_ratio));
                animations.Add(tmpAnimSh2);
                AnimationShakeable tmpAnimSh3 = new AnimationShakeable((int)(630 * size_ratio), (int)(330 * size_ratio), new Texture2D[] {
                   Commons.Content.Load<Texture2D>("Screen/CategoryScreen/MainCategory/islandThirth")},
                        (int)(120 * size_ratio), (int)(100 * size_ratio));
                animations.Add(tmpAnimSh3);

                _font = Commons.Content.Load<SpriteFont>("fonts/font");
                _smallfont = Commons.Content.Load<SpriteFont>("fonts/SmallFont");
                backGound = Commons.Content.Load<Texture2D>("Screen/CategoryScreen/MainCategory/backGroundCategoryScreen");
                blueSmoke = Commons.Content.Load<Texture2D>("Screen/CategoryScreen/MainCategory/blueSmoke");
                flagUp = Commons.Content.Load<Texture2D>("Screen/CategoryScreen/MainCategory/flagUp");
                flagDown = Commons.Content.Load<Texture2D>("Screen/CategoryScreen/MainCategory/flagDown");
           
          
                // Back button in the top-left corner, 20 units from each edge and 50 units square,
                // using the same texture for normal and pressed states.
                upBtnCateg.NormalDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/CategoryScreen/MainCategory/backBtn"));
                upBtnCateg.ClickedDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/CategoryScreen/MainCategory/backBtn"));
                upBtnCateg.HAlignment = GuiAlignment.Near;
                upBtnCateg.VAlignment = GuiAlignment.Near;
                upBtnCateg.MarginHoriz = (int)(20 * size_ratio);
                upBtnCateg.MarginVert = (int)(20 * size_ratio);
                upBtnCateg.Width = (int)(50 * size_ratio);
                upBtnCateg.Height = (int)(50 * size_ratio);
                upBtnCateg.Click += new EventHandler(upBtnCateg_Click);



                // Left and right arrows are vertically centred and pinned to opposite sides at a
                // 20-unit margin; both go into centerStack.
                leftBtnCateg.NormalDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/CategoryScreen/MainCategory/leftBtn"));
                leftBtnCateg.ClickedDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/CategoryScreen/MainCategory/leftBtn"));
                leftBtnCateg.HAlignment = GuiAlignment.Near;
                leftBtnCateg.VAlignment = GuiAlignment.Center;
                leftBtnCateg.MarginHoriz = (int)(20 * size_ratio);
                leftBtnCateg.MarginVert = (int)(0 * size_ratio);
                leftBtnCateg.Width = (int)(100 * size_ratio);
                leftBtnCateg.Height = (int)(80 * size_ratio);
                leftBtnCateg.Click += new EventHandler(leftBtnCateg_Click);

                rightBtnCateg.NormalDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/CategoryScreen/MainCategory/rightBtn"));
                rightBtnCateg.ClickedDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/CategoryScreen/MainCategory/rightBtn"));
                rightBtnCateg.HAlignment = GuiAlignment.Far;
                rightBtnCateg.VAlignment = GuiAlignment.Center;
                rightBtnCateg.MarginHoriz = (int)(20 * size_ratio);
                rightBtnCateg.MarginVert = (int)(0 * size_ratio);
                rightBtnCateg.Width = (int)(100 * size_ratio);
                rightBtnCateg.Height = (int)(80 * size_ratio);
                rightBtnCateg.Click += new EventHandler(rightBtnCateg_Click);



                // GUI tree: globalGuiContainer stretches over the screen and holds
                // topStackContainer (back button along the top) and centerStack (the arrows and wp
                // across the middle).
                topStackContainer.HAlignment = GuiAlignment.Stretch;
                topStackContainer.VAlignment = GuiAlignment.Near;

                topStackContainer.AddElement(upBtnCateg);

                centerStack.HAlignment = GuiAlignment.Stretch;
                centerStack.VAlignment = GuiAlignment.Center;

       

                centerStack.AddElement(leftBtnCateg);
                centerStack.AddElement(rightBtnCateg);
                
                wp.countEllWidth = 1;
                centerStack.AddElement(wp);

                globalGuiContainer.HAlignment = GuiAlignment.Stretch;
                globalGuiContainer.VAlignment = GuiAlignment.Stretch;
                globalGuiContainer.AddElement(topStackContainer);
                globalGuiContainer.AddElement(centerStack);
            }
            // Assigned outside the one-time block so the freshly created GuiManager always
            // receives the tree.
            gm.RootElement = globalGuiContainer;
        }


        GuiContainer globalGuiContainer = new GuiContainer();
        GuiContainer centerStack = new GuiContainer();//Таблица в центре экрана
        GuiContainer topStackContainer = new GuiContainer();//Таблица сверху экрана

        ContentButton upBtnCateg = new ContentButton();//кнопка назад
        ContentButton leftBtnCateg = new ContentButton();//кнопка крутить таблицу влево
        ContentButton rightBtnCateg = new ContentButton();//кнопка крутить таблицу вправо
        WrapPanel wp = new WrapPanel();//таблица внутри таблицы центральной

        /// <summary>
        /// Steps back one category and clamps at 0. The sound plays only while the arrow is
        /// visible, but the shift update and ShowCategory run either way, so a click at the first
        /// category just rebuilds it.
        /// </summary>
        void leftBtnCateg_Click(object sender, EventArgs e)
        {
            if(leftBtnCateg.IsVisible)
                audioManager.PlaySound("leftRightcategory");

            categoryShift -= 1;
            if (categoryShift < 0)
                categoryShift = 0;
            ShowCategory();
        }
        /// <summary>
        /// Moves forward one category unless that would reach categoryList.Count. For example, with
        /// 4 categories and shift 3, tmpShift 4 is rejected and shift stays 3. Both arrows are
        /// shown here, and ShowCategory then hides whichever end was reached.
        /// </summary>
        void rightBtnCateg_Click(object sender, EventArgs e)
        {
            
            if (rightBtnCateg.IsVisible)
                audioManager.PlaySound("leftRightcategory");

            leftBtnCateg.IsVisible = true;
            rightBtnCateg.IsVisible = true;

            int tmpShift = categoryShift + 1;
            
            if (tmpShift < categoryList.Count)
                categoryShift = tmpShift;

            ShowCategory();
        }
        /// <summary>
        /// Shows both arrows, then hides left at the first category and right at the last; with a
        /// single category both end up hidden.
        /// </summary>
        void left_right_buttons_activator()
        {
            leftBtnCateg.IsVisible = true;
            rightBtnCateg.IsVisible = true;

            if (categoryShift == 0)
                leftBtnCateg.IsVisible = false;

            if (categoryShift + 1 >= categoryList.Count)
                rightBtnCateg.IsVisible = false;
        }

        SpriteFont _font;
        SpriteFont _smallfont;
        /// <summary>
        /// Volatile because the loading thread writes it while Update and Draw read it on the game
        /// thread.
        /// </summary>
        private volatile bool _isDataLoaded;
        private bool isLoadTexture;
        /// <summary>
        /// Rebuilds the display for categoryShift: reloads both lists, counts total and starred
        /// levels for that category index, picks the island layout, and fills both counter strings.
        /// </summary>
        private void ShowCategory()//метод выводит кнопки категорий
        {
            // Cleared first so a portal from the third category is not kept after paging to
            // another one.
            island3PortalTextures.Clear();

            categoryList = loader.GetLevelsDatsList();
            categoryResList = resLoader.GetLevelsDatsList();
            // Wraps to the first category when the list now has fewer entries than the stored
            // shift.
            if (categoryShift >= categoryList.Count)
                categoryShift = 0;
            if (categoryList != null)
            {
                int levelsLeft;
                int levelsCount;
                // Covers indices from categoryShift through numCategToShow further; with
                // numCategToShow at 1 only index categoryShift is built.
                for (int i = categoryShift; i < numCategToShow + categoryShift; i++)
                {
                    if (i < categoryList.Count)
                    {
                        levelsLeft = 0;
                        // Total levels in this category, counted from the deserialized level list
                        // of dat file i.
                        levelsCount = loader.LevelsListSaverLoader.LoadFromMemoryStream(
                            loader.ReadDatFile(i)).Count;
                        
                        // Only categories with saved results get a count: levels that are not
                        // blocked and have at least one star.
                        if (categoryResList.Contains(i))
                        {
                            List<MinionsPuzzleXNA.savers.LevelResData> resList = resLoader.LevelsResListSaverLoader.LoadFromMemoryStream(resLoader.ReadDatFile(i));
                            levelsLeft = resList.Where((LevelResData i1) => { return !i1.IsBlockedLevel && i1.Stars > 0; }).Count();

                            resList = null;
                        }
                        // Forced to at least 1, so a category with no starred levels shows 1/12
                        // rather than 0/12.
                        if (levelsLeft == 0)
                            levelsLeft = 1;

                        // Layout is chosen by categoryShift, which equals i here since one
                        // category is shown. Cases 0 to 3 each place their own island texture and
                        // minion animation, and any later index reuses the second island's texture
                        // with a different animation spot.
                        switch (categoryShift)
                        {
                            case 0:
                                categBtn = new CategoryButton2(
                                 new Rectangle(Commons.ScreenSize.Left + (int)(275 * size_ratio), Commons.ScreenSize.Top + (int)(105 * size_ratio), (int)(295 * size_ratio), (int)(285 * size_ratio)),
                                 island1Texture);
                                animation = new AnimationWithInterval(Commons.ScreenSize.Left + (int)(370 * size_ratio), Commons.ScreenSize.Top + (int)(160 * size_ratio),
                                    ContentData.island1AnimationTextures,
                                (int)(80 * size_ratio), (int)(92 * size_ratio));
                                break;
                            case 1:
                                categBtn = new CategoryButton2(
                                  new Rectangle(Commons.ScreenSize.Left + (int)(270 * size_ratio), Commons.ScreenSize.Top + (int)(90 * size_ratio), (int)(260 * size_ratio), (int)(290 * size_ratio)),
                                 island2Texture);
                                animation = new AnimationWithInterval(Commons.ScreenSize.Left + (int)(355 * size_ratio), Commons.ScreenSize.Top + (int)(165 * size_ratio),
                                    ContentData.island2AnimationTextures,
                                (int)(80 * size_ratio), (int)(92 * size_ratio));
                                 break;
                            case 2:
                                categBtn = new CategoryButton2(
                                 new Rectangle(Commons.ScreenSize.Left + (int)(270 * size_ratio), Commons.ScreenSize.Top + (int)(150 * size_ratio), (int)(260 * size_ratio), (int)(230 * size_ratio)),
                                 island3Texture);
                                animation = new AnimationWithInterval(Commons.ScreenSize.Left + (int)(355 * size_ratio), Commons.ScreenSize.Top + (int)(165 * size_ratio),
                                    ContentData.island3AnimationTextures,
                                (int)(80 * size_ratio), (int)(92 * size_ratio));
                                // Only the third island gets the portal animation, with its
                                // Interval set to 0.
                                animationPortal = new AnimationWithInterval((int)(435 * size_ratio), (int)(160 * size_ratio), ContentData.PortalAnim, (int)(70 * size_ratio), (int)(90 * size_ratio));
                                animationPortal.Interval = 0;
                                island3PortalTextures.Add(animationPortal);
                                 break;
                            case 3:
                                categBtn = new CategoryButton2(
                                 new Rectangle(Commons.ScreenSize.Left + (int)(270 * size_ratio), Commons.ScreenSize.Top + (int)(180 * size_ratio), (int)(280 * size_ratio), (int)(200 * size_ratio)),
                                 island4Texture);
                                // The fourth island reuses the first island's animation frames at
                                // its own position.
                                animation = new AnimationWithInterval(Commons.ScreenSize.Left + (int)(410 * size_ratio), Commons.ScreenSize.Top + (int)(150 * size_ratio),
                                    ContentData.island1AnimationTextures,
                                (int)(80 * size_ratio), (int)(92 * size_ratio));
                                 break;
                            default:
                                categBtn = new CategoryButton2(
                                  new Rectangle(Commons.ScreenSize.Left + (int)(270 * size_ratio), Commons.ScreenSize.Top + (int)(90 * size_ratio), (int)(260 * size_ratio), (int)(290 * size_ratio)),
                                 island2Texture);
                                animation = new AnimationWithInterval(Commons.ScreenSize.Left + (int)(480 * size_ratio), Commons.ScreenSize.Top + (int)(130 * size_ratio),
                                    ContentData.island2AnimationTextures,
                                (int)(80 * size_ratio), (int)(92 * size_ratio));
                                break;
                        }
                        // Tag holds the category's entry from categoryList, not the index i;
                        // Update copies it into Commons.selectedCateg on a tap.
                        categBtn.Tag = categoryList[i];
                        // Opened-levels counter, e.g. 3 starred levels out of 12 gives 3/12.
                        tolalCategOpenLvlsText = levelsLeft.ToString() + "/" + levelsCount.ToString();
                    }
                }
            }
            // One-based category position, e.g. shift 2 of 4 categories gives 3/4.
            tolalCategText = (categoryShift + 1).ToString() + "/" + categoryList.Count.ToString();
            left_right_buttons_activator();
        }

        Color colorText = new Color(252, 222, 9);

        private string tolalCategText = " ";
        private string tolalCategOpenLvlsText = " ";
        /// <summary>
        /// Stores the sender's Tag as the selected category and switches to LevelScreen.
        /// </summary>
        private void tmpbtn_Click(object sender, EventArgs e)
        {
            Commons.selectedCateg = (Int32)((CategoryButton)sender).Tag;
            ScreenManager.ActivateScreenByName("LevelScreen");
        }

        private AudioManager audioManager;
        /// <summary>
        /// Handler for back button pressed.
        /// </summary>
        void upBtnCateg_Click(object sender, EventArgs e)
        {
            audioManager.PlaySound("clickBack");
            ScreenManager.ActivateScreenByName("MainMenu");
        }

        /// <summary>
        /// Update the GUI and any animations
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Before loading finishes only the spinner animates; gm, categBtn and the animation
            // lists are touched only after the worker sets the flag.
            if (_isDataLoaded)
            {
                gm.Update(gameTime);

                if (categBtn != null)
                {
                    categBtn.Update(gameTime);
                    // A press whose mouse position falls inside the island's rectangle selects
                    // that category.
                    if (InputManager.IsMouseDown)
                    {

                        Point tmpPoint = InputManager.MousePosition;
                        if (categBtn.Rectangle.Contains(tmpPoint))
                        {
                            audioManager.PlaySound("clickIsland");
                            // Choosing a different category resets LevelScreen's static
                            // LevelsShift to 0 so its list starts at the beginning; reselecting
                            // the same category keeps the previous position.
                            if (Commons.selectedCateg != (Int32)categBtn.Tag)
                            MinionsPuzzleXNA.Screens.LevelScreen.LevelScreen.LevelsShift = 0;
                           Commons.selectedCateg = (Int32)categBtn.Tag;
                            ScreenManager.ActivateScreenByName("LevelScreen");
                        }
                    }
                }

                if (animation != null)
                    animation.Update(gameTime);
                if (island3PortalTextures != null)
                    foreach (IBaseObject item in island3PortalTextures)
                    {
                        item.Update(gameTime);
                    }
                foreach (IBaseObject item in animations)
                    item.Update(gameTime);
            }
            else
                loadAnimation.Update(gameTime);

            base.Update(gameTime);
        }

        #region Draw

        public override void Draw(GameTime gameTime)
        {
            // The clear colour shows behind the spinner while loading and under the full-screen
            // background afterwards.
            Commons.GraphicsDevice.Clear(myColor);
            if (_isDataLoaded)
            {
                Commons.SpriteBatch.Begin();
                // Draw order sets the layering: background, drifting islands, smoke overlay,
                // flags, counters, then the category island, portal and minion animation on top.
                Commons.SpriteBatch.Draw(backGound, Commons.ScreenSize, Color.White);
                foreach (IBaseObject item in animations)
                    item.Draw(Commons.SpriteBatch, gameTime);
                Commons.SpriteBatch.Draw(blueSmoke, Commons.ScreenSize, Color.White);
                Commons.SpriteBatch.Draw(flagUp,
                    new Rectangle((int)(260 * size_ratio), (int)(15 * size_ratio), (int)(271 * size_ratio), (int)(66 * size_ratio))
                    , Color.White);
                Commons.SpriteBatch.Draw(flagDown,
                    new Rectangle((int)(270 * size_ratio), (int)(395 * size_ratio), (int)(270 * size_ratio), (int)(65 * size_ratio))
                    , Color.White);

                // Category counter centred horizontally on the top flag, 12 units from the top.
                Vector2 size = _font.MeasureString(tolalCategText);
                Vector2 pos = Vector2.Zero;
                pos.X = Commons.ScreenSize.Center.X - size.X / 2;
                pos.Y = Commons.ScreenSize.Top + (int)(12 * size_ratio);
               
                Commons.SpriteBatch.DrawString(_font, tolalCategText, pos, colorText);
                // Opened-levels counter placed on the bottom flag, which spans 395 to 460 units
                // down, at 412 units.
                size = _font.MeasureString(tolalCategOpenLvlsText);
                pos = Vector2.Zero;
                pos.X = Commons.ScreenSize.Top + Commons.ScreenSize.Center.X - size.X / 2;
                pos.Y = (int)(412 * size_ratio);
                Commons.SpriteBatch.DrawString(_font, tolalCategOpenLvlsText, pos, colorText);

                if (categBtn != null)
                    categBtn.Draw(gameTime, Commons.SpriteBatch);
                if (island3PortalTextures != null)
                    foreach (IBaseObject item in island3PortalTextures)
                        item.Draw(Commons.SpriteBatch, gameTime);
                if (animation != null)
                    animation.Draw(Commons.SpriteBatch, gameTime);

                // The batch is ended before gm.Draw, so the GUI buttons are drawn after, and over,
                // the whole scene.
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

        #endregion

    }
}
