/*
 * Shows the main menu. A background thread builds the scene (background, tree, four animations and
 * sixteen clouds) and the GUI with play, info and sound buttons, and sets _isDataLoaded as its
 * last step. Until that flag turns true, Update and Draw only run the centred loading spinner on a
 * light-blue screen; after that they drive the GUI manager, the animations and the clouds. Layout
 * numbers are written for an 800-wide screen and multiplied by size_ratio. The play and info
 * buttons switch screens by name, and the sound button flips the audio manager's Enabled flag and
 * saves it to isolated storage.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PhantomEngine2D;
using PhantomEngine2D.BaseObjects;
using PhantomEngine2D.GUI;
using PhantomEngine2D.ScreenManager;
using System.Threading;
using System.IO;
using CydeZo;
using PhantomEngine2D.AudioManagers;


namespace MinionsPuzzleXNA.Screens.MainMenu
{
    class MainMenu : Screen
    {
        private Color myColor = new Color(162, 203, 236);
        /// <summary>
        /// The loading thread writes this and Update and Draw read it on the game thread. It is set
        /// as the loader's last step, so seeing true means every list, texture and the GUI manager
        /// are already assigned; volatile keeps that write from being moved ahead of them.
        /// </summary>
        volatile bool _isDataLoaded;

        /// <summary>
        /// Static, so every MainMenu instance shares the same sound check box; LoadTexture sets its
        /// images, size, handler and checked state.
        /// </summary>
        public static CheckBox musicBtn = new CheckBox();
        private GuiContainer globalContainer = new GuiContainer();
        private ContentButton runButton = new ContentButton();
        private ContentButton infBtn = new ContentButton();

        /// <summary>
        /// Screen width divided by 800, the width the layout coordinates are written for; every
        /// position and size in LoadTexture and Draw is multiplied by it, vertical values included.
        /// </summary>
        private float size_ratio;
        LoadObject loadAnimation;
        private Thread LoadDataThread;
        private GuiManager gm;

        List<Cloud> clouds;

        List<IBaseObject> animationsTree;
        List<IBaseObject> animationsPurleMass;
        List<IBaseObject> animHeroGreenUp;
        List<IBaseObject> animBlackMonster;

        private GraphicsDevice graphicsDevice;

        Texture2D backGound;
        Texture2D textGameName;
        Texture2D green;
        Texture2D blackMonster;

        Texture2D beta;
        Texture2D treeBody;

        AudioManager audioManager;

        public MainMenu(GraphicsDevice graphicsDevice)
            : base("MainMenu")
        {
            this.graphicsDevice = graphicsDevice;
            audioManager = (AudioManager)Commons.Game.Services.GetService(typeof(IAudioManager));
            _isDataLoaded = false;
            // Puts the 59x59 spinner at the screen centre: on an 800x480 screen it goes to (371,
            // 211), 29 being half of 59 rounded down.
            loadAnimation = new LoadObject(Commons.ScreenSize.Width / 2 - 29, Commons.ScreenSize.Height / 2 - 29, ContentData.LoadingData_Tex, 59, 59);
            loadAnimation.fps = 15;
        }

        public override bool Initialize()
        {
            try
            {
                // Any exception from this call is swallowed so the menu still initialises.
                Activity1.AddsPause();
            }
            catch (Exception)
            {
            }

            // For a 1280-wide screen this gives 1.6, so a cloud becomes 200x40 and the play button
            // 128x128.
            size_ratio = Commons.ScreenSize.Width / 800f;

            // Loading happens once; later calls made after the flag is set go straight to the base
            // call and reuse the loaded scene.
            if (!_isDataLoaded)
            {
                // The work runs off the game thread so the spinner keeps animating while content
                // loads.
                this.LoadDataThread = new Thread(new ThreadStart(() =>
                {
                    LoadTexture();

                    clouds = new List<Cloud>();

                    // First band: cloud1 to cloud8 at a random x across the screen and a random y
                    // from Height/8 up to but not including Height/4, for example 60 to 119 on a
                    // 480-high screen.
                    for (int i = 1; i <= 8; i++)
                    {
                        Cloud newCloud = new Cloud(Commons.r.Next(Commons.ScreenSize.Width) + Commons.ScreenSize.Left, Commons.r.Next(Commons.ScreenSize.Height / 8, Commons.ScreenSize.Height / 4) + Commons.ScreenSize.Top,
                            new[] { Commons.Content.Load<Texture2D>("Screen/MenuScreen/MainCategory/Cloud/cloud" + i) }, (int)(125f * size_ratio), (int)(25f * size_ratio));
                        clouds.Add(newCloud);
                    }

                    // Second band reuses the same eight textures lower down, with y from Height/4
                    // up to but not including Height/2.5, for example 120 to 191 on a 480-high
                    // screen.
                    for (int i = 1; i <= 8; i++)
                    {
                        Cloud newCloud = new Cloud(Commons.r.Next(Commons.ScreenSize.Width) + Commons.ScreenSize.Left, Commons.r.Next(Commons.ScreenSize.Height / 4, (int)(Commons.ScreenSize.Height / 2.5f)) + Commons.ScreenSize.Top,
                            new[] { Commons.Content.Load<Texture2D>("Screen/MenuScreen/MainCategory/Cloud/cloud" + i) }, (int)(125f * size_ratio), (int)(25f * size_ratio));
                        clouds.Add(newCloud);
                    }

                    // Set only after both cloud bands exist, because Update and Draw iterate
                    // clouds as soon as this is true.
                    _isDataLoaded = true;
                }));
                this.LoadDataThread.Start();
            }

            return base.Initialize();
        }

        /// <summary>
        /// Runs on the loading thread before the clouds are made. It builds each animation list
        /// with one scaled AnimationWithInterval, loads the static textures, and puts the three
        /// buttons into one container that becomes the GUI manager's root. It needs size_ratio,
        /// which Initialize sets before starting the thread.
        /// </summary>
        void LoadTexture()
        {
            animationsTree = new List<IBaseObject>();

            AnimationWithInterval animTree = new AnimationWithInterval((int)(100 * size_ratio), (int)(251 * size_ratio), ContentData.treeAnim, (int)(79 * size_ratio), (int)(26 * size_ratio));
            animTree.Interval = 5000;
            animationsTree.Add(animTree);

            animationsPurleMass = new List<IBaseObject>();

            AnimationWithInterval purpleMassAnim = new AnimationWithInterval((int)(200 * size_ratio), (int)(308 * size_ratio), ContentData.AnimLeft, (int)(90 * size_ratio), (int)(100 * size_ratio));

            purpleMassAnim.Interval =  10000;
            animationsPurleMass.Add(purpleMassAnim);

            animHeroGreenUp = new List<IBaseObject>();
            AnimationWithInterval heroGreenUpAnim = new AnimationWithInterval((int)(680 * size_ratio), (int)(303 * size_ratio), ContentData.AnimUp, (int)(90 * size_ratio), (int)(110 * size_ratio));
            heroGreenUpAnim.Interval = 9000;
            animHeroGreenUp.Add(heroGreenUpAnim);

            animBlackMonster = new List<IBaseObject>();
            AnimationWithInterval blackMonsterAnim = new AnimationWithInterval((int)(475 * size_ratio), (int)(426 * size_ratio), ContentData.AnimClip, (int)(63 * size_ratio), (int)(32 * size_ratio));
            blackMonsterAnim.Interval = 5000;
            animBlackMonster.Add(blackMonsterAnim);

            gm = new GuiManager(graphicsDevice, Commons.ScreenSize);

            backGound = Commons.Content.Load<Texture2D>("Screen/MenuScreen/MainCategory/BackGroundMainScreen");

            treeBody = Commons.Content.Load<Texture2D>("Screen/MenuScreen/MainCategory/treeBody");
            textGameName = Commons.Content.Load<Texture2D>("Screen/MenuScreen/MainCategory/TextNameGame");
            green = Commons.Content.Load<Texture2D>("Screen/MenuScreen/MainCategory/green");
            blackMonster = Commons.Content.Load<Texture2D>("Screen/MenuScreen/MainCategory/blackMonster");

            musicBtn.CheckedDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/MenuScreen/MainCategory/SoundMainScreenClick"));
            musicBtn.UncheckedDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/MenuScreen/MainCategory/SoundMainScreen"));
            musicBtn.HAlignment = GuiAlignment.Near;
            musicBtn.VAlignment = GuiAlignment.Far;
            musicBtn.Width = (int)(50 * size_ratio);
            musicBtn.Height = (int)(50 * size_ratio);
            musicBtn.MarginHoriz = (int)(5 * size_ratio);
            musicBtn.MarginVert = (int)(5 * size_ratio);

            musicBtn.Click += new EventHandler(musicBtn_Click);
            // Starts the check box in step with the current audio state so its image matches
            // whether sound is on.
            musicBtn.IsChecked = audioManager.Enabled;

            runButton.NormalDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/MenuScreen/MainCategory/PlayMainScreen"));
            runButton.ClickedDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/MenuScreen/MainCategory/PlayMainScreenClick"));
            runButton.Width = (int)(80 * size_ratio);
            runButton.Height = (int)(80 * size_ratio);
            runButton.HAlignment = GuiAlignment.Center;
            runButton.VAlignment = GuiAlignment.Center;
            runButton.Click += new EventHandler(runButton_Click);

            infBtn.NormalDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/MenuScreen/MainCategory/InfMainScreen"));
            infBtn.ClickedDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/MenuScreen/MainCategory/InfMainScreenClick"));
            infBtn.Width = (int)(50 * size_ratio);
            infBtn.Height = (int)(50 * size_ratio);
            infBtn.HAlignment = GuiAlignment.Far;
            infBtn.VAlignment = GuiAlignment.Far;
            infBtn.MarginHoriz = (int)(5 * size_ratio);
            infBtn.MarginVert = (int)(5 * size_ratio);
            infBtn.Click += new EventHandler(infBtn_Click);

            // The container stretches over the whole screen, so each button's Near, Center or Far
            // alignment and its scaled margins are measured against the full screen.
            globalContainer.VAlignment = GuiAlignment.Stretch;
            globalContainer.HAlignment = GuiAlignment.Stretch;
            globalContainer.AddElement(musicBtn);
            globalContainer.AddElement(runButton);
            globalContainer.AddElement(infBtn);

            gm.RootElement = globalContainer;
        }

        void infBtn_Click(object sender, EventArgs e)
        {
            audioManager.PlaySound("playBtn");
            ScreenManager.ActivateScreenByName("InformationScreen");
        }

        /// <summary>
        /// Flips the audio manager's Enabled flag and saves the new value to audio.sav. It opens
        /// the file if it exists and creates it otherwise; both branches write the same record.
        /// </summary>
        void musicBtn_Click(object sender, EventArgs e)
        {
            using IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            if (store.FileExists("audio.sav"))
            {
                using (IsolatedStorageFileStream _fStream = store.OpenFile("audio.sav", FileMode.Open))
                {
                    // The record is the bool (one byte) followed by two floats of 1, nine bytes in
                    // all, written from the start so an existing record is overwritten in place.
                    _fStream.Position = 0;
                    using (BinaryWriter _bWriter = new BinaryWriter(_fStream))
                    {
                        // The toggle happens only after the file is open, so a storage failure
                        // leaves the setting unchanged.
                        audioManager.Enabled = !audioManager.Enabled;
                        _bWriter.Write(audioManager.Enabled);
                        _bWriter.Write(1f);
                        _bWriter.Write(1f);
                    }
                }
            }
            else
            {
                using (IsolatedStorageFileStream _fStream = store.CreateFile("audio.sav"))
                {
                    _fStream.Position = 0;
                    using (BinaryWriter _bWriter = new BinaryWriter(_fStream))
                    {
                        audioManager.Enabled = !audioManager.Enabled;
                        _bWriter.Write(audioManager.Enabled);
                        _bWriter.Write(1f);
                        _bWriter.Write(1f);
                    }
                }
            }
        }

        void runButton_Click(object sender, EventArgs e)
        {
            audioManager.PlaySound("playBtn");
            ScreenManager.ActivateScreenByName("CategoryScreen");
        }

        /// <summary>
        /// Before loading finishes only the spinner advances; after that the GUI manager updates
        /// first, then the animations and clouds.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (_isDataLoaded)
            {
                gm.Update(gameTime);
                foreach (IBaseObject animation in animationsTree)
                {
                    animation.Update(gameTime);
                }

                foreach (IBaseObject animation in animationsPurleMass)
                {
                    animation.Update(gameTime);
                }

                foreach (IBaseObject animation in animHeroGreenUp)
                {
                    animation.Update(gameTime);
                }

                foreach (IBaseObject animation in animBlackMonster)
                {
                    animation.Update(gameTime);
                }

                foreach (Cloud cloud in clouds)
                {
                    cloud.Update(gameTime);
                }
            }
            else
            {
                loadAnimation.Update(gameTime);
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // This colour fills the screen behind the spinner while loading and behind the
            // background afterwards.
            Commons.GraphicsDevice.Clear(myColor);
            if (_isDataLoaded)
            {
                Commons.SpriteBatch.Begin();
                // The batch draws in call order, so each later item lands over earlier ones:
                // background, clouds, tree body, animations, title, then the green strip covering
                // scaled y 128 to 434.
                Commons.SpriteBatch.Draw(backGound, Commons.ScreenSize, Color.White);
                //-----Clouds-----
                foreach (Cloud cloud in clouds)
                {
                    cloud.Draw(Commons.SpriteBatch, gameTime);
                }

                //-----Tree-----
                Commons.SpriteBatch.Draw(treeBody, new Rectangle((int)(70 * size_ratio), (int)(150 * size_ratio), (int)(134 * size_ratio), (int)(263 * size_ratio)), Color.White);
                //----Anim----
                foreach (IBaseObject animation in animationsTree)
                {
                    animation.Draw(Commons.SpriteBatch, gameTime);
                }

                foreach (IBaseObject animation in animationsPurleMass)
                {
                    animation.Draw(Commons.SpriteBatch, gameTime);
                }

                foreach (IBaseObject animation in animHeroGreenUp)
                {
                    animation.Draw(Commons.SpriteBatch, gameTime);
                }

                foreach (IBaseObject animation in animBlackMonster)
                {
                    animation.Draw(Commons.SpriteBatch, gameTime);
                }

                Commons.SpriteBatch.Draw(textGameName, new Rectangle((int)(200 * size_ratio), (int)(45 * size_ratio), (int)(400 * size_ratio), (int)(80 * size_ratio)), Color.White);
                Commons.SpriteBatch.Draw(green, new Rectangle(0, (int)(128 * size_ratio), (int)(800 * size_ratio), (int)(306 * size_ratio)), Color.White);

                Commons.SpriteBatch.End();

                // Called after End, so the scene batch is closed and the buttons are drawn over
                // the whole scene.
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
