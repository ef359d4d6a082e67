/*
 * Map-tile and base-object contract with a read-only integer identifier added.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using PhantomEngine2D.Map2D;
using PhantomEngine2D.BaseObjects;


namespace MinionsPuzzleLevelLib
{
    public interface IActiveObject : ITile, IBaseObject
    {
        int Id { get; }
    }
}
