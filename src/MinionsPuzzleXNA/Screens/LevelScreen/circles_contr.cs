/*
 * Draws a horizontal row of Circles equal squares across the screen centre, using the selected
 * texture at index CurCircle and the plain texture for the rest; an index outside the row selects
 * none.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MinionsPuzzleXNA.Screens.LevelScreen
{
    class circles_contr
    {
        Texture2D _circle;
        Texture2D _selectedCircle;
        Rectangle r;
        int _circles;
        int _curCircle;
        int _height;
        public int Circles
        {
            get { return _circles; }
            set { _circles = value; }
        }

        public int CurCircle
        {
            get { return _curCircle; }
            set { _curCircle = value; }
        }

        public circles_contr(Texture2D circle, Texture2D selectedCircle, int yPos, int height)
        {
            _circle = circle;
            _selectedCircle = selectedCircle;
            _height = height;
            r = new Rectangle(0, yPos, height, height);
        }

        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            int roff = (int)(_height * 1.2f);
            // The halving is integer: with height 20 the step is 24, so 3 circles start 24 left of
            // centre and sit centred, while 4 start 48 left and end one step right of centre.
            r.X = Commons.ScreenSize.Center.X - _circles/2*roff;
            for (int i = 0; i < _circles; i++)
            {
                if (i == _curCircle)
                {
                    spriteBatch.Draw(_selectedCircle, r, Color.White);
                }
                else
                {
                    spriteBatch.Draw(_circle, r, Color.White);
                }
                r.X += roff;
            }
        }
    }
}
