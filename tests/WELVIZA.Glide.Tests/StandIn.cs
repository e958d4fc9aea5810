using System;
using System.Runtime.InteropServices;

namespace Glide.Tests
{
    // The test-only entry points of the user32 stand-in (stubs/user32.c).
    internal static class StandIn
    {
        [DllImport("user32.dll")] internal static extern void StubSetDesktop(int width, int height);
        [DllImport("user32.dll")] internal static extern IntPtr StubAddMenu(int left, int top, int right, int bottom);
        [DllImport("user32.dll")] internal static extern void StubAddMenuRow(IntPtr menuWindow, int height, uint flags);
        [DllImport("user32.dll")] internal static extern void StubClearMenus();
        /// <summary>
        /// time is the event's millisecond timestamp, from which the guard derives speed.
        /// </summary>
        [DllImport("user32.dll")] internal static extern void StubMouseMove(int x, int y, uint time);
    }
}
