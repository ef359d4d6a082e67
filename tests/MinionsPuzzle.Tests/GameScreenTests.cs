using Microsoft.Xna.Framework;
using Xunit;

namespace MinionsPuzzle.Tests
{
    /// <summary>
    /// The game screen around the board: the hint, the timer's stars, the dead end, restart and back.
    /// </summary>
    [Collection("Game")]
    public class GameScreenTests
    {
        private readonly GameFixture game;

        public GameScreenTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void HintTimerDeadEndRestartAndBack()
        {
            game.Do(() =>
            {
                GameFixture.ClearSaves();
                game.OpenLevelScreen(0);
                game.Click(160, 140);
                game.WaitFor(100, 100, Color.White);
                // The hand lies over the green minion of level 1 until the first touch.
                Assert.NotEqual(GameFixture.Green, game.Pixel(190, 290));
                // It slides to between the minions and lets go there before it starts over.
                Color hand = new Color(160, 160, 160);
                game.WaitFor(400, 300, hand);
                game.Frames(320);
                Assert.Equal(hand, game.Pixel(400, 300));
                game.Click(400, 150);
                Assert.Equal(GameFixture.Green, game.Pixel(190, 290));

                game.SwipeCell(6, 3, 0, 1, 1, 0);
                game.WaitFor(400, 310, GameFixture.Orange);
                game.Click(400, 310);
                game.WaitFor(100, 100, Color.White);

                // Level 2: purple rolls up to the stone and no minion is left a move.
                Assert.Equal(GameFixture.Beige, game.Pixel(20, 340));
                game.SwipeCell(6, 4, 2, 2, -1, 0);
                Assert.Equal(GameFixture.Orange, game.Pixel(20, 340));
                Assert.Equal(GameFixture.Purple, game.Pixel(261, 300));

                game.Click(45, 435);
                Assert.Equal(GameFixture.Beige, game.Pixel(20, 340));
                Assert.Equal(GameFixture.Purple, game.Pixel(351, 300));

                // Restarted, the level has no time bonus: 2 moves of 9 s, a star less at half time
                // and one star left at the end.
                Assert.Equal(GameFixture.Yellow, game.Pixel(761, 119));
                game.Frames(9100);
                Assert.Equal(GameFixture.Grey, game.Pixel(761, 119));
                Assert.Equal(GameFixture.Yellow, game.Pixel(740, 113));
                game.Frames(9000);
                Assert.Equal(GameFixture.Grey, game.Pixel(740, 113));
                Assert.Equal(GameFixture.Yellow, game.Pixel(719, 119));

                game.Click(45, 45);
                game.WaitFor(160, 140, GameFixture.Orange);
            });
        }
    }
}
