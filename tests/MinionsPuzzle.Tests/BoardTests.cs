using System;
using System.IO;
using Microsoft.Xna.Framework;
using MinionsPuzzleXNA;
using Xunit;

namespace MinionsPuzzle.Tests
{
    /// <summary>
    /// The board's rules, on small levels built as GameScreen builds them, with cells of 100x100
    /// from the top left corner, swiped and looked at as a player does.
    /// </summary>
    [Collection("Game")]
    public class BoardTests
    {
        private const int Green = 1, Purple = 2, Blue = 3, Stone = 100, Portal = 101, RotateLeft = 104, RotateRight = 105, ShiftLeft = 106, ShiftRight = 107;
        private static readonly Color Empty = Color.Black;
        private readonly GameFixture game;

        public BoardTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// A level of width x height cells holding the objects, given as id, x, y.
        /// </summary>
        private level Board(int width, int height, params int[] objects)
        {
            MemoryStream data = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(data);
            writer.Write(width);
            writer.Write(height);
            writer.Write(objects.Length / 3);
            foreach (int value in objects)
                writer.Write(value);
            writer.Write((ushort)1);
            level board = new level(width, height, null, null, new Rectangle(0, 0, width * 100, height * 100));
            board.Load(data);
            game.Update = board.Update;
            return board;
        }

        private void Swipe(int x, int y, int toX, int toY)
        {
            game.Swipe(x * 100 + 50, y * 100 + 50, toX * 100 + 50, toY * 100 + 50);
        }

        private Color Cell(level board, int x, int y)
        {
            return game.Pixel(x * 100 + 50, y * 100 + 50, gameTime =>
            {
                Commons.SpriteBatch.Begin();
                board.Draw(gameTime, Commons.SpriteBatch);
                Commons.SpriteBatch.End();
            });
        }

        private static Color ColorOf(int id)
        {
            return id == Green ? new Color(48, 192, 48) : id == Purple ? new Color(144, 64, 192) : id == Blue ? new Color(48, 96, 224) : GameFixture.Grey;
        }

        private void AssertRow(level board, int y, params int[] ids)
        {
            for (int x = 0; x < ids.Length; x++)
                Assert.Equal(ids[x] == 0 ? Empty : ColorOf(ids[x]), Cell(board, x, y));
        }

        [Fact]
        public void SwipedMinionRollsAlongItsPathAndStopsAgainstAStone()
        {
            game.Do(() =>
            {
                level board = Board(5, 1, Green, 0, 0, Stone, 4, 0);
                int started = 0, stones = 0;
                board.OnHeroStartedMove += () => started++;
                board.OnAtStoneStop += () => stones++;

                Swipe(0, 0, 1, 0);
                AssertRow(board, 0, 0, 0, 0, Green, Stone);
                Assert.Equal(1, started);
                Assert.Equal(1, stones);

                // Nothing stops it on the way back, so it does not slide off the board.
                Swipe(3, 0, 2, 0);
                AssertRow(board, 0, 0, 0, 0, Green, Stone);
                Assert.Equal(1, started);
            });
        }

        [Fact]
        public void SwipeDirectionFollowsTheAngleBands()
        {
            game.Do(() =>
            {
                level board = Board(5, 5, Green, 2, 2, Stone, 4, 2, Stone, 3, 0);
                // 60 degrees from 12 o'clock is a swipe right, 30 degrees a swipe up.
                game.Swipe(250, 250, 337, 200);
                Assert.Equal(ColorOf(Green), Cell(board, 3, 2));
                game.Swipe(350, 250, 379, 200);
                Assert.Equal(ColorOf(Green), Cell(board, 3, 1));
                // Straight down and straight left from the right middle of the board.
                board = Board(5, 5, Green, 2, 2, Stone, 2, 4, Stone, 0, 3);
                game.Swipe(250, 250, 250, 350);
                Assert.Equal(ColorOf(Green), Cell(board, 2, 3));
                game.Swipe(250, 350, 150, 350);
                Assert.Equal(ColorOf(Green), Cell(board, 1, 3));
            });
        }

