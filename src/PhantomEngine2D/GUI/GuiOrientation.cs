/*
 * Layout direction for GUI elements: stacked vertically or horizontally.
 */
namespace PhantomEngine2D.GUI
{
    public enum GuiOrientation { Vertical, Horizontal }
}
