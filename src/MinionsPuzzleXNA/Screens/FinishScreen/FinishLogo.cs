/*
 * Draws a finished-level badge: a background texture filling a given rectangle, with a row of
 * three star slots below its middle, the earned ones in the star texture and the rest grayed.
 */
namespace MinionsPuzzleXNA.Screens.FinishScreen
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    
    /// <summary>
    /// Отображение пройденного уровня
    /// </summary>
    class FinishLogo
    {
        private Texture2D _star;

        public Texture2D Star
        {
            get { return _star; }
            set { _star = value; }
        }
        private Texture2D _starGrayed;

        public Texture2D StarGrayed
        {
            get { return _starGrayed; }
            set { _starGrayed = value; }
        }

        private int _numderOfStars;

        /// <summary>
        /// Values above 3 are clamped to 3, the number of star slots drawn; smaller values are
        /// stored as given.
        /// </summary>
        public int NumderOfStars
        {
            get { return _numderOfStars; }
            set { if (value > 3) _numderOfStars = 3;
            else _numderOfStars = value; }
        }
        private Texture2D _bg;
        private Rectangle _drawRect;

        public FinishLogo(Rectangle drawRect, Texture2D bg,Texture2D Star, Texture2D StarGrayed)
        {
           
            _drawRect = drawRect;
            _bg = bg;
            _star = Star;
            _starGrayed = StarGrayed;
        }

        public void Draw(GameTime gameTime, SpriteBatch sprite)
        {
            sprite.Draw(_bg, _drawRect, Color.White);
            // Star strip: half the background's width, centred, starting about 71% down
            // (Height/1.4) and one seventh of its height.
            Rectangle starRect = new Rectangle((int)(_drawRect.Center.X - _drawRect.Width / 4f), 
                (int)(_drawRect.Location.Y + _drawRect.Height/1.4f), _drawRect.Width / 2, _drawRect.Height / 7);
                        
                // Each star is a square a fifth of the strip width, and slots 1 to 3 sit at fifths
                // 1 to 3, e.g. a 400-wide logo gives a 200 strip and 40px stars at x+40, x+80,
                // x+120.
                Rectangle starRect2 = new Rectangle(0, 0,starRect.Width / 5, starRect.Width / 5);
                // Grayed stars fill the slots after the earned ones, from count+1 to 3; with 1
                // star, slots 2 and 3 are gray.
                if (_starGrayed != null)
                    for (int i = _numderOfStars + 1; i < 4; i++)
                    {
                        starRect2.X = starRect.X + (starRect.Width / 5) * i;
                        starRect2.Y = starRect.Y;
                        // The middle star is lowered by a third of its height.
                        if (i == 2)
                            starRect2.Y += starRect2.Height/3;

                        sprite.Draw(_starGrayed, starRect2, Color.White);
                    }
                if (_star != null)
                    for (int i = 1; i < _numderOfStars + 1; i++)
                    {
                        starRect2.X = starRect.X + (starRect.Width / 5) * i;
                        starRect2.Y = starRect.Y;
                        if (i == 2)
                            starRect2.Y += starRect2.Height / 3;
                        sprite.Draw(_star, starRect2, Color.White);
                    }
        }
    }
}
