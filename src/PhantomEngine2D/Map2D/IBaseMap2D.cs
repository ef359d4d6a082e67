/*
 * Contract for a grid map: background textures, building an X-by-Y grid, placing objects by
 * integer id at tile coordinates, occupancy checks, mapping a position to a tile, and per-frame
 * update and draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhantomEngine2D.Map2D
{
   public interface IBaseMap2D
   {
       Rectangle SetRect { set;}
       
       void SetBgTexture(Texture2D t);

       void SetBgTileTexture(Texture2D t);
       Vector2 GetMapPos();

       void GenerateNewMap(int XCount, int YCount);
       void AddObject(int id, int X_Pos_On_Map, int Y_Pos_On_Map);
       bool IsBisyByObject(int X_Pos_On_Map, int Y_Pos_On_Map);
       Vector2 GetTileNumberUnderMouse(Vector2 pos);
       
       void Update(GameTime gameTime);
       void Draw(GameTime gameTime, SpriteBatch sb);
   }
}
