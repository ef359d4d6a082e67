/*
 * Frame animation that plays once and holds its last frame. Finished flags the end, and
 * StartAnimation rewinds it for another pass.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using PhantomEngine2D.BaseObjects;
using PhantomEngine2D;
using PhantomEngine2D.Helpers;

namespace MinionsPuzzleXNA
{
    class Hand_Animation : BaseObject
    {
        public bool Finished;

        public Hand_Animation(int XPos, int YPos, Texture2D[] textures, int width, int height) : base(XPos, YPos, textures, width, height)
        {
        }

        private Hand_Animation(int XPos, int YPos, Texture2D texture, int width, int height) : base(XPos, YPos, texture, width, height)
        {

        }
        public void StartAnimation()
        {
            this.currentFrame = 0;
            Finished = false;
        }
        public override void Update(GameTime gameTime)
        {
            // The check runs before advancing, so Finished turns true on the Update after the last
            // frame is reached. From then on base.Update is no longer called, and the last frame
            // stays drawn.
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
