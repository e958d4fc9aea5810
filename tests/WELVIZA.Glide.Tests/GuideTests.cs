using System;
using System.Threading;
using Glide.Core;
using Glide.Engine;
using Xunit;

namespace Glide.Tests
{
    // CursorGuard on the user32 stand-in: a menu at x 100..300 with 20-pixel rows, whose third
    // row (y 140..160) has its submenu open to the right at x 300..500, y 140..300.
    public class GuideTests : IDisposable
    {
        private readonly CursorGuard _guard = new CursorGuard();
        private int _stalls;

        public GuideTests()
        {
            StandIn.StubSetDesktop(1920, 1080);
            StandIn.StubClearMenus();
            IntPtr menu = StandIn.StubAddMenu(100, 100, 300, 300);
            // Row 2 counted from zero is the third row, y 140..160 under 20-pixel rows from top
            // 100; only it carries MF_POPUP.
            for (int row = 0; row < 10; row++) StandIn.StubAddMenuRow(menu, 20, row == 2 ? NativeMethods.MF_POPUP : 0);
            // The submenu starts at the menu's right edge (x 300) and at the top of the third row
            // (y 140).
            IntPtr submenu = StandIn.StubAddMenu(300, 140, 500, 300);
            for (int row = 0; row < 8; row++) StandIn.StubAddMenuRow(submenu, 20, 0);
            // Counts stall callbacks so each test can assert how many times the guard stalled.
            _guard.AddStalledHandler(() => _stalls++);
        }

        public void Dispose()
        {
            _guard.Dispose();
            StandIn.StubClearMenus();
            StandIn.StubSetDesktop(0, 0);
        }

        private void Start(bool armed, GuideStrength strength = GuideStrength.Medium)
        {
            _guard.SetStrength(strength);
            Assert.True(_guard.Start(), _guard.GetLastError());
            _guard.Armed = armed;
            Thread.Sleep(300);   // the menu watcher's first scans
        }

        // Moves from (fromX, fromY) to (toX, toY) in dt milliseconds; returns where the cursor ends.
        private static NativeMethods.POINT Move(int fromX, int fromY, int toX, int toY, uint dt)
        {
            // Both events share a time base, so speed is distance over dt; (200,150) to (210,162)
            // in 50 ms is about 15.6 px, roughly 312 px/s.
            StandIn.StubMouseMove(fromX, fromY, 1000);
            StandIn.StubMouseMove(toX, toY, 1000 + dt);
            NativeMethods.GetCursorPos(out NativeMethods.POINT cursor);
            return cursor;
        }

        [Fact]
        public void SlowDiagonalMoveIsHeldOnTheRowBandAndStallsOnce()
        {
            Start(armed: true);

            // Under Medium the hold stops y at 156, short of the row's bottom at 160, while x
            // passes unchanged.
            Assert.Equal(new NativeMethods.POINT(210, 156), Move(200, 150, 210, 162, 50));
            // A second move 50 ms later is held at the same y but must not raise a second stall.
            StandIn.StubMouseMove(220, 174, 1100);
            NativeMethods.GetCursorPos(out NativeMethods.POINT cursor);

            Assert.Equal(new NativeMethods.POINT(220, 156), cursor);
            Assert.Equal(2, _guard.GetMoveCount());
            Assert.Equal(1, _stalls);
        }

        [Fact]
        public void NotArmedTheMovePassesUnchanged()
        {
            Start(armed: false);

            Assert.Equal(new NativeMethods.POINT(210, 162), Move(200, 150, 210, 162, 50));
            Assert.Equal(0, _stalls);
        }

        [Theory]
        [InlineData(200, 150, 190, 162, 50)]   // moving left
        [InlineData(298, 150, 308, 162, 50)]   // past the submenu's edge
        [InlineData(200, 150, 230, 180, 30)]   // faster than Medium allows
        [InlineData(200, 150, 210, 130, 50)]   // away from the submenu's rows
        public void ItLetsGo(int fromX, int fromY, int toX, int toY, uint dt)
        {
            Start(armed: true);

            Assert.Equal(new NativeMethods.POINT(toX, toY), Move(fromX, fromY, toX, toY, dt));
            Assert.Equal(0, _stalls);
        }

        [Theory]
        [InlineData(GuideStrength.Gaming, 158)]   // 800 px/s is under Gaming's limit; its band ends at 160 - 2
        [InlineData(GuideStrength.Safe, 180)]     // and over Safe's
        public void StrengthSetsHowFastAMoveMayBeHeld(GuideStrength strength, int endY)
        {
            Start(armed: true, strength);

            // 30 px by 30 px is about 42.4 px; in 53 ms that is about 800 px/s.
            Assert.Equal(new NativeMethods.POINT(230, endY), Move(200, 150, 230, 180, 53));
        }

        [Fact]
        public void StopRemovesTheHook()
        {
            Start(armed: true);
            _guard.Stop();

            // After Stop the move comes through as if the guard were not armed.
            Assert.Equal(new NativeMethods.POINT(210, 162), Move(200, 150, 210, 162, 50));
            Assert.Equal(0, _stalls);
        }
    }
}
