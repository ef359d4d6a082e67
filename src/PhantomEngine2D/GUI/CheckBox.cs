namespace PhantomEngine2D.GUI
{
    /// <summary>
    /// A button that shows CheckedDrawable or UncheckedDrawable by IsChecked, which its owner sets.
    /// </summary>
    public class CheckBox : ContentButton
    {
        public GuiDrawable CheckedDrawable;
        public GuiDrawable UncheckedDrawable;
        public bool IsChecked;

        protected override GuiDrawable CurrentDrawable
        {
            get { return IsChecked ? CheckedDrawable : UncheckedDrawable; }
        }
    }
}
