/*
 * Same members as IBaseObject minus fps; it is a separate interface, so implementing one does not
 * satisfy the other.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace PhantomEngine2D.BaseObjects
{
    public interface IBaseObject2
    {
        Vector2 Pos { get; set; }
        Vector2 Size { get; }
        int TimeForFrame { get; set; }
        float Rotation { get; set; }
        float LayerDepth { get; set; }
        SpriteEffects Effects { get; set; }
        Color Color { get;set; }
        Vector2 Origin { get; } 
        Rectangle Rect_In_World { get; }
        void StartAnimate();
        void StopAnimate();
        bool IsActive { get; set; }
        void Update(GameTime gameTime);
        void Draw(SpriteBatch spriteBatch, GameTime gameTime);
    }
}
