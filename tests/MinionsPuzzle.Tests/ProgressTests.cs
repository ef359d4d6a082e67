using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using MinionsPuzzleXNA;
using MinionsPuzzleXNA.savers;
using MinionsPuzzleXNA.Screens.FinishScreen;
using PhantomEngine2D.ScreenManager;
using Xunit;

namespace MinionsPuzzle.Tests
{
    /// <summary>
    /// The shipped categories, the level screen's locks and pages, and the results GameScreen saves
    /// when a level is solved.
    /// </summary>
    [Collection("Game")]
    public class ProgressTests
    {
        /// <summary>
        /// Each shipped level in order: its width and height, then each swipe of its solution as the
        /// cell and the direction.
        /// </summary>
        private static readonly int[][] Solutions =
        {
            new[] { 6, 3, 0, 1, 1, 0 },
            new[] { 6, 4, 2, 0, 0, 1, 5, 1, -1, 0 },
            new[] { 6, 4, 2, 0, 1, 0, 3, 3, 0, -1, 5, 1, -1, 0 },
            new[] { 6, 4, 2, 0, 1, 0 },
            new[] { 6, 4, 0, 3, 1, 0 },
            new[] { 6, 4, 2, 2, -1, 0, 1, 2, 1, 0 },
            new[] { 6, 4, 5, 1, -1, 0 },
            new[] { 6, 4, 0, 3, 1, 0, 0, 0, 1, 0 },
            new[] { 6, 4, 5, 1, -1, 0, 3, 3, 0, -1, 3, 2, -1, 0 },
            new[] { 6, 4, 5, 0, -1, 0, 4, 3, -1, 0 },
            new[] { 6, 4, 2, 2, -1, 0, 1, 0, 0, 1, 5, 1, -1, 0 },
            new[] { 6, 4, 3, 1, -1, 0, 1, 3, 0, -1, 5, 2, -1, 0 },
            new[] { 6, 4, 4, 1, -1, 0, 0, 2, 0, -1, 2, 1, -1, 0 },
            new[] { 6, 4, 0, 2, 0, -1, 3, 2, -1, 0, 3, 1, -1, 0 },
            new[] { 6, 4, 4, 2, 1, 0, 1, 2, 1, 0, 4, 2, 0, -1, 4, 1, -1, 0 },
            new[] { 6, 4, 2, 0, 0, 1, 2, 1, -1, 0, 3, 1, -1, 0 },
            new[] { 6, 4, 1, 0, -1, 0, 0, 2, 0, -1 },
            new[] { 6, 4, 3, 0, 0, 1, 0, 2, 1, 0, 2, 2, 0, -1 },
        };

        private readonly GameFixture game;

        public ProgressTests(GameFixture game)
        {
            this.game = game;
        }

        private void Solve(int shipped)
        {
            int[] solution = Solutions[shipped];
            for (int i = 2; i < solution.Length; i += 4)
                game.SwipeCell(solution[0], solution[1], solution[i], solution[i + 1], solution[i + 2], solution[i + 3]);
        }

        private static List<LevelResData> Results(int category)
        {
            ResLoader loader = new ResLoader();
            return loader.LevelsResListSaverLoader.LoadFromMemoryStream(loader.ReadDatFile(category));
        }

        [Fact]
        public void NextPlaysEveryShippedLevelInTurnAndMovesOnToCategory1()
        {
            game.Do(() =>
            {
                GameFixture.ClearSaves();
                game.OpenLevelScreen(0);
                game.Click(160, 140);
                for (int shipped = 0; shipped < Solutions.Length; shipped++)
                {
                    game.WaitFor(100, 100, Color.White);
                    Assert.Equal(shipped < 16 ? 0 : 1, Commons.selectedCateg);
                    Assert.Equal(shipped < 16 ? shipped + 1 : shipped - 15, Commons.LevelNumber);
                    if (shipped == 15)
                    {
                        // Back, and level 16 again from the second page.
                        game.Click(45, 45);
                        game.WaitFor(160, 140, GameFixture.Orange);
                        game.Click(750, 240);
                        game.Click(400, 240);
                        game.WaitFor(100, 100, Color.White);
                    }
                    if (shipped == 16)
                    {
                        // Back: category 1 on its first page, with its first page dot marked.
                        game.Click(45, 45);
                        game.WaitFor(340, 240, GameFixture.Orange);
                        Assert.Equal(GameFixture.Beige, game.Pixel(50, 240));
                        Assert.Equal(GameFixture.Blue, game.Pixel(410, 455));
                        game.Click(340, 240);
                        game.WaitFor(100, 100, Color.White);
                    }
                    Solve(shipped);
                    // The finish screen, with the next button but on the very last level.
                    bool last = shipped == Solutions.Length - 1;
                    game.WaitFor(400, 310, last ? GameFixture.Beige : GameFixture.Orange);
                    Assert.Equal(3, FinishInfo.Stars);
                    game.Click(400, 310);
                }
                // Every level of category 0 is open and has stars.
                Assert.All(Results(0), result => Assert.True(!result.IsBlockedLevel && result.Stars > 0));
                Assert.Equal(16, Results(0).Count);
            });
        }

