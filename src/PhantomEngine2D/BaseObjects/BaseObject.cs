using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhantomEngine2D.BaseObjects
{
    /// <summary>
    /// Base for every drawable sprite: holds one or more frames, a world rectangle and a draw
    /// rectangle offset by half the size, since drawing rotates and positions around the texture
    /// centre.
    /// </summary>
    public abstract class BaseObject : IBaseObject
    {
        /// <summary>
        /// bounding rectangle from (Xpos,Ypos):_origin to + width and height
        /// </summary>
        protected Rectangle rect;

        /// <summary>
        /// width of object
        /// </summary>
        protected int width;

        /// <summary>
        /// height of object
        /// </summary>
        protected int height;

        /// <summary>
        /// texture array
        /// </summary>
        protected Texture2D[] _textures2D;

        /// <summary>
        /// origin point in Animated texture of this object
        /// </summary>
        protected Vector2 _origin;

        /// <summary>
        /// object color
        /// </summary>
        protected Color _color = Color.White;

        /// <summary>
        /// How this object will be drawed
        /// </summary>
        protected SpriteEffects _effects;

        /// <summary>
        /// layer depth
        /// </summary>
        protected float _layerDepth;

        /// <summary>
        /// For rotate this object setup this property
        /// </summary>
        protected float _rotation;

        /// <summary>
        /// Rectangle of this object in the world
        /// </summary>
        protected Rectangle _rect_In_World;

        /// <summary>
        /// Time of one animation frame in milliseconds
        /// </summary>
        private int timeForFrame = 66;

        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }

        public Vector2 Origin
        {
            get { return _origin; }
        }

        public float LayerDepth
        {
            get { return _layerDepth; }
            set { _layerDepth = value; }
        }

        public SpriteEffects Effects
        {
            get { return _effects; }
            set { _effects = value; }
        }

        public float Rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }

        public Rectangle Rect_In_World
        {
            get { return _rect_In_World; }
        }

        public Vector2 Size
        {
            get { return new Vector2(this.width, this.height); }
        }

        private bool isAnimating = false;

        public int TimeForFrame
        {
            get { return timeForFrame; }
            set { timeForFrame = value; }
        }

        public int fps
        {
            // Integer division: with the default 66 ms per frame this reads 15, and setting 0 or
            // more than 1000 throws or makes the frame time 0.
            get { return 1000/timeForFrame; }
            set { timeForFrame = 1000/value; }
        }

        protected int Frames;
        protected int currentFrame;
        private int timeElapsed;
        protected int XPos;
        protected int YPos;

        /// <summary>
        /// Main constructor
        /// </summary>
        /// <param name="XPos">position on layer</param>
        /// <param name="YPos">position on layer</param>
        /// <param name="textures">textures array</param>
        /// <param name="width">width of object</param>
        /// <param name="height">height of object</param>
        public BaseObject(int XPos, int YPos, Texture2D[] textures, int width, int height)
        {
            this.XPos = XPos;
            this.YPos = YPos;
            this.width = width;
            this.height = height;
            _rect_In_World = new Rectangle(XPos, YPos, width, height);
            // _origin is still zero here, so rect starts at the raw position; the Pos assignment
            // below moves it by half the size.
            rect = new Rectangle(XPos + (int) _origin.X, YPos + (int) _origin.Y, width, height);

            _textures2D = textures;
            // Only the first texture sets the origin, so every frame is expected to share its
            // size.
            _origin = new Vector2(textures[0].Width/2f, textures[0].Height/2f);
            // Pos must be set after _origin and width/height so its setter can shift rect by
            // width/2 and height/2, e.g. 64x64 at (0,0) draws with rect at (32,32).
            Pos = new Vector2(XPos, YPos);

            Frames = _textures2D.Count();
            // A single frame never animates on its own, but StartAnimate can still set the flag;
            // Update ignores it while Frames is 1.
            if (Frames > 1) isAnimating = true;

            _isActive = true;
        }

        /// <summary>
        /// Constructor for creating animated or non animated object from texture
        /// </summary>
        /// <param name="XPos">position on layer</param>
        /// <param name="YPos">position on layer</param>
        /// <param name="texture">texture(non animated)</param>
        /// <param name="width">width of this object</param>
        /// <param name="height">height of this object</param>
        public BaseObject(int XPos, int YPos, Texture2D texture, int width, int height)
            : this(XPos, YPos, new[] {texture}, width, height)
        {
        }

        private bool _isActive;

        /// <summary>
        /// True - will be drawed
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }

        private Vector2 _pos;

        /// <summary>
        /// position on layer
        /// </summary>
        public virtual Vector2 Pos
        {
            get { return _pos; }
            set
            {
                _pos = value;
                XPos = (int) value.X;
                YPos = (int) value.Y;
                // The draw rectangle is offset by half the object's size because Draw passes the
                // texture centre as origin.
                rect.X = (int) value.X + width/2;
                rect.Y = (int) value.Y + height/2;
                _rect_In_World.X = (int) value.X;
                _rect_In_World.Y = (int) value.Y;
            }
        }

        /// <summary>
        /// Start animate if object type animated
        /// </summary>
        public void StartAnimate()
        {
            isAnimating = true;
        }

        /// <summary>
        /// Stop animation if we need...
        /// </summary>
        public void StopAnimate()
        {
            // Stopping resets to the first frame and clears the elapsed time, so a later start
            // always begins from frame 0.
            isAnimating = false;
            currentFrame = 0;
            timeElapsed = 0;
        }

        /// <summary>
        /// Update
        /// </summary>
        /// <param name="gameTime"></param>
        public virtual void Update(GameTime gameTime)
        {
            if (_isActive)
            {
                if (isAnimating && Frames > 1)
                {
                    // Only whole milliseconds of the last frame are counted, and leftover time
                    // past timeForFrame is dropped on each step.
                    timeElapsed += gameTime.ElapsedGameTime.Milliseconds;
                    if (timeElapsed > timeForFrame)
                    {
                        // Wraps back to frame 0 after the last frame, so the animation loops until
                        // stopped.
                        currentFrame = (currentFrame + 1)%Frames;
                        timeElapsed = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Draw
        /// </summary>
        /// <param name="spriteBatch"></param>
        public virtual void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            if (_isActive)
            {
                // Scales the frame into rect; rotation and origin apply around the texture centre.
                spriteBatch.Draw(_textures2D[currentFrame], rect, null, _color, _rotation, _origin, _effects,
                                 _layerDepth);
            }
        }
    }
}
