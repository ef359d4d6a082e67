/*
 * Counts down a per-level time limit and draws it in a panel with the level number and one to
 * three stars. StartTimer sets the limit from a move count, and Update subtracts elapsed game time
 * and reformats the m:ss text about once a second. NumderOfStars turns the remaining time into the
 * star count that GameScreen reads when a level is solved.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MinionsPuzzleXNA.Screens.GameScreen
{
    class TimeLogo
    {
        /// <summary>
        /// Time allowed per move and the optional bonus, both in milliseconds.
        /// </summary>
        const int milisecondsForMove = 9000;
        const int timeBonus = 14000;

        bool _timerstarted = false;

        double timer = 0;
        double halftime = 0;
        double lasttime = 0;

        Texture2D _star;
        float sizeratio = 0;

        public Texture2D Star
        {
            get { return _star; }
            set { _star = value; }
        }

        Texture2D _bg;
        SpriteFont _font;
        SpriteFont _font4Levelnumber;
        Vector2 levelnumbertextsize = Vector2.Zero;
        private string timestr = "";
        Vector2 textsize = Vector2.Zero;

        Rectangle _drawRect;

        /// <summary>
        /// Three stars while more than half the limit remains, two below half, one once it reaches
        /// zero, and zero exactly at the half mark; with a 45000 ms limit, 25000 left gives 3 and
        /// 15000 left gives 2.
        /// </summary>
        public byte NumderOfStars
        {
            get
            {
                if (timer <= 0)
                {
                    return 1;
                }
                else if (timer < halftime)
			    {
				    return 2;
			    }
                else if (timer > halftime)
			    {
				 return 3;
			    }
                return 0;
            }
        }

        TimeSpan datetime ;
        Color colorText = new Color(116, 192, 67);

        public TimeLogo(Texture2D Star, Texture2D Bg, SpriteFont font, SpriteFont font4levelnumber,Rectangle DrawRect)
        {
            _star = Star;
            _bg = Bg;
            _font = font;
            _font4Levelnumber = font4levelnumber;
            _drawRect = DrawRect;
            // Text is scaled by the panel height over 90, so a 90-pixel-high panel draws its fonts
            // at native size.
            sizeratio = DrawRect.Height/90f;
            // The level number is measured once here, and Draw centres it using this size.
            levelnumbertextsize = font4levelnumber.MeasureString(Commons.LevelNumber.ToString());
        }
        

        
        /// <summary>
        /// When notimebonus is false, the 14000 ms bonus is added: 5 moves give 45000 ms, or 59000
        /// ms with the bonus. lasttime and halftime are set from the same value.
        /// </summary>
        public void StartTimer(int moves,bool notimebonus)
        {
            int sp = moves * milisecondsForMove;
            if(!notimebonus)
            {
                sp += timeBonus;
            }
            timer = sp;
            lasttime = sp;
            halftime = sp / 2f;
            _timerstarted = true;

            datetime = new TimeSpan(0, 0, 0, 0, (int)timer);

            getTimeStr();
        }
        public void Update(GameTime gameTime)
        {
            if (_timerstarted)
            {
                timer -= gameTime.ElapsedGameTime.TotalMilliseconds;
                // Only getTimeStr moves lasttime, so the text is rebuilt once the timer has
                // dropped more than a second since the last rebuild.
                if(timer<lasttime-1000)
                {
                    
                    datetime = new TimeSpan(0, 0, 0, 0, (int)timer);
                    getTimeStr();
                
                }
                // Clamped at zero and stopped, which leaves the star count at one.
                if (timer <= 0)
                {
                    timer = 0;
                    _timerstarted = false;
                }
            }
        }

        private void getTimeStr()
        {
            timestr = "";
            // Minutes get a leading zero only from 1 to 9, and seconds always have two digits:
            // 65000 ms shows 01:05 and 45000 ms shows 0:45.
            if (datetime.Minutes < 10 && datetime.Minutes!=0)
            {
                timestr += "0";
            }
            timestr += datetime.Minutes + ":";
            if (datetime.Seconds < 10)
            {
                timestr += "0";
            }
            timestr += datetime.Seconds;
            textsize = _font.MeasureString(timestr);

            lasttime = timer;
                

        }
        public void Draw(SpriteBatch sprite)
        {
            if(_bg!=null)
            sprite.Draw(_bg, _drawRect,Color.White);
            sprite.DrawString(_font, timestr,new Vector2(_drawRect.Center.X - textsize.X * sizeratio / 2, _drawRect.Center.Y - textsize.Y * sizeratio / 2 -5), Color.White, 0, Vector2.Zero, sizeratio, SpriteEffects.None, 0);
            
            sprite.DrawString(_font4Levelnumber, Commons.LevelNumber.ToString(), new Vector2(_drawRect.Center.X - levelnumbertextsize.X * sizeratio / 2, _drawRect.Y - levelnumbertextsize.Y*sizeratio / 2+12), colorText, 0, Vector2.Zero, sizeratio, SpriteEffects.None, 0);
            int count = NumderOfStars;

            // Stars are squares a fifth of the panel height, spaced 1.2 times that apart and
            // starting one step left of centre, so three stars sit centred; with height 90 they
            // are 18 pixels wide and 21 apart.
            Rectangle r = new Rectangle(_drawRect.X, _drawRect.Center.Y + _drawRect.Height / 5 - 3, _drawRect.Height / 5, _drawRect.Height / 5);
          
            int lineoff = (int)(r.Height * 1.2f);
            r.X = _drawRect.Center.X - r.Width/2 - lineoff;
            for (int i = 0; i < count; i++)
            {
                 int oldy = r.Y;
                            // The second star is raised by a third of its height.
                            if(i==1)
                            {
                               r.Y= r.Y- r.Height / 3;
                            }
                sprite.Draw(_star,r, Color.White);
                r.X += lineoff;
                r.Y = oldy;
            }
        }
    }
}
