/*
 * Draws a background texture in a rectangle with a line of text over it, placed a fifth of the
 * width and a third of the height into the rectangle.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace MinionsPuzzleXNA.Screens.FinishScreen
{
    class RecordLogo
    {
        Rectangle _drawRect;
        Texture2D _bg;
        SpriteFont _font;

        string _text;
        float scale=1;
        Vector2 textpos = Vector2.Zero;
        public Rectangle DrawRect { get { return _drawRect; } set { _drawRect = value; } }
        public Texture2D Bg { get { return _bg; } set { _bg = value; } }
        public SpriteFont Font { get { return _font; } set { _font = value; } }
        /// <summary>
        /// The setter uses the font and the rectangle, so Font and DrawRect must be set first, and
        /// changing DrawRect later does not move the text. Scale is the measured text height over
        /// 24; a height of 48 gives 2.
        /// </summary>
        public string Text { get { return _text; } set { scale = _font.MeasureString(value).Y / 24;
        textpos = new Vector2(_drawRect.X + _drawRect.Width / 5, _drawRect.Y + _drawRect.Height / 3);
        _text = value; } }
        


        public RecordLogo(Rectangle drawRect, Texture2D bg, SpriteFont font)
        {
            DrawRect = drawRect;
            Bg = bg;
            Font = font;
            
            

        }

        public void Draw(GameTime gameTime, SpriteBatch sprite)
        {
            sprite.Draw(_bg, _drawRect, Color.White);
           
            sprite.DrawString(_font, _text, textpos, Color.White,0, Vector2.Zero, scale, SpriteEffects.None, 0);
        }
        
    }
}
