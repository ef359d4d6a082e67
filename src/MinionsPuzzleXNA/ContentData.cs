/*
 * Holds game textures in static fields that any class can read, and fills the animation frame
 * arrays in one pass through PreLoadTextures. Every load goes through Commons.Content, so that
 * content manager must be ready before PreLoadTextures runs. Code that reads an array field before
 * that call sees null. Each animation is loaded by handing AnimationLoader a content path prefix
 * and a number that goes with it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using PhantomEngine2D;
using PhantomEngine2D.Helpers;

namespace MinionsPuzzleXNA
{
    public static class ContentData
    {
        /// <summary>
        /// Button, Earth, cloud, MenuPuzzle, LevelBgTex and LoadingData_Tex are not assigned by
        /// PreLoadTextures, so they stay null until something assigns them. InformationScreen reads
        /// LoadingData_Tex in its constructor.
        /// </summary>
        public static Texture2D Button;
        public static Texture2D Earth;
        public static Texture2D cloud;
        public static Texture2D MenuPuzzle;
        public static Texture2D LevelBgTex;
        public static Texture2D[] LoadingData_Tex;
        public static Texture2D[] handup;
        public static Texture2D[] handdown;
        public static Texture2D[] Minion1CryAnimation;
        public static Texture2D[] Minion2CryAnimation;
        public static Texture2D[] Minion3CryAnimation;
        public static Texture2D[] Min1Anim1;
        public static Texture2D[] Min1Anim2;
        public static Texture2D[] Min2Anim1;
        public static Texture2D[] Min2Anim2;
        public static Texture2D[] Min3Anim1;
        public static Texture2D[] Min3Anim2;
        public static Texture2D[] Min3Anim3;
        public static Texture2D[] cloudAnim;
        public static Texture2D[] PortalAnim;
        public static Texture2D[] island1AnimationTextures;
        public static Texture2D[] island2AnimationTextures;
        public static Texture2D[] island3AnimationTextures;
        public static Texture2D[] treeAnim;
        public static Texture2D[] AnimLeft;
        public static Texture2D[] AnimUp;
        public static Texture2D[] AnimClip;
        /// <summary>
        /// Assigns each array field from handup through AnimClip with one AnimationLoader call per
        /// animation, and calling it again replaces every array. The paths load the green, purple
        /// and blue hero sets for the game screen first, then the category-screen portal and island
        /// sets, then the menu loading-scene sets.
        /// </summary>
        public static void PreLoadTextures()
        {
            // Each call pairs a content path prefix with its own number: 17 for both hand sets
            // here, and as high as 39 for the tree. The stored array is whatever AnimationLoader
            // returns for that pair.
            handup = AnimationLoader.Load(Commons.Content, "Screen/GameScreen/MainCategory/handAnimation/HandUp/skeleton-AnimUp", 17);
            handdown = AnimationLoader.Load(Commons.Content, "Screen/GameScreen/MainCategory/handAnimation/HandDown/skeleton-AnimDown", 17);
            Minion1CryAnimation = AnimationLoader.Load(Commons.Content, "Screen/GameScreen/MainCategory/heroGreen/AnimCry/skeleton-AnimCry", 24);
            Minion2CryAnimation = AnimationLoader.Load(Commons.Content, "Screen/GameScreen/MainCategory/heroPurple/AnimCry/skeleton-AnimCry", 23);
            Minion3CryAnimation = AnimationLoader.Load(Commons.Content, "Screen/GameScreen/MainCategory/heroBlue/AnimCry/skeleton-AnimCry", 26);
            Min1Anim1 = AnimationLoader.Load(Commons.Content, "Screen/GameScreen/MainCategory/heroGreen/AnimEye/skeleton-AnimEye", 19);
            Min1Anim2 = AnimationLoader.Load(Commons.Content, "Screen/GameScreen/MainCategory/heroGreen/AnimUp/skeleton-AnimUp", 17);
            Min2Anim1 = AnimationLoader.Load(Commons.Content, "Screen/GameScreen/MainCategory/heroPurple/AnimLeft/skeleton-AnimLeft", 22);
            Min2Anim2 = AnimationLoader.Load(Commons.Content, "Screen/GameScreen/MainCategory/heroPurple/AnimUp/skeleton-AnimUp", 36);
            Min3Anim1 = AnimationLoader.Load(Commons.Content, "Screen/GameScreen/MainCategory/heroBlue/AnimEyeLeft/skeleton-TopEyeLeft", 29);
            Min3Anim2 = AnimationLoader.Load(Commons.Content, "Screen/GameScreen/MainCategory/heroBlue/AnimRight/skeleton-HeroRight", 19);
            Min3Anim3 = AnimationLoader.Load(Commons.Content, "Screen/GameScreen/MainCategory/heroBlue/AnimTop/skeleton-Top", 29);
            cloudAnim = AnimationLoader.Load(Commons.Content, "Screen/GameScreen/MainCategory/SmokAnimation/Anim1/SmokeAnimation", 9);
            // The portal and island sets come from the category screen's folders, although they
            // are loaded here together with the game-screen sets.
            PortalAnim = AnimationLoader.Load(Commons.Content, "Screen/CategoryScreen/MainCategory/Category3/PortalBlue/Portal_", 36);
            island1AnimationTextures = AnimationLoader.Load(Commons.Content, "Screen/CategoryScreen/MainCategory/Category1/GreenHero/Anim/skeleton-AnimUp", 17);
            island2AnimationTextures = AnimationLoader.Load(Commons.Content, "Screen/CategoryScreen/MainCategory/Category2/PurpleHero/Anim1/skeleton-AnimUp", 36);
            island3AnimationTextures = AnimationLoader.Load(Commons.Content, "Screen/CategoryScreen/MainCategory/Category3/BlueAnim/keleton-HeroRight", 19);
            treeAnim = AnimationLoader.Load(Commons.Content, "Screen/MenuScreen/MainCategory/LoadAnimation/AnimTree/animationTree_", 39);
            AnimLeft = AnimationLoader.Load(Commons.Content, "Screen/MenuScreen/MainCategory/LoadAnimation/heroPurple/AnimLeft/skeleton-AnimTopHand", 22);
            AnimUp = AnimationLoader.Load(Commons.Content, "Screen/MenuScreen/MainCategory/LoadAnimation/heroGreen/AnimUp/skeleton-AnimUp", 14);
            AnimClip = AnimationLoader.Load(Commons.Content, "Screen/MenuScreen/MainCategory/LoadAnimation/BlackMonster/skeleton-AnimClip", 34);
        }
    }
}
