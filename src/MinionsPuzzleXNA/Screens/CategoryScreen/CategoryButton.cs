using PhantomEngine2D.GUI;

namespace MinionsPuzzleXNA.Screens.CategoryScreen
{
    /// <summary>
    /// A button for one category; its Tag holds the category id.
    /// </summary>
    class CategoryButton : ContentButton
    {
    }
}
