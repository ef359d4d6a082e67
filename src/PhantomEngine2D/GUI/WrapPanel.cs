/*
 * Lays children out in a grid by measuring each one and advancing across rows. With a null manager
 * it only measures, returning the total size without arranging anything.
 */
using System;
using Microsoft.Xna.Framework;

namespace PhantomEngine2D.GUI
{
    /// <summary>
    /// Places countEllWidth children to a row, left to right, and the rows one under another.
    /// </summary>
    public class WrapPanel : GuiContainer
    {
        public int countEllWidth = 1;

        public void ClearElements()
        {
            m_children.Clear();
            Invalidate();
        }

        protected override Point PlaceChildren(Point available, GuiManager manager)
        {
            Point size = Point.Zero;
            int rowWidth = 0;
            int rowHeight = 0;
            for (int i = 0; i < m_children.Count; i++)
            {
                // Needs countEllWidth of at least 1, since zero throws here. Cells take each
                // child's own size, so columns need not line up: with 2 per row and sizes (10,5),
                // (20,8), (15,4), the third child starts at Y 8, and the result is (30, 12).
                if (i % countEllWidth == 0)
                {
                    size.Y += rowHeight;
                    rowWidth = 0;
                    rowHeight = 0;
                }
                Point cell = m_children[i].MeasureWithMargins(available);
                if (manager != null)
                    m_children[i].Arrange(manager, new Rectangle(m_bounds.X + rowWidth, m_bounds.Y + size.Y, cell.X, cell.Y));
                rowWidth += cell.X;
                rowHeight = Math.Max(rowHeight, cell.Y);
                size.X = Math.Max(size.X, rowWidth);
            }
            size.Y += rowHeight;
            return size;
        }
    }
}
