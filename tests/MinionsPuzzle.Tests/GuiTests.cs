using PhantomEngine2D.ScreenManager;
using Xunit;

namespace MinionsPuzzle.Tests
{
    /// <summary>
    /// Buttons as the menus use them.
    /// </summary>
    [Collection("Game")]
    public class GuiTests
    {
        private readonly GameFixture game;

        public GuiTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void AButtonClicksWhenPressedAndReleasedOverIt()
        {
            game.Do(() =>
            {
                ScreenManager.ActivateScreenByName("MainMenu");
                game.WaitFor(770, 450, GameFixture.Orange);
                // Pressed on play, released off it; pressed off it, released on it.
                game.Press(400, 240);
                game.Release(600, 240);
                game.Press(600, 240);
                game.Release(400, 240);
                game.Frame();
                Assert.Equal(GameFixture.Beige, game.Pixel(45, 45));

                // Info, and its back button back to the menu.
                game.Click(770, 450);
                game.WaitFor(45, 45, GameFixture.Orange);
                game.Click(45, 45);
                game.WaitFor(45, 45, GameFixture.Beige);
                Assert.Equal(GameFixture.Orange, game.Pixel(770, 450));

                game.Click(400, 240);
                game.WaitFor(45, 45, GameFixture.Orange);
                // The category screen: back top left, the arrows at the middle of the sides; the
                // left one is hidden on the first category and a click on it changes nothing.
                Assert.Equal(GameFixture.Orange, game.Pixel(730, 240));
                Assert.Equal(GameFixture.Beige, game.Pixel(60, 240));
                game.Click(60, 240);
                Assert.Equal(GameFixture.Green, game.Pixel(400, 210));
                game.Click(45, 45);
                game.WaitFor(770, 450, GameFixture.Orange);
            });
        }
    }
}
