/*
 * Base for screens: the name given to the constructor is fixed for its lifetime, Initialize
 * reports true, and Remove, Update and Draw do nothing until overridden.
 */
using Microsoft.Xna.Framework;

namespace PhantomEngine2D.ScreenManager
{
    public class Screen
    {
        internal string Name { get; private set; }
    
        public Screen(string name) {

            this.Name = name;
        }
        public virtual bool Initialize()
        {
            return true;
        }

        public virtual void Remove()
        {

        }

        public virtual void Update(GameTime gameTime)
        {

        }

        public virtual void Draw(GameTime gameTime)
        {

        }
    }
}
