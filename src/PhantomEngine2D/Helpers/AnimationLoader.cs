using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PhantomEngine2D.Helpers
{
    public static class AnimationLoader
    {
        /// <summary>
        /// Loads the frames of one animation, named by the prefix and the frame number from 0: a
        /// prefix "anim_" with a count of 3 loads anim_0, anim_1 and anim_2.
        /// </summary>
        public static Texture2D[] Load(ContentManager content, string prefix, int count)
        {
            Texture2D[] frames = new Texture2D[count];
            for (int i = 0; i < count; i++)
            {
                frames[i] = content.Load<Texture2D>(prefix + i);
            }
            return frames;
        }
    }
}
