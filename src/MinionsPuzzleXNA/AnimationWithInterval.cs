/*
 * A frame animation that holds frame 0 for Interval milliseconds, plays its frames once, then
 * waits again. The first wait is shortened by a random multiple of 250 ms, which is 0 to 4750 for
 * the default of 5000.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhantomEngine2D.BaseObjects;

namespace MinionsPuzzleXNA
{
    class AnimationWithInterval:BaseObject
    {
        int _interval;
        int _curinterval;
        public int Interval
        {
            get { return _interval; }
            set
            {
                _interval = value;
                _curinterval =Commons.r.Next(value/250)*250;
            }
        }
        public AnimationWithInterval(int XPos, int YPos, Texture2D[] textures, int width, int height) : base(XPos, YPos, textures, width, height)
        {
            Interval = 5000;
        }

        public override void Update(GameTime gameTime)
        {
            if (_curinterval < _interval)
            {
                _curinterval += gameTime.ElapsedGameTime.Milliseconds;
                currentFrame = 0;
                return;
            }
            if (currentFrame == Frames-1)
            {
                // Restarting the wait here means the next call takes the waiting branch, which
                // forces frame 0.
                _curinterval = 0;
            }
            base.Update(gameTime);
        }
    }
}