        [Fact]
        public void LevelScreenShowsTheOpenLevelsTheirStarsAndThePages()
        {
            game.Do(() =>
            {
                GameFixture.ClearSaves();
                game.OpenLevelScreen(0);
                Assert.Equal(GameFixture.Orange, game.Pixel(160, 140));
                Assert.Equal(GameFixture.Grey, game.Pixel(280, 140));
                Assert.Equal(GameFixture.Grey, game.Pixel(640, 340));
                // Two page dots, the first one marked; the right arrow only.
                Assert.Equal(GameFixture.Blue, game.Pixel(386, 455));
                Assert.Equal(GameFixture.Grey, game.Pixel(410, 455));
                Assert.Equal(GameFixture.Beige, game.Pixel(50, 240));
                Assert.Equal(GameFixture.Orange, game.Pixel(750, 240));

                // The second page holds level 16 alone, in the middle.
                game.Click(750, 240);
                Assert.Equal(GameFixture.Grey, game.Pixel(400, 240));
                Assert.Equal(GameFixture.Beige, game.Pixel(160, 140));
                Assert.Equal(GameFixture.Orange, game.Pixel(50, 240));
                Assert.Equal(GameFixture.Beige, game.Pixel(750, 240));
                Assert.Equal(GameFixture.Blue, game.Pixel(410, 455));
                game.Click(50, 240);

                // A locked level does not open.
                game.Click(280, 140);
                Assert.Equal(GameFixture.Grey, game.Pixel(280, 140));

                game.Click(160, 140);
                game.WaitFor(100, 100, Color.White);
                Solve(0);
                game.WaitFor(400, 310, GameFixture.Orange);
                game.OpenLevelScreen(0);
                Assert.Equal(GameFixture.Yellow, game.Pixel(144, 162));
                Assert.Equal(GameFixture.Orange, game.Pixel(280, 140));
                Assert.Equal(GameFixture.Grey, game.Pixel(400, 140));
            });
        }

        [Fact]
        public void CategoryScreenStepsToCategory1AndOpensIt()
        {
            game.Do(() =>
            {
                game.OpenLevelScreen(0);
                game.OpenLevelScreen(1);
                Assert.Equal(1, Commons.selectedCateg);
                // Two levels in the middle, the second locked, on one page.
                Assert.Equal(GameFixture.Orange, game.Pixel(340, 240));
                Assert.Equal(GameFixture.Grey, game.Pixel(460, 240));
                Assert.Equal(GameFixture.Beige, game.Pixel(750, 240));

                ScreenManager.ActivateScreenByName("CategoryScreen");
                Assert.Equal(GameFixture.Purple, game.Pixel(400, 210));
                Assert.Equal(GameFixture.Beige, game.Pixel(730, 240));
                game.Click(60, 240);
                Assert.Equal(GameFixture.Green, game.Pixel(400, 210));
            });
        }

        [Fact]
        public void ASolveIsSavedTheFirstTimeAndThenOnlyWhenItIsFaster()
        {
            game.Do(() =>
            {
                GameFixture.ClearSaves();
                game.OpenLevelScreen(0);
                game.Click(160, 140);
                game.WaitFor(100, 100, Color.White);
                Thread.Sleep(1000);
                Solve(0);
                game.WaitFor(400, 310, GameFixture.Orange);
                // The first solve opens the first two levels and keeps the time and stars of the first.
                Assert.True(FinishInfo.TimeRecord);
                List<LevelResData> results = Results(0);
                Assert.Equal(16, results.Count);
                Assert.Equal(new byte[] { 3, 0, 0 }, results.Take(3).Select(result => result.Stars));
                Assert.Equal(new[] { false, false, true }, results.Take(3).Select(result => result.IsBlockedLevel));
                Assert.InRange(results[0].TimeLevel, 1000, 60000);

                // Replayed faster: the new time is saved.
                game.Click(295, 380);
                game.WaitFor(100, 100, Color.White);
                Solve(0);
                Assert.True(FinishInfo.TimeRecord);
                int best = Results(0)[0].TimeLevel;
                Assert.True(best < results[0].TimeLevel);

                // Slower, with the clock run down to one star: neither time nor stars are saved.
                game.Click(295, 380);
                game.WaitFor(100, 100, Color.White);
                game.Frames(10000);
                Thread.Sleep(best + 100);
                Solve(0);
                Assert.False(FinishInfo.TimeRecord);
                Assert.Equal(1, FinishInfo.Stars);
                Assert.Equal(best, Results(0)[0].TimeLevel);
                Assert.Equal(3, Results(0)[0].Stars);

                // Results kept from before level 1 and level 2 were in the category: a solve of
                // level 1 is a record and opens level 2.
                results = Results(0).Skip(2).ToList();
                ResSaver.SaveMS(new ResLoader().LevelsResListSaverLoader.SaveToMemoryStream(results));
                game.Click(295, 380);
                game.WaitFor(100, 100, Color.White);
                Solve(0);
                Assert.True(FinishInfo.TimeRecord);
                Assert.False(Results(0).Single(result => result.IdLevel == 2).IsBlockedLevel);

                // The menu button, last in the finish screen's row.
                game.Click(505, 380);
                game.WaitFor(770, 450, GameFixture.Orange);
            });
        }
    }
}
