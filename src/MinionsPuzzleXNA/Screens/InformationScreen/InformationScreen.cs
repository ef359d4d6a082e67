/*
 * Shows the scrolling information text with a back button, loading its textures and GUI on a
 * background thread while a loading animation plays. Initialize computes the scale and starts the
 * loader. Until the loader sets _isDataLoaded, Update and Draw only touch the loading animation;
 * afterwards they drive the GUI manager and draw the background and text. The text rectangle
 * scrolls upward from the first Update on, whether or not loading has finished.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhantomEngine2D.AudioManagers;
using PhantomEngine2D.GUI;
using PhantomEngine2D.ScreenManager;
using System;
using System.Threading;

namespace MinionsPuzzleXNA.Screens.InformationScreen
{
    internal class InformationScreen : Screen
    {
        /// <summary>
        /// Written by the loader thread and read by Update and Draw on the game thread, so it is
        /// volatile. gm and the textures are only used once it is true.
        /// </summary>
        volatile bool _isDataLoaded;
        float size_ratio;
        LoadObject loadAnimation;

        Thread LoadDataThread;
        GuiManager gm;
        GraphicsDevice graphicsDevice;
        Texture2D backGound;
        Texture2D infText;
        AudioManager audioManager;
        GuiContainer globalContainer = new GuiContainer();
        ContentButton backButton = new ContentButton();
           

        Color myColor = new Color(162, 203, 236);
        Rectangle rectText = new Rectangle(0, 0, 0, 0);

        /// <summary>
        /// Scroll position is kept as a double so fractional steps add up; an int would lose each
        /// sub-pixel step per frame.
        /// </summary>
        double yshift;
        public InformationScreen(GraphicsDevice graphicsDevice)
            : base("InformationScreen")
        {
            this.graphicsDevice = graphicsDevice;
            audioManager = (AudioManager)Commons.Game.Services.GetService(typeof(IAudioManager));

            _isDataLoaded = false;
            // Centers the 59-pixel loading animation; on an 800-pixel-wide screen, X is 371.
            this.loadAnimation = new LoadObject(Commons.ScreenSize.Width / 2 - 29, Commons.ScreenSize.Height / 2 - 29, ContentData.LoadingData_Tex, 59, 59);
            this.loadAnimation.fps = 15;
        }
        public override bool Initialize()
        {
            // Layout is designed for an 800-pixel width. At 480 wide the ratio is 0.6, and the
            // text rectangle becomes 102, 288, 274 by 790.
            size_ratio = Commons.ScreenSize.Width / 800f;
            rectText = new Rectangle((int)(171 * size_ratio), (int)(480 * size_ratio), (int)(457 * size_ratio), (int)(1317 * size_ratio));
            yshift = rectText.Y;
            // The loader starts only if data is not loaded yet, so a later Initialize reuses the
            // loaded GUI. size_ratio must already be set here, because LoadTexture reads it.
            if (!_isDataLoaded)
            {
                this.LoadDataThread = new Thread(() =>
                    {
                        LoadTexture();
                        _isDataLoaded = true;
                    });
                LoadDataThread.Start();
            }
            return base.Initialize();
        }
        private void LoadTexture()
        {
            gm = new GuiManager(graphicsDevice, Commons.ScreenSize);

            //create controls
            backButton.NormalDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/InformationScreen/MainCategory/btnBack"));
            backButton.ClickedDrawable = new TextureDrawable(Commons.Content.Load<Texture2D>("Screen/InformationScreen/MainCategory/btnBack"));
            backButton.HAlignment = GuiAlignment.Near;
            backButton.VAlignment = GuiAlignment.Near;
            backButton.Width = (int)(50 * size_ratio);
            backButton.Height = (int)(50 * size_ratio);
            backButton.MarginHoriz = (int)(20 * size_ratio);
            backButton.MarginVert = (int)(20 * size_ratio);
            backButton.Click += backButton_Click;

            backGound = Commons.Content.Load<Texture2D>("Screen/InformationScreen/MainCategory/backgound");
            infText = Commons.Content.Load<Texture2D>("Screen/InformationScreen/MainCategory/InforationText");

            //create the root
            globalContainer.VAlignment = GuiAlignment.Stretch;
            globalContainer.HAlignment = GuiAlignment.Stretch;
            globalContainer.AddElement(backButton);
            gm.RootElement = globalContainer;
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            audioManager.PlaySound("clickBack");
            ScreenManager.ActivateScreenByName("MainMenu");
        }
        public override void Update(GameTime gameTime)
        {
            // Moves up 1 pixel per 20 ms, which is 50 pixels per second. Once the bottom passes
            // above the screen top, the text restarts just below the screen bottom.
            yshift -= gameTime.ElapsedGameTime.TotalMilliseconds / 20;
            rectText.Y = (int)yshift;
            if (rectText.Bottom < Commons.ScreenSize.Top)
            {
                yshift = Commons.ScreenSize.Top + Commons.ScreenSize.Height;
            }
            if (_isDataLoaded)
            {
                //Update loaded elements
                gm.Update(gameTime);
            }
            else
            {
                //Update animation
                loadAnimation.Update(gameTime);
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            Commons.GraphicsDevice.Clear(myColor);
            if (_isDataLoaded)
            {
                //Draw loaded elements
                Commons.SpriteBatch.Begin();
                    // The background stretches over the whole screen, and the text is drawn after
                    // it so it sits on top. The GUI draws last, in its own pass.
                    Commons.SpriteBatch.Draw(backGound, Commons.ScreenSize, Color.White);
                    Commons.SpriteBatch.Draw(infText, rectText, Color.White);
                Commons.SpriteBatch.End();
                gm.Draw(gameTime);
            }
            else
            {
                //Draw animation
                Commons.SpriteBatch.Begin();
                this.loadAnimation.Draw(Commons.SpriteBatch, gameTime);
                Commons.SpriteBatch.End();
            }
            base.Draw(gameTime);
        }
    }
}
