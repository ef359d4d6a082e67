/*
 * Base object that also reports its read-only column and row on the map.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using PhantomEngine2D.BaseObjects;

namespace PhantomEngine2D.Map2D
{
    public interface ITile:IBaseObject
    {
       int X_On_Map { get;  }
       int Y_On_Map { get;  }
    }
}
