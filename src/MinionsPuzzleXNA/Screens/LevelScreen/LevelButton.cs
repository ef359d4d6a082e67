/*
 * Draws a level-select button whose background drawable follows a private state, with its level
 * number and up to three stars over it when not blocked, and raises Click on a mouse release when
 * not blocked. The IsBlocked and NumderOfStars setters and the mouse handlers write the state.
 * GetDrawable maps the state to one of five drawables, falling back to the normal one, and both
 * Draw and OnMeasure use that choice. IsBlocked always resets the state to Blocked or Normal, so
 * setting it after NumderOfStars discards a Green state that the star count had chosen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using PhantomEngine2D.GUI;

namespace MinionsPuzzleXNA.Screens.LevelScreen
{
    internal class LevelButton : ContentElement
    {
        public event EventHandler Click;

        private enum State
        {
            Normal,
            Blocked,
            Clicked,
            Complete,
            Green
        }

        #region draw content

        private SpriteFont _font;

        public SpriteFont Font
        {
            get { return _font; }
            set
            {
                _font = value;
                // The text size is cached in _fontSize for centering in Draw. It is measured only
                // once both font and text are set, so either property may be assigned first.
                if (_text != null) _fontSize = _font.MeasureString(_text);
            }
        }

        private string _text;

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                if (_font != null) _fontSize = _font.MeasureString(_text);
            }
        }

        /// <summary>
        /// Stays zero until both Font and Text have been set; Draw reads it only when both are
        /// present.
        /// </summary>
        private Vector2 _fontSize = Vector2.Zero;

        private Color _textColor = Color.Black;

        public Color TextColor
        {
            get { return _textColor; }
            set
            {
                _textColor = value;
            }
        }

        Texture2D _star;

        public Texture2D Star
        {
            get { return _star; }
            set
            {
                _star = value;
            }
        }

        Texture2D _starGrayed;

        public Texture2D StarGrayed
        {
            get { return _starGrayed; }
            set
            {
                _starGrayed = value;
            }
        }

        #endregion

        #region button state

        /// <summary>
        /// Starts at Normal, the enum's default value, so a fresh button shows NormalDrawable until
        /// a setter or mouse handler changes the state.
        /// </summary>
        private State m_current;
        private GuiDrawable m_normal = null;
        private GuiDrawable m_clicked = null;
        private GuiDrawable m_blocked = null;
        private GuiDrawable m_complite = null;
        private GuiDrawable m_green = null;

        /// <summary>
        /// Like the other drawable setters, this calls Invalidate only when the reference actually
        /// changes.
        /// </summary>
        public GuiDrawable NormalDrawable
        {
            get { return m_normal; }
            set
            {
                if (m_normal != value)
                {
                    m_normal = value;
                    Invalidate();
                }
            }
        }

        public GuiDrawable GreenDrawable
        {
            get { return m_green; }
            set
            {
                if (m_green != value)
                {
                    m_green = value;
                    Invalidate();
                }
            }
        }

        private byte _numderOfStars = 0;

        public byte NumderOfStars
        {
            get { return _numderOfStars; }
            set
            {
                // Values above 3 are clamped, so 5 stores 3; Draw lays out exactly three star
                // slots.
                if (value > 3)
                {
                    _numderOfStars = 3;
                }
                else
                {
                    _numderOfStars = value;
                }

                // Precedence makes this (!_isBlocked) & (stars == 0). An unblocked button with no
                // stars switches to Green, a nonzero count leaves the state as it was, and no
                // Invalidate is called here.
                if (!_isBlocked&_numderOfStars == 0)
                {
                    m_current = State.Green;
                }
            }
        }

        public GuiDrawable ClickedDrawable
        {
            get { return m_clicked; }
            set
            {
                if (m_clicked != value)
                {
                    m_clicked = value;
                    Invalidate();
                }
            }
        }

        public GuiDrawable CompleteDrawable
        {
            get { return m_complite; }
            set
            {
                if (m_complite != value)
                {
                    m_complite = value;
                    Invalidate();
                }
            }
        }

        public GuiDrawable BlockedDrawable
        {
            get { return m_blocked; }
            set
            {
                if (m_blocked != value)
                {
                    m_blocked = value;
                    Invalidate();
                }
            }
        }

        private bool _isVisible = true;

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                // Invalidate runs even when the value is unchanged. While false, Draw renders
                // nothing, children included.
                _isVisible = value;
                Invalidate();
            }
        }

        private bool _isBlocked = false;

        public bool IsBlocked
        {
            get { return _isBlocked; }
            set
            {
                // Always overwrites the state, so a Green or Clicked state is lost; setting
                // NumderOfStars afterwards restores Green for an unblocked button with zero stars.
                _isBlocked = value;
                if (_isBlocked)
                {
                    m_current = State.Blocked;
                }
                else
                {
                    m_current = State.Normal;
                }
                Invalidate();
            }
        }

        #endregion

        public LevelButton()
        {
        }

        public override void Draw(SpriteBatch sprite)
        {
            // Gets the state's drawable, or NormalDrawable where the state's own drawable is null.
            var drawable = GetDrawable();

            if (_isVisible)
            {
                if (drawable != null)
                {
                    drawable.Draw(sprite, m_bounds, Color.White);
                }

                if (!_isBlocked)
                {           
                    // рисуем текст
                    if (_font != null && !String.IsNullOrEmpty(_text))
                    {
                        // Centers the measured text on the bounds, then shifts it up and left by a
                        // sixth of the width and height. For an 80×80 button at (0,0) and text
                        // measuring 20×30, the position is (40-10-13.3, 40-15-13.3) = (16.7,
                        // 11.7).
                        sprite.DrawString(_font, _text,
                                          new Vector2(
                                              m_bounds.Center.X - _fontSize.X / 2 - m_bounds.Width / 6f,
                                              m_bounds.Center.Y - _fontSize.Y / 2 - m_bounds.Height / 6f), _textColor);
                    }
                    //Рисуем звёзды.
                     Rectangle rect = new Rectangle(0, 0, m_bounds.Width / 5, m_bounds.Width / 5);
                     // Stars are squares a fifth of the button width. With zero stars, neither
                     // filled nor grayed stars are drawn.
                     if(_numderOfStars > 0)
                     { 
                        if (_starGrayed != null)
                        {
                            // Grayed stars fill the slots after the earned ones, i from stars+1 to
                            // 3; with 3 stars this loop body never runs.
                            for(int i = _numderOfStars +1;i< 4;i++)
                            {
                                // Slot i sits i fifths of the width from the left, so slots 1 to 3
                                // use the middle three fifths. For an 80-wide button, the 16-pixel
                                // stars sit at X+16, X+32 and X+48.
                                rect.X = m_bounds.X + (m_bounds.Width / 5) * i;
                                // The top is two sixths of the width above the bottom, truncated
                                // to int: with Bottom 100 and width 80, 73.33 becomes 73, and slot
                                // 2 is raised 16/3 = 5 more to 68.
                                rect.Y = (int)(m_bounds.Bottom - (m_bounds.Width/6f) * 2 );
                                if (i == 2)
                                rect.Y -= (rect.Height/3);
                                sprite.Draw(_starGrayed, rect, Color.White);
                            }
                        }
                        if (_star != null)
                        {
                            // Filled stars take slots 1 up to the star count and are drawn after
                            // the grayed ones.
                            for (int i = 1; i < _numderOfStars+1; i++)
                            {
                                rect.X = m_bounds.X + (m_bounds.Width / 5)*i;
                                rect.Y = (int)(m_bounds.Bottom - (m_bounds.Width/6f) * 2 );
                                if (i == 2)
                                    rect.Y -= (rect.Height/3); 
                                sprite.Draw(_star, rect, Color.White);
                            }
                        }
                    }
                }
                // Children are drawn only while the button is visible, after the button's own
                // content.
                base.Draw(sprite);
            }
           
        }

        /// <summary>
        /// Capturing the mouse routes the matching release to this button, which shows its clicked
        /// drawable until then.
        /// </summary>
        public override void OnMouseDown()
        {
            // Capture happens only when Manager is set; the pressed look below does not depend on
            // it.
            if (Manager != null)
            {
                Manager.CaptureMouse(this);
            }
            // A blocked button, or one with no ClickedDrawable, keeps its current look when
            // pressed.
            if (m_clicked != null && !_isBlocked)
            {
                m_current = State.Clicked;
            }
            base.OnMouseDown();
        }

        /// <summary>
        /// A release always ends the pressed state, back to Green at zero stars; Click fires only
        /// when the button is not blocked.
        /// </summary>
        public override void OnMouseUp()
        {
            // Zero stars returns to Green and any other count to Normal; a blocked button is then
            // forced back to Blocked.
            m_current = _numderOfStars == 0 ? State.Green : State.Normal;
            if (_isBlocked)
            {
                m_current = State.Blocked;
            }
            if (Manager != null)
            {
                Manager.ReleaseMouse(this);
            }
            // Click is raised after the capture has been released, so a handler that switches
            // screens runs with the mouse already free.
            if (Click != null && !_isBlocked)
            {
                Click(this, EventArgs.Empty);
            }

            base.OnMouseUp();
        }

        protected override Point OnMeasure(Point point)
        {
            // The result is the larger of the base measure and the current drawable's PreferSize
            // on each axis; base (60,60) with a preferred (80,70) gives (80,70). Because it uses
            // the current state's drawable, the measured size can differ between states.
            Point res = base.OnMeasure(point);

            var drawable = GetDrawable();

            if (drawable != null)
            {
                Point pref = drawable.PreferSize;
                if (res.X < pref.X) res.X = pref.X;
                if (res.Y < pref.Y) res.Y = pref.Y;
            }

            return res;
        }

        private GuiDrawable GetDrawable()
        {
            // Every state except Normal falls back to m_normal when its own drawable is null.
            // Normal returns m_normal even if that is null, and Draw then skips the background.
            switch (m_current)
            {
                case State.Normal:
                    return m_normal;
                case State.Blocked:
                    return m_blocked == null ? m_normal : m_blocked;
                case State.Clicked:
                    return m_clicked == null ? m_normal : m_clicked;
                case State.Complete:
                    return m_complite == null ? m_normal : m_complite;
                case State.Green:
                    return m_green == null ? m_normal : m_green;
            }
            // Reached only for a value outside the five named states.
            return null;
        }
    }
}
