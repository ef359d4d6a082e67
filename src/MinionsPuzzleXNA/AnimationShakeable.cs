/*
 * A sprite that keeps jittering around its starting point. When it is close enough to its target,
 * it picks a new random target within ShakeLenth pixels of the start; otherwise it glides toward
 * the target at MoveSpeed pixels per second. It draws at Pos, centred on the texture's middle,
 * with a scale that fits the first texture to the given width.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhantomEngine2D.BaseObjects;

namespace MinionsPuzzleXNA
{
    sealed class AnimationShakeable : BaseObject
    {

        public int ShakeLenth;
        private Vector2 _origPos;
        protected static float moveSpeed = 100;
        private float scale;

        public AnimationShakeable(int XPos, int YPos, Texture2D[] textures, int width, int height)
            : base(XPos, YPos, textures, width, height)
        {
            scale = width/(float) textures[0].Width;
            ShakeLenth = Commons.r.Next(width / 12, width / 6);
            // moveSpeed is static, so each new instance sets the speed for all of them. For a
            // width of 120, ShakeLenth is 10 to 19, the speed is 4.8 px/s and the arrival limit is
            // 2.4.
            moveSpeed = width / 25f;
            atDestinationLimit = moveSpeed / 2;
            location = Pos;
            destination = Pos;
            _origPos = Pos;
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            
            spriteBatch.Draw(_textures2D[currentFrame], Pos, null, _color, _rotation, _origin, scale, _effects, _layerDepth); 
        }

        protected Vector2 direction;
        private Vector2 destination, location;
        private float atDestinationLimit = 5;

        public override void Update(GameTime gameTime)
        {
            float delta = (float)gameTime.ElapsedGameTime.TotalSeconds;
            
            // At construction the location equals the destination, so the first update chooses a
            // target. Away from the target the distance is at least the limit, so the direction
            // vector being normalized is not zero.
            if (AtDestination == false)
            {
                direction = - (location - destination);

                direction.Normalize();

                location += Direction*MoveSpeed*delta;

                Pos = location;
            }
            else
            {
                // Offsets run from -ShakeLenth up to ShakeLenth - 1, because Next excludes its
                // upper bound.
                int x=Commons.r.Next(-ShakeLenth,ShakeLenth);
                int y=Commons.r.Next(-ShakeLenth,ShakeLenth);
                destination = _origPos + new Vector2(x,y);
                
            }

           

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

        public Vector2 Destination
        {
            get { return destination; }
        }

        public Vector2 Location
        {
            get { return location; }
        }

        public float DistanceToDestination
        {
            get { return Vector2.Distance(location, destination); }
        }

        public bool AtDestination
        {
            get
            {
                return DistanceToDestination < atDestinationLimit;
            }
        }
    }

}
