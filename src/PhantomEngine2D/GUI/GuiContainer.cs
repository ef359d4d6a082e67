using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhantomEngine2D.GUI
{
    /// <summary>
    /// Holds controls, each placed inside the container by its own alignment and margins.
    /// </summary>
    public class GuiContainer : ContentElement
    {
        protected readonly List<ContentElement> m_children = new List<ContentElement>();

        public void AddElement(ContentElement element)
        {
            m_children.Add(element);
            Invalidate();
        }

        /// <summary>
        /// Big enough for its set size and for what its children take.
        /// </summary>
        protected override Point OnMeasure(Point point)
        {
            Point size = PlaceChildren(point, null);
            return new Point(Math.Max(Width, size.X), Math.Max(Height, size.Y));
        }

        internal override void Arrange(GuiManager manager, Rectangle area)
        {
            base.Arrange(manager, area);
            PlaceChildren(new Point(m_bounds.Width, m_bounds.Height), manager);
        }

        /// <summary>
        /// Returns the size the children take with their margins; given a manager, it also arranges
        /// them. Here each child is placed inside the whole container.
        /// </summary>
        protected virtual Point PlaceChildren(Point available, GuiManager manager)
        {
            Point size = Point.Zero;
            foreach (ContentElement child in m_children)
            {
                if (manager != null)
                    child.Arrange(manager, m_bounds);
                Point childSize = child.MeasureWithMargins(available);
                size = new Point(Math.Max(size.X, childSize.X), Math.Max(size.Y, childSize.Y));
            }
            return size;
        }

        public override void Draw(SpriteBatch sprite)
        {
            foreach (ContentElement child in m_children)
            {
                child.Draw(sprite);
            }
        }

        /// <summary>
        /// The last added child under the point, since it is drawn on top; a container itself takes
        /// no clicks.
        /// </summary>
        internal override ContentElement HitTest(Point point)
        {
            for (int i = m_children.Count - 1; i >= 0; i--)
            {
                ContentElement hit = m_children[i].HitTest(point);
                if (hit != null)
                {
                    return hit;
                }
            }
            return null;
        }
    }
}