        [Fact]
        public void KickedMinionSlidesOnKicksTheNextAndFliesOffTheBoard()
        {
            game.Do(() =>
            {
                level board = Board(6, 1, Green, 0, 0, Purple, 2, 0, Blue, 4, 0);
                int collisions = 0, solved = 0;
                board.OnHeroCollision += () => collisions++;
                board.OnSolved += () => solved++;

                Swipe(0, 0, 1, 0);
                AssertRow(board, 0, 0, Green, 0, Purple, 0, 0);
                Assert.Equal(2, collisions);
                Assert.Equal(0, solved);

                // Kicked to the left, green leaves the board too, and with one minion left the
                // puzzle is solved.
                Swipe(3, 0, 2, 0);
                AssertRow(board, 0, 0, 0, Purple, 0, 0, 0);
                Assert.Equal(1, solved);
            });
        }

        [Fact]
        public void PortalPassesTheMinionToItsPartnerOrBacksItOff()
        {
            game.Do(() =>
            {
                level board = Board(5, 3, Green, 0, 0, Purple, 0, 1, Portal, 2, 0, Portal, 2, 2, Stone, 4, 2);
                int portals = 0;
                board.OnThrouthPortalMove += () => portals++;
                Swipe(0, 0, 1, 0);
                Assert.Equal(ColorOf(Green), Cell(board, 3, 2));
                Assert.Equal(Empty, Cell(board, 0, 0));
                Assert.Equal(1, portals);

                // Out of the partner the way runs off the board, so the minion steps back out.
                board = Board(5, 3, Green, 0, 0, Purple, 0, 1, Portal, 2, 0, Portal, 2, 2);
                Swipe(0, 0, 1, 0);
                Assert.Equal(ColorOf(Green), Cell(board, 1, 0));
                Assert.Equal(Empty, Cell(board, 3, 2));

                // Out of the partner the way leads back into the portal it entered: it steps back.
                board = Board(6, 2, Portal, 0, 0, Green, 2, 0, Portal, 5, 0, Purple, 0, 1);
                Swipe(2, 0, 3, 0);
                Assert.Equal(ColorOf(Green), Cell(board, 4, 0));
            });
        }

        [Fact]
        public void RotatorBendsThePathAndShifterTurnsTheHeading()
        {
            game.Do(() =>
            {
                // The left rotator sends the minion one cell up, then it rolls on to the right.
                level board = Board(5, 3, Green, 0, 1, Purple, 0, 2, RotateLeft, 2, 1, Stone, 4, 0);
                Swipe(0, 1, 1, 1);
                Assert.Equal(ColorOf(Green), Cell(board, 3, 0));

                // The right rotator sends a minion rolling down one cell left, then on down.
                board = Board(4, 5, Green, 2, 0, Purple, 3, 4, RotateRight, 2, 2, Stone, 1, 4);
                Swipe(2, 0, 2, 1);
                Assert.Equal(ColorOf(Green), Cell(board, 1, 3));

                // The left shifter turns it up for good.
                board = Board(5, 4, Green, 0, 2, Purple, 0, 3, ShiftLeft, 2, 2, Stone, 2, 0);
                Swipe(0, 2, 1, 2);
                Assert.Equal(ColorOf(Green), Cell(board, 2, 1));

                // The right shifter turns a minion rolling up to the right.
                board = Board(5, 4, Green, 1, 3, Purple, 0, 0, ShiftRight, 1, 1, Stone, 4, 1);
                Swipe(1, 3, 1, 2);
                Assert.Equal(ColorOf(Green), Cell(board, 3, 1));

                // A shifter that would turn it off the board stops it in front, on its own heading.
                board = Board(5, 3, Green, 0, 0, Purple, 0, 2, ShiftLeft, 3, 0);
                Swipe(0, 0, 1, 0);
                Assert.Equal(ColorOf(Green), Cell(board, 2, 0));
            });
        }

        [Fact]
        public void DeadEndIsReportedOnlyWhenNoMinionCanMove()
        {
            game.Do(() =>
            {
                level board = Board(6, 1, Green, 0, 0, Stone, 3, 0, Purple, 5, 0);
                int deadEnds = 0;
                board.OnNoMoreMoves += () => deadEnds++;
                // Green can still roll up to the stone: not a dead end yet.
                Swipe(5, 0, 4, 0);
                AssertRow(board, 0, Green, 0, 0, Stone, Purple, 0);
                Assert.Equal(0, deadEnds);
                // Then neither can move.
                Swipe(0, 0, 1, 0);
                Assert.Equal(1, deadEnds);
            });
        }
    }
}
