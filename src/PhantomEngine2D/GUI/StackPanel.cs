using System;
using Microsoft.Xna.Framework;

namespace PhantomEngine2D.GUI
{
    /// <summary>
    /// Places its children one after another: left to right when horizontal, top to bottom when
    /// vertical, each aligned across the panel by its own alignment.
    /// </summary>
    public class StackPanel : GuiContainer
    {
        public GuiOrientation Orientation;

        protected override Point PlaceChildren(Point available, GuiManager manager)
        {
            Point size = Point.Zero;
            foreach (ContentElement child in m_children)
            {
                Point cell = child.MeasureWithMargins(available);
                if (Orientation == GuiOrientation.Horizontal)
                {
                    if (manager != null)
                        child.Arrange(manager, new Rectangle(m_bounds.X + size.X, m_bounds.Y, cell.X, m_bounds.Height));
                    size = new Point(size.X + cell.X, Math.Max(size.Y, cell.Y));
                }
                else
                {
                    if (manager != null)
                        child.Arrange(manager, new Rectangle(m_bounds.X, m_bounds.Y + size.Y, m_bounds.Width, cell.Y));
                    size = new Point(Math.Max(size.X, cell.X), size.Y + cell.Y);
                }
            }
            return size;
        }
    }
}
