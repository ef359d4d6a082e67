/*
 * Shows a logo texture stretched over the screen for 4000 ms of game time, then fades it over 2500
 * ms and activates the MainMenu screen. Update counts both timers down by the elapsed time and
 * lowers the fade factor that Draw multiplies into the tint.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhantomEngine2D.ScreenManager;


namespace MinionsPuzzleXNA.Screens.LogosScreen
{
    internal class LogosScreen : Screen
    {
        private readonly GraphicsDevice _graphicsDevice;

        private Texture2D ourlogo;

        double timetoshowourlogo = 4000;
        double timetofadeourlogo = 2500;

        /// <summary>
        /// The tint multiplier runs from 1 down to about 0. Each fade millisecond takes 1/2500 off,
        /// so 1250 ms into the fade it is 0.5.
        /// </summary>
        double fade = 1;

        public LogosScreen(GraphicsDevice graphicsDevice) : base("LogosScreen")
        {
            _graphicsDevice = graphicsDevice;
        }

        public override bool Initialize()
        {
            ourlogo = Commons.Content.Load<Texture2D>("Screen/LogosScreen/OurLogo");          
            return base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            if (timetoshowourlogo > 0)
            {
               timetoshowourlogo -= gameTime.ElapsedGameTime.TotalMilliseconds; 
            }
            else
            {
                timetofadeourlogo -= gameTime.ElapsedGameTime.TotalMilliseconds;
                fade -= (gameTime.ElapsedGameTime.TotalMilliseconds/ 2500);
                if (timetofadeourlogo < 0)
                {
                    ScreenManager.ActivateScreenByName("MainMenu");
                }
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            Commons.GraphicsDevice.Clear(Color.Black);
            Commons.SpriteBatch.Begin();

            // Scaling White by fade scales all four color channels, dimming the logo toward the
            // black clear color.
            Commons.SpriteBatch.Draw( ourlogo, Commons.ScreenSize, Color.White * (float)fade);

            Commons.SpriteBatch.End();
            base.Draw(gameTime);
         }
    }
}
