/*
 * Plays a looping hand gesture built from two frame animations and a slide between them. Down
 * plays the first animation at the start point, Move glides the last frame of the constructor's
 * array toward the end point, and on arrival Up plays the second animation before Down begins
 * again. AddUpAnimation must be called before the first Update, because Update uses the second
 * animation on every call.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhantomEngine2D.BaseObjects;
using PhantomEngine2D;

namespace MinionsPuzzleXNA
{
    class Hand : BaseObject
    {
        Hand_Animation _down;
        Hand_Animation _up;
        Texture2D texToMove;
        Rectangle _handrect;
        Vector2 _handrectpos;
        Vector2 _endpos;
        Vector2 location;
        Vector2 destination;
        protected Vector2 direction;

        public Vector2 Location
        {
            get { return location; }
        }

        public Vector2 Destination
        {
            get { return destination; }
        }

        public float DistanceToDestination
        {
            get { return Vector2.Distance(location, destination); }
        }

        public bool AtDestination
        {
            get { return DistanceToDestination < atDestinationLimit; }
        }

        public Vector2 Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        public static float MoveSpeed
        {
            get { return moveSpeed; }
        }

        /// <summary>
        /// Starts in Down, so the first thing shown is the down animation at the constructor's
        /// position.
        /// </summary>
        ModeEnum mode = ModeEnum.Down;
        /// <summary>
        /// Pixel distance at which Move counts as arrived; it also keeps the direction vector
        /// nonzero before it is normalized.
        /// </summary>
        float atDestinationLimit = 5f;
        /// <summary>
        /// Multiplying a Color by 0.75 scales all four channels, so every frame of the hand is
        /// drawn partly transparent.
        /// </summary>
        Color handColor = Color.White * 0.75f;
        protected static float moveSpeed = 100f;

        public Hand(int XPos, int YPos, Texture2D[] textures, int width, int height) : base(XPos, YPos, textures, width, height)
        {
            _down = new Hand_Animation(XPos, YPos, textures, width, height);
            _down.Color = handColor;
            _down.Effects = SpriteEffects.FlipVertically;
            texToMove = textures[textures.Count() - 1];
            _handrect = new Rectangle(XPos, YPos, width, height);
            _handrectpos = location = new Vector2(XPos, YPos);
            // moveSpeed is static, so each new Hand resets the speed for all hands to the diagonal
            // of its own size, in pixels per second. For example, width 60 and height 80 give 100.
            moveSpeed = (float)Math.Sqrt(width * width + height * height);
        }

        public void AddUpAnimation(int XPos, int YPos, Texture2D[] textures)
        {
            _up = new Hand_Animation(XPos, YPos, textures, width, height);
            _up.Color = handColor;
            _up.Effects = SpriteEffects.FlipVertically;
            // The up position becomes the Move target.
            destination = _endpos = new Vector2(XPos, YPos);
        }

        public override void Update(GameTime gameTime)
        {
            _up.Update(gameTime);
            switch (mode)
            {
                case ModeEnum.Move:
                    if (!AtDestination)
                    {
                        // This is destination minus location, normalized to unit length, so the
                        // step below covers MoveSpeed pixels per second. At 100 and a 1/60 s frame
                        // that is about 1.7 pixels, well under the 5-pixel arrival limit.
                        direction = -(location - Destination);
                        direction.Normalize();
                        float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
                        location += Direction * MoveSpeed * elapsed;
                        _handrectpos = location;
                        _handrect.X = (int)_handrectpos.X;
                        _handrect.Y = (int)_handrectpos.Y;
                    }
                    else
                    {
                        _down.StartAnimation();
                        _up.StartAnimation();
                        // Resets location to the down animation's position, so the next Move
                        // starts again from the beginning of the path.
                        _handrectpos = location = _down.Pos;
                        _handrect.X = (int)_handrectpos.X;
                        _handrect.Y = (int)_handrectpos.Y;
                        mode = ModeEnum.Up;
                    }
                    break;
                case ModeEnum.Down:
                    _down.Update(gameTime);
                    if (_down.Finished)
                    {
                        mode = ModeEnum.Move;
                    }
                    break;
                case ModeEnum.Up:
                    _up.Update(gameTime);
                    if (_up.Finished)
                    {
                        mode = ModeEnum.Down;
                        _down.StartAnimation();
                    }
                    break;
            }
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            switch (mode)
            {
                case ModeEnum.Down:
                    _down.Draw(spriteBatch, gameTime);
                    break;
                case ModeEnum.Move:
                    spriteBatch.Draw(texToMove, _handrect, null, handColor, 0f, Vector2.Zero, SpriteEffects.FlipVertically, 0f);
                    break;
                case ModeEnum.Up:
                    _up.Draw(spriteBatch, gameTime);
                    break;
            }
        }

        enum ModeEnum
        {
            Up,
            Move,
            Down
        }
    }
}
