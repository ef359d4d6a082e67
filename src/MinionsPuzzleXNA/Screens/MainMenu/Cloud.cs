/*
 * Moves a sprite object leftward at a per-instance speed set once at construction, and wraps it to
 * the right edge of the screen after it fully leaves the left edge.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhantomEngine2D.BaseObjects;
using MinionsPuzzleXNA.savers;
using PhantomEngine2D.GUI;
using PhantomEngine2D.ScreenManager;

namespace MinionsPuzzleXNA.Screens.MainMenu
{
    class Cloud : BaseObject
    {
      public float speed;

        public Cloud(int XPos, int YPos, Texture2D[] texture, int width, int height) : base(XPos, YPos, texture, width, height)
        {
            GenRandSpeed();
        }
        
        private void GenRandSpeed()
        {
            // Next(8, 20) divided by 500; a result of 10 gives 0.02 units per millisecond, about
            // 0.32 per 16 ms frame.
            speed = Commons.r.Next(8 , 20)/500f;            
        }

        public override void Update(GameTime gameTime)
        {            
            Pos = new Vector2(Pos.X - speed * gameTime.ElapsedGameTime.Milliseconds, Pos.Y);
            // Wraps once the object is a full width past the left edge, placing it at the screen's
            // right edge and keeping Y.
            if(Pos.X < -width)
            { 
                Pos = new Vector2(Commons.ScreenSize.Width + Commons.ScreenSize.Left, Pos.Y);
            }
            base.Update(gameTime);
        }

    }
}
