/*
 * Layout alignment options: start, middle, end, or fill available space.
 */
namespace PhantomEngine2D.GUI
{
    public enum GuiAlignment { Near, Center, Far, Stretch }
}
