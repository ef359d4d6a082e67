using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhantomEngine2D.GUI
{
    /// <summary>
    /// A control of the GUI tree: its size, margins and alignment place it in the area its parent
    /// gives it, and the GuiManager passes it the press and release over it.
    /// </summary>
    public class ContentElement
    {
        public int Width;
        public int Height;
        public int MarginHoriz;
        public int MarginVert;
        public GuiAlignment HAlignment = GuiAlignment.Center;
        public GuiAlignment VAlignment = GuiAlignment.Center;
        public object Tag;

        /// <summary>
        /// The manager whose tree holds this element, set when the tree is laid out.
        /// </summary>
        public GuiManager Manager { get; private set; }

        /// <summary>
        /// The rectangle the last layout gave this element.
        /// </summary>
        protected Rectangle m_bounds;

        /// <summary>
        /// Asks for a new layout before the next update or draw.
        /// </summary>
        public void Invalidate()
        {
            if (Manager != null)
            {
                Manager.Invalidate();
            }
        }

        public virtual void Draw(SpriteBatch sprite)
        {
        }

        public virtual void OnMouseDown()
        {
        }

        public virtual void OnMouseUp()
        {
        }

        /// <summary>
        /// The size this element wants, margins left out, out of the room its parent has.
        /// </summary>
        protected virtual Point OnMeasure(Point point)
        {
            return new Point(Width, Height);
        }

        internal Point MeasureWithMargins(Point available)
        {
            Point size = OnMeasure(available);
            return new Point(size.X + 2 * MarginHoriz, size.Y + 2 * MarginVert);
        }

        /// <summary>
        /// Places the element in the area: Near keeps the margin from the area's left or top edge,
        /// Far from its right or bottom edge, Center centres it and Stretch fills the area less the
        /// margins on both sides.
        /// </summary>
        internal virtual void Arrange(GuiManager manager, Rectangle area)
        {
            Manager = manager;
            Point size = OnMeasure(new Point(area.Width, area.Height));
            m_bounds = new Rectangle();
            Align(HAlignment, area.X, area.Width, size.X, MarginHoriz, out m_bounds.X, out m_bounds.Width);
            Align(VAlignment, area.Y, area.Height, size.Y, MarginVert, out m_bounds.Y, out m_bounds.Height);
        }

        private static void Align(GuiAlignment alignment, int start, int length, int size, int margin, out int position, out int result)
        {
            result = size;
            switch (alignment)
            {
                case GuiAlignment.Far:
                    position = start + length - margin - size;
                    break;
                case GuiAlignment.Center:
                    position = start + (length - size) / 2;
                    break;
                case GuiAlignment.Stretch:
                    position = start + margin;
                    result = length - 2 * margin;
                    break;
                default:
                    position = start + margin;
                    break;
            }
        }

        /// <summary>
        /// The control under the point: this element, if it holds the point.
        /// </summary>
        internal virtual ContentElement HitTest(Point point)
        {
            return m_bounds.Contains(point) ? this : null;
        }
    }
}
