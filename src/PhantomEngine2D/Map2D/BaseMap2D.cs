/*
 * A grid map drawn inside a screen rectangle. map2d holds one object id per cell, with 0 meaning
 * free, and the tile size is the rectangle divided by the cell counts. GenerateNewMap rebuilds the
 * grid, the mouse hit rectangles and, when a tile texture is set, the background tiles, so it must
 * run again after the rectangle or the size changes. AddObject and IsBisyByObject check the range
 * before touching a cell, and GetTileNumberUnderMouse maps a screen point back to a cell. Draw
 * paints an optional stretched background and then the background tiles.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhantomEngine2D.Map2D
{
    public abstract class BaseMap2D : IBaseMap2D
    {
        /// <summary>
        /// for perfomance
        /// </summary>
        protected List<Struct4MouseC> Struct4MouseClist;
        /// <summary>
        /// 2D field , @values of this field is id's of objects in that location
        /// </summary>
        protected int[,] map2d;

        protected Texture2D[] _bgTileTexture;
        protected Texture2D _bgTexture;
        protected Vector2 MapSize;
        protected float tilewidth;
        protected float tileheight;
        protected Rectangle _rect;
        //Drawing bg
        private bool _DrawBg=false;
        private bool _DrawBgTiles=false;
        /// <summary>
        /// Replaces the screen rectangle only. The tile size and hit rectangles follow on the next
        /// GenerateNewMap.
        /// </summary>
        public Rectangle SetRect
        {
            private get { return new Rectangle(); }
            set
            {
                _rect = value;

            }
        }

        public void SetBgTexture(Texture2D t)
        {
            _bgTexture = t;
            if (t != null)
                _DrawBg = true;
            else _DrawBg = false;
        }

        /// <summary>
        /// Tiles are built only for a non-null texture; null just turns tile drawing off.
        /// </summary>
        public void SetBgTileTexture(Texture2D t)
        {
            _bgTileTexture = new Texture2D[] {t};
            if (t != null)
            {
                _DrawBgTiles = true;
                GenerateBgTiles();
            }
            else
            {
                _DrawBgTiles = false;
                
            }
            
        }

        public Vector2 GetMapPos()
        {
            return new Vector2(_rect.X, _rect.Y);
        }

       protected  List<BGTile> BGTiles = new List<BGTile>();
       public BaseMap2D(int XCount, int YCount, Texture2D BgTex, Texture2D BgTileTex, Rectangle rect)
        {
            _rect = rect;
            MapSize = new Vector2(XCount, YCount);
            SetBgTexture(BgTex);
            // On first construction the tile size is still 0 here, so GenerateNewMap, called last,
            // rebuilds the tiles with the real size.
            SetBgTileTexture(BgTileTex);
            GenerateNewMap(XCount, YCount);
        }

        /// <summary>
        /// Generate new map
        /// </summary>
        /// <param name="XCount">count of x tiles</param>
        /// <param name="YCount">count of y tiles</param>
        public void GenerateNewMap(int XCount, int YCount)
        {
            MapSize = new Vector2(XCount, YCount);
            // Float division, truncated later by int casts. For example, a 645-pixel width over 7
            // columns gives 92.14, drawn as 92-pixel tiles.
            tilewidth = _rect.Width/MapSize.X;
            tileheight = _rect.Height/MapSize.Y;
            // Indexed [x, y]. A new array is all zeros, so every cell starts free.
            map2d = new int[((int) MapSize.X), (int) MapSize.Y];
            Struct4MouseClist = new List<Struct4MouseC>();
            for (int i = 0; i < MapSize.X; i++)
            {
                for (int j = 0; j < MapSize.Y; j++)
                {

                    // Hit rectangles are in screen space. Cell (2, 1) with 64×64 tiles on a map at
                    // (100, 50) covers x from 228 to 291 and y from 114 to 177.
                    Struct4MouseC obj = new Struct4MouseC(i, j, (int) tilewidth, (int) tileheight , GetMapPos());
                        
                    Struct4MouseClist.Add(obj);
                }
            }
            if (_DrawBgTiles)
            {
                GenerateBgTiles();
            }

           }

        private void GenerateBgTiles()
        {
            BGTiles = new List<BGTile>();
            for (int i = 0; i < MapSize.X; i++)
            {
                for (int j = 0; j < MapSize.Y; j++)
                {

                    BGTile obj = new BGTile(i, j, _bgTileTexture, (int)tilewidth, (int)tileheight);
                    obj.Pos += GetMapPos();
                    BGTiles.Add(obj);
                }
            }
        }

        public virtual void AddObject(int id, int X_Pos_On_Map, int Y_Pos_On_Map)
        {
            if (X_Pos_On_Map != -1 & Y_Pos_On_Map > -1)
            {
                // Ids go in only for in-range, free cells; a busy cell keeps its id.
                if (MapSize.X > X_Pos_On_Map & MapSize.Y > Y_Pos_On_Map)
                {
                    if (!IsBisyByObject(X_Pos_On_Map, Y_Pos_On_Map))
                        map2d[X_Pos_On_Map, Y_Pos_On_Map] = id;
                }
            }
        }

        public bool IsBisyByObject(int X_Pos_On_Map, int Y_Pos_On_Map)
        {
            if (X_Pos_On_Map != -1 & Y_Pos_On_Map > -1)
            {
                if (MapSize.X > X_Pos_On_Map & MapSize.Y > Y_Pos_On_Map)
                {
                    // Only positive ids count as occupying a cell; zero or negative leaves it
                    // free. Out-of-range input returns false.
                    if (map2d[X_Pos_On_Map, Y_Pos_On_Map] > 0)
                        return true;
                }
            }

            return false;
        }

        public Vector2 GetTileNumberUnderMouse(Vector2 pos)
        {
            // A 1×1 rectangle represents the point. The first cell in list order that intersects
            // it wins, or (-1, -1) is returned if none does.
            Rectangle posr = new Rectangle((int)pos.X, (int)pos.Y, 1, 1);
            foreach (Struct4MouseC Struct4MouseC in Struct4MouseClist)
            {
                Rectangle rect = Struct4MouseC.Rect;
                if (rect.Intersects(posr))
                {
                    return Struct4MouseC.PosOnMap;
                }
            }
            return new Vector2(-1);
        }

        public virtual void Update(GameTime gameTime)
        {
            for (int i = 0; i < BGTiles.Count; i++)
            {
                BGTile tile = BGTiles[i];
                tile.Update(gameTime);
            }
        }

        public virtual void Draw(GameTime gameTime, SpriteBatch sb)
        {
            if (_DrawBg)
            {
                // The background is stretched over the whole map rectangle.
                sb.Draw(_bgTexture, _rect, Color.White);
            }
            if (_DrawBgTiles)
            {
                for (int i = 0; i < BGTiles.Count; i++)
                {
                    BGTile tile = BGTiles[i];
                    tile.Draw(sb,gameTime);
                }
            }
            
        }

        /// <summary>
        /// One cell's screen hit rectangle with its grid coordinates, precomputed by
        /// GenerateNewMap.
        /// </summary>
        protected struct Struct4MouseC
        {
            public Rectangle Rect;//on map
            public Vector2 PosOnMap;

            public Struct4MouseC(int X_On_Map, int Y_On_Map, int width, int height, 
                Vector2 shift)
            {
                Rect = new Rectangle(X_On_Map*width + (int)shift.X, Y_On_Map*height + (int)shift.Y, width, height);
                PosOnMap = new Vector2(X_On_Map, Y_On_Map);
            }         
        }
    }
}
