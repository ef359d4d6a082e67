/*
 * Static texture slots, null until Game1.LoadContent assigns them; the p fields hold animation
 * frame arrays and the rest hold single textures.
 */
using Microsoft.Xna.Framework.Graphics;

namespace MinionsPuzzleLevelLib
{
    public static class TexturesContaner
    {
        public static Texture2D M1;
        public static Texture2D M2;
        public static Texture2D M3;
        public static Texture2D s1;
        public static Texture2D[] p1;
        public static Texture2D[] p2;
        public static Texture2D[] p3;
        public static Texture2D r1;
        public static Texture2D r2;
        public static Texture2D shl;
        public static Texture2D shr;
    }
}
