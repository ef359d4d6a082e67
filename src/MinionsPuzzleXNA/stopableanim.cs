/*
 * Plays a frame animation once for each StartAnimation call and then hides it; Finished starts
 * true, so nothing is drawn or advanced until it is started.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhantomEngine2D.BaseObjects;

namespace MinionsPuzzleXNA
{
    class stopableanim : BaseObject
    {
        public bool Finished = true;

        public stopableanim(int XPos, int YPos, Texture2D[] textures, int width, int height) : base(XPos, YPos, textures, width, height)
        {

        }

        public void StartAnimation()
        {
            currentFrame = 0;
            Finished = false;
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            if (!Finished)
            {
                base.Draw(spriteBatch, gameTime);
            }
        }

        public override void Update(GameTime gameTime)
        {
            // This is checked before advancing, so reaching the last frame stops both updates and
            // drawing from the next Update on.
            if (currentFrame == Frames - 1)
            {
                Finished = true;
            }
            if (!Finished)
            {
                base.Update(gameTime);
            }
        }
    }
}
