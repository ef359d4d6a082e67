/*
 * An animated grid sprite for a minion. It shows its still texture, waits out an interval, then
 * plays one randomly chosen idle animation to its last frame and waits again. Setting Cry swaps in
 * the cry animation and ends the wait; while Cry is true, that animation restarts each time it
 * finishes. minion_animation is a tile that plays its frames once and then holds the last one.
 * Moving the minion through Pos moves every animation with it, so all of them stay on the same
 * spot.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhantomEngine2D.Map2D;

namespace MinionsPuzzleLevelLib
{
    public class minion : Tile, IActiveObject
    {
        private minion_animation cryAnim = null;
        List<minion_animation> animations = new List<minion_animation>();
        int _interval;
        int _curinterval;
      

        /// <summary>
        /// One generator shared by all minions, used for start offsets and for choosing an
        /// animation.
        /// </summary>
        private static Random r = new Random();

        /// <summary>
        /// Interval betwean animations 
        /// </summary>
        public int Interval
        {
            get { return _interval; }
            set
            {
                _interval = value;
                // Starts the wait at a random multiple of 250 ms so that minions do not move in
                // step. For 10000 this is r.Next(40)*250, which lies between 0 and 9750.
                _curinterval = r.Next(value/250)*250;
            }
        }

        public minion(int X_On_Map, int Y_On_Map, Texture2D[] texture, int width, int height, int id)
            : base(X_On_Map, Y_On_Map, texture, width, height)
        {
            _id = id;
            Interval = 10000;
        }

        private int _id;

        public int Id
        {
            get { return _id; }
        }

        public void AddAnimation(Texture2D[] anim)
        {
            var an = new minion_animation(X_On_Map, Y_On_Map, anim, width, height);
            animations.Add(an);
        }

        public void AddCryAnimation(Texture2D[] anim)
        {
            if (anim != null) cryAnim = new minion_animation(X_On_Map, Y_On_Map, anim, width, height);
        }

        private bool _cry = false;

        public bool Cry
        {
            get
            {
                // Reading Cry also drops the current animation, so the still texture shows until
                // Update picks another.
                m = null;
                return _cry;
            }
            set
            {
                // If no cry animation was added, m becomes null and Update picks a random idle
                // animation instead.
                m = cryAnim;
                _cry = value;
                // The wait is ended so the crying animation plays at once.
                _curinterval = _interval;
            }
        }

        private minion_animation m = null;

        public override Vector2 Pos
        {
            get { return base.Pos; }
            set
            {
                if (animations.Count > 0)
                {
                    foreach (minion_animation ma in animations)
                    {
                        ma.Pos = value;
                    }
                }
                if (cryAnim != null)
                    cryAnim.Pos = value;
                base.Pos = value;
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (_curinterval < _interval)
            {
                _curinterval += gameTime.ElapsedGameTime.Milliseconds;
            }
            else
            {
                if (m == null)
                {
                    if (animations.Count > 0)
                    {
                        m = animations[r.Next(animations.Count)];
                        m.StartAnimation();
                    }
                }
                else
                {
                    m.Update(gameTime);
                    // A crying minion loops its animation. Otherwise the still texture returns and
                    // the wait restarts from zero.
                    if (m.Finished)
                    {
                        if (_cry)
                        {
                            m.StartAnimation();
                        }
                        else
                        {
                            m = null;
                            _curinterval = 0;
                        }
                    }
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            if (m != null)
                m.Draw(spriteBatch, gameTime);
            else
                base.Draw(spriteBatch, gameTime);
        }
    }

    public class minion_animation : Tile
    {
        public minion_animation(int X_On_Map, int Y_On_Map, Texture2D[] texture, int width, int height)
            : base(X_On_Map, Y_On_Map, texture, width, height)
        {
        }
        public bool Finished = false;

        public void StartAnimation()
        {
            currentFrame = 0;
            Finished = false;
        }

        public override void Update(GameTime gameTime)
        {
            // With a single frame this is true on the first update, so the animation counts as
            // finished at once.
            if (currentFrame == Frames-1)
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
