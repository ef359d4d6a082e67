using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MinionsPuzzleXNA.Screens.CategoryScreen
{
    /// <summary>
    /// The island of one category, drawn in its rectangle; CategoryScreen opens the category on a
    /// press inside it. Tag holds the category id.
    /// </summary>
    class CategoryButton2
    {
        public object Tag;

        private readonly Rectangle _rectangle;
        private readonly Texture2D _texture;

        public Rectangle Rectangle
        {
            get { return _rectangle; }
        }

        public CategoryButton2(Rectangle rectangle, Texture2D texture)
        {
            _rectangle = rectangle;
            _texture = texture;
        }

        public void Update(GameTime gameTime)
        {
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(_texture, _rectangle, Color.White);
        }
    }
}
