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
        /// Big enough for its set size and for each child with its margins.
        /// </summary>
        protected override Point OnMeasure(Point point)
        {
            Point size = base.OnMeasure(point);
            foreach (ContentElement child in m_children)
            {
                Point childSize = child.MeasureWithMargins(point);
                size = new Point(Math.Max(size.X, childSize.X), Math.Max(size.Y, childSize.Y));
            }
            return size;
        }

        internal override void Arrange(GuiManager manager, Rectangle area)
        {
            base.Arrange(manager, area);
            ArrangeChildren(manager);
        }

        protected virtual void ArrangeChildren(GuiManager manager)
        {
            foreach (ContentElement child in m_children)
            {
                child.Arrange(manager, m_bounds);
            }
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
