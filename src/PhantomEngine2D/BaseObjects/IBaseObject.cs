/*
 * Contract for a drawable, animatable object: position, size, sprite-batch drawing parameters,
 * frame timing, an active flag, and per-frame Update and Draw; ITile extends it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace PhantomEngine2D.BaseObjects
{
    public interface IBaseObject
    {
        Vector2 Pos { get; set; }
        Vector2 Size { get; }
        int TimeForFrame { get; set; }
        int fps { get; set; }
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
