/*
 * Hosts the game: the constructor sets up full-screen landscape graphics and an audio manager that
 * is registered both as the IAudioManager service and as a game component. Initialize restores the
 * saved music on/off flag from isolated storage. LoadContent then fills static holders with the
 * device, textures and sounds, and registers every screen, starting on "LogosScreen". Each frame
 * while the window is active, the back button exits, and input and screens update. Screens draw
 * into a fixed 800×480 render target, which is stretched and letterboxed onto the real back
 * buffer. ResetViewport computes that fitted rectangle and gives the input manager the matching
 * offsets and scale.
 */
using System;
using System.IO.IsolatedStorage;
using System.IO;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using PhantomEngine2D.ScreenManager;
using PhantomEngine2D.AudioManagers;
using PhantomEngine2D.InputManagers;
using PhantomEngine2D.Helpers;

using MinionsPuzzleXNA;
using MinionsPuzzleXNA.Screens.MainMenu;
using MinionsPuzzleXNA.Screens.CategoryScreen;
using MinionsPuzzleXNA.Screens.LevelScreen;
using MinionsPuzzleXNA.Screens.GameScreen;
using MinionsPuzzleXNA.Screens.FinishScreen;
using MinionsPuzzleXNA.Screens.InformationScreen;
using MinionsPuzzleLevelLib;
using MinionsPuzzleXNA.Screens.LogosScreen;
namespace CydeZo
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Game
    {
        /// <summary>
        /// Off-screen 800×480 surface that every screen draws into; Draw stretches it onto
        /// virtualscreen.
        /// </summary>
        RenderTarget2D rt;
        /// <summary>
        /// Computed in Initialize, which runs before ResetViewport assigns Commons.ScreenSize.
        /// </summary>
        float size_ratio;
        AudioManager audioManager;
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        SpriteFont font;
        /// <summary>
        /// Letterboxed area of the real back buffer that receives rt, in real pixels, centred by
        /// ResetViewport.
        /// </summary>
        Rectangle virtualscreen;
        int realscreenwidth, realscreenheight;

        public Game1()
        {
            // Created in the constructor so that the full-screen and orientation settings below
            // take effect when the device is created.
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            graphics.IsFullScreen = true;
            graphics.SupportedOrientations = DisplayOrientation.LandscapeLeft | DisplayOrientation.LandscapeRight;

            // Every sound call in this class goes through this one manager; changing its Enabled
            // flag raises EnabledChanged.
            audioManager = new AudioManager(this, Content.RootDirectory);
            audioManager.EnabledChanged += new EventHandler<EventArgs>(audioManager_EnabledChanged);

            Services.AddService(typeof(IAudioManager), audioManager);
            Components.Add(audioManager);
        }
        /// <summary>
        /// Runs whenever audio is switched on or off: switching on restarts "bgmusic", and either
        /// way the main-menu music button is updated to match.
        /// </summary>
        void audioManager_EnabledChanged(object sender, EventArgs e)
        {
            AudioManager manager = (AudioManager)sender;
            if (manager.Enabled)
            {
                audioManager.PlaySong("bgmusic", true);
            }
            // The button is static and stays null until MainMenu builds it, so a change made
            // before then, such as the one in Initialize, must skip it.
            if (MainMenu.musicBtn != null) MainMenu.musicBtn.IsChecked = manager.Enabled;
        }
        protected override void Initialize()
        {
            size_ratio = Commons.ScreenSize.Width / 800f;
            InputManager.Initialize();

            using IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();

            // audio.sav holds a single Boolean, the audio-enabled flag; without the file the
            // manager keeps its default state.
            if (store.FileExists("audio.sav"))
            {
                using (IsolatedStorageFileStream stream = store.OpenFile("audio.sav", FileMode.Open))
                {
                    using (BinaryReader reader = new BinaryReader(stream))
                    {
                        audioManager.Enabled = reader.ReadBoolean();
                    }
                }
            }

            // base.Initialize initialises the components and then calls LoadContent, so everything
            // above runs before any content is loaded.
            base.Initialize();
        }






        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(this.GraphicsDevice);
            // The game always renders at 800×480 whatever the device resolution; only Draw maps it
            // to real pixels.
            rt = new RenderTarget2D(graphics.GraphicsDevice, 800, 480, false,SurfaceFormat.Color,DepthFormat.None,0,RenderTargetUsage.PlatformContents);
            // These static Commons fields give screens shared access to the game, content, device
            // and a second SpriteBatch, which Draw uses for the final stretch.
            Commons.Game = this;
            Commons.Content = Content;
            Commons.GraphicsDevice = graphics.GraphicsDevice;
            Commons.SpriteBatch = new SpriteBatch(graphics.GraphicsDevice);
            Commons.GraphicsDeviceManager = graphics;

            // Must come after Commons.GraphicsDeviceManager is assigned, because it reads the
            // preferred back-buffer size from it.
            ResetViewport();

            // AnimationLoader builds a frame array from a path prefix and a frame count: 10 frames
            // here and 36 for each portal.
            ContentData.LoadingData_Tex = AnimationLoader.Load(Commons.Content, "Screen/LoadScreen/LoadAnimation/upload_", 10);
            ContentData.cloud = Content.Load<Texture2D>("Screen/MenuScreen/MainCategory/Cloud/cloud1");
            TexturesContaner.M1 = Content.Load<Texture2D>("Screen/GameScreen/MainCategory/heroGreen/greenHero");
            TexturesContaner.M2 = Content.Load<Texture2D>("Screen/GameScreen/MainCategory/heroPurple/heroPurple");
            TexturesContaner.M3 = Content.Load<Texture2D>("Screen/GameScreen/MainCategory/heroBlue/HeroBlue");
            TexturesContaner.p1 = AnimationLoader.Load(Commons.Content, "Screen/GameScreen/MainCategory/Portals/PortalBlue/Portal_", 36);
            TexturesContaner.p2 = AnimationLoader.Load(Commons.Content, "Screen/GameScreen/MainCategory/Portals/PortalRed/Portal_", 36);
            // p3 loads the same PortalBlue frames as p1.
            TexturesContaner.p3 = AnimationLoader.Load(Commons.Content, "Screen/GameScreen/MainCategory/Portals/PortalBlue/Portal_", 36);
            TexturesContaner.r1 = Content.Load<Texture2D>("Screen/GameScreen/MainCategory/right");
            TexturesContaner.r2 = Content.Load<Texture2D>("Screen/GameScreen/MainCategory/left");
            TexturesContaner.shl = Content.Load<Texture2D>("shl");
            TexturesContaner.shr = Content.Load<Texture2D>("shr");
            TexturesContaner.s1 = Content.Load<Texture2D>("Screen/GameScreen/MainCategory/stone");
            ContentData.PreLoadTextures();


            // Every screen is registered first; one is then activated by its name, and
            // ScreenManager.Initialize runs only after that.
            ScreenManager.AddScreen(new MainMenu(Commons.GraphicsDevice));
            ScreenManager.AddScreen(new CategoryScreen(Commons.GraphicsDevice));
            ScreenManager.AddScreen(new LevelScreen(Commons.GraphicsDevice));
            ScreenManager.AddScreen(new GameScreen(Commons.GraphicsDevice));
            ScreenManager.AddScreen(new FinishScreen(Commons.GraphicsDevice));
            ScreenManager.AddScreen(new InformationScreen(Commons.GraphicsDevice));
            ScreenManager.AddScreen(new LogosScreen(Commons.GraphicsDevice));
            ScreenManager.ActivateScreenByName("LogosScreen");
            ScreenManager.Initialize();
            LoadSounds();
            font = MinionsPuzzleXNA.Commons.Content.Load<SpriteFont>("fonts/font");
        }
        /// <summary>
        /// Worked example for a 1024×768 back buffer: height-fitted width 768·800/480 = 1280 is
        /// more than 1024, so the code fits the width instead, giving 1024×614 with ratio 800/1024
        /// = 0.78125, shifty (768−614)/2 = 77 and shiftx 0. For 1280×720: width 1200 fits, ratio
        /// 480/720 ≈ 0.667, shiftx 40.
        /// </summary>
        void ResetViewport()
        {
            // Design size is fixed; the real size lives only in realscreenwidth/realscreenheight.
            Commons.ScreenSize = new Rectangle(0, 0, 800, 480);
            realscreenheight = Commons.GraphicsDeviceManager.PreferredBackBufferHeight;
            realscreenwidth = Commons.GraphicsDeviceManager.PreferredBackBufferWidth;
            // First try to fill the full height, keeping the 800:480 aspect.
            virtualscreen = new Rectangle(0, 0, (int)(realscreenheight * 800.0 / 480.0), realscreenheight);
            double ratio = 480.0 / realscreenheight;
            // If the result is too wide for the screen, fit the width instead and let the height
            // shrink.
            if (realscreenwidth < virtualscreen.Width)
            {
                virtualscreen = new Rectangle(0, 0, realscreenwidth, (int)(realscreenwidth * 480.0 / 800.0));
                ratio = 800.0 / realscreenwidth;
            }
            // Centres the image; integer division drops an odd leftover pixel.
            int shifty = (realscreenheight - virtualscreen.Height) / 2;
            int shiftx = (realscreenwidth - virtualscreen.Width) / 2;
            virtualscreen.Y = shifty;
            virtualscreen.X = shiftx;
            // The input manager receives the same offsets and scale factor so that touch positions
            // line up with the letterboxed image.
            InputManager.shifty = shifty;
            InputManager.shiftx = shiftx;
            InputManager.resize = ratio;
        }
        void LoadSounds()
        {
            // Songs and sounds are stored under the keys given first, and other code plays them by
            // key; some keys differ from their asset names, such as "clickIsland" for "Sounds/k".
            audioManager.LoadSong("bgmusic", "Sounds/backgoundSound");
            audioManager.LoadSong("bgmusic2", "Sounds/backgoundSound2");
            audioManager.PlaySong("bgmusic");
            audioManager.MusicVolume = 0.7f;
            audioManager.LoadSound("clickCategory", "Sounds/clickCategory");
            audioManager.LoadSound("clickLevel", "Sounds/clickLevel");
            audioManager.LoadSound("leftRightLevel", "Sounds/leftFirhtLevel");
            audioManager.LoadSound("leftRightcategory", "Sounds/leftRightcategory");
            audioManager.LoadSound("moveHero", "Sounds/moveHero");
            audioManager.LoadSound("playBtn", "Sounds/playBtn");

            audioManager.LoadSound("collisionHero", "Sounds/collisionHero");
            audioManager.LoadSound("portals", "Sounds/portals");
            audioManager.LoadSound("rotate90", "Sounds/rotate90");
            audioManager.LoadSound("stone", "Sounds/stone");
            audioManager.LoadSound("winner", "Sounds/winner");
            audioManager.LoadSound("winnerRecords", "Sounds/winnerRecords");
            audioManager.LoadSound("clickBack", "Sounds/clickBack");

            audioManager.LoadSound("clickIsland", "Sounds/k");

            audioManager.LoadSound("tada", "Sounds/tada");
            audioManager.LoadSound("game_over_1", "Sounds/game_over_1");
            audioManager.SoundVolume = 1f;
        }
        protected override void UnloadContent()
        {

        }
        protected override void Update(GameTime gameTime)
        {
            // While the window is inactive, input and screens stop updating, but base.Update still
            // runs so components such as the audio manager keep updating.
            if (this.IsActive)
            {
                // Pressing the gamepad Back button exits from whichever screen is showing.
                if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                {
                    Exit();
                }

                // Input is updated before screens so that each screen sees this frame's input
                // state.
                InputManager.Update(gameTime);

                ScreenManager.Update(gameTime);
            }

            base.Update(gameTime);
        }
        protected override void Draw(GameTime gameTime)
        { 
            if (this.IsActive)
            {
                // First pass: screens draw into rt in 800×480 design coordinates.
                graphics.GraphicsDevice.SetRenderTarget(rt);
                GraphicsDevice.Clear(Color.CornflowerBlue);
                ScreenManager.Draw(gameTime);

                // Second pass: switch back to the back buffer and clear it to black so the
                // letterbox bars are black, then stretch rt into virtualscreen, drawn with opaque
                // blending and clamped anisotropic sampling.
                graphics.GraphicsDevice.SetRenderTarget(null);
                GraphicsDevice.Clear(Color.Black);
                Commons.SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque, SamplerState.AnisotropicClamp, DepthStencilState.Default, RasterizerState.CullNone);
                Commons.SpriteBatch.Draw(rt, virtualscreen, Color.White);
                Commons.SpriteBatch.End();
                
            }
            base.Draw(gameTime);
            
        }
    }
}
