/*
 * A background thread polls for open popup-menu windows and publishes a MenuSnapshot that other
 * threads read through Snapshot(). Each scan keeps up to the three leftmost menu windows, reads
 * their item rectangles, makes the leftmost one primary, and looks for a cascade that opens to its
 * right. When the window handles are unchanged and the last full scan is under 500 ms old, the
 * cached snapshot is reused. The thread polls every 40 ms while a menu is shown and every 100 ms
 * otherwise. FindNearestItem then maps a cursor point to an item of a captured menu.
 */
namespace Glide.Engine
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using Glide.Core;

    internal struct MenuItemEntry
    {
        public NativeMethods.RECT Rect;
        public bool HasSubmenu;
        public bool IsSeparator;
    }

    internal sealed class MenuWindow
    {
        public nint WindowHandle;
        public nint MenuHandle;
        public NativeMethods.RECT Bounds;
        public MenuItemEntry[] Items;
    }

    internal sealed class MenuSnapshot
    {
        /// <summary>
        /// Shared "no menu" instance, returned whenever a scan finds nothing usable; Scan never
        /// stores it as the cache, so it is never modified there.
        /// </summary>
        public static readonly MenuSnapshot Empty = new MenuSnapshot();
        public bool IsPopupCandidate;
        public long LastCheckedTicks;
        public MenuWindow PrimaryMenu;
        public MenuWindow SecondaryMenu;

        /// <summary>
        /// Milliseconds since this snapshot was built or last confirmed by a cached rescan,
        /// converted from Stopwatch ticks.
        /// </summary>
        public int ElapsedMs()
        {
            return (int)((Stopwatch.GetTimestamp() - LastCheckedTicks) * 1000 / Stopwatch.Frequency);
        }
    }

    internal sealed class MenuWatcher : IDisposable
    {
        private const int BusyPollMs = 40;
        private const int IdlePollMs = 100;
        private const int RescanAfterMs = 500;
        public const int WatchDelayMs = 400;
        private const int CascadeOverlapTolerancePx = 8;

        private Thread thread;
        private volatile bool running;

        /// <summary>
        /// Replaced as a whole reference by the scanner thread, so readers see either the old
        /// snapshot or the new one.
        /// </summary>
        private MenuSnapshot current = MenuSnapshot.Empty;
        private nint[] lastHandles = new nint[0];
        private long lastScanTicks;
        private int menuCount;
        private MenuSnapshot cachedSnapshot;

        public MenuSnapshot Snapshot()
        {
            return this.current;
        }

        public int GetMenuCount()
        {
            return this.menuCount;
        }

        private void SetMenuCount(int count)
        {
            this.menuCount = count;
        }

        public void Start()
        {
            if (this.running)
            {
                return;
            }
            this.running = true;
            this.thread = new Thread(this.Loop) { IsBackground = true, Name = @"MenuScanner" };
            this.thread.Start();
        }

        /// <summary>
        /// Joins before resetting current, so the loop cannot overwrite the Empty snapshot after
        /// the reset. The join can wait for up to one scan plus one sleep.
        /// </summary>
        public void Stop()
        {
            this.running = false;
            this.thread?.Join();
            this.current = MenuSnapshot.Empty;
        }

        /// <summary>
        /// A scan that throws is logged, and readers get Empty; the loop then sleeps the idle
        /// interval and tries again.
        /// </summary>
        private void Loop()
        {
            while (this.running)
            {
                var hasMenu = false;
                try
                {
                    var snap = this.Scan();
                    this.current = snap;
                    hasMenu = snap.IsPopupCandidate || snap.PrimaryMenu != null;
                }
                catch (Exception e)
                {
                    Logger.LogError(@"MenuScanner.Loop", e);
                    this.current = MenuSnapshot.Empty;
                }

                Thread.Sleep(hasMenu ? BusyPollMs : IdlePollMs);
            }
        }

        private MenuSnapshot Scan()
        {
            var windows = NativeMethods.FindMenuWindows();
            if (windows.Count == 0)
            {
                this.lastHandles = new nint[0];
                this.SetMenuCount(0);
                return MenuSnapshot.Empty;
            }

            // Keeps the three leftmost windows, and the sort also gives a stable order for the
            // handle comparison below.
            windows.Sort((x, y) => x.Rect.Left.CompareTo(y.Rect.Left));
            if (windows.Count > 3)
            {
                windows = windows.GetRange(0, 3);
            }

            var handles = windows.Select(w => w.Handle).ToArray();
            // Handles must match position by position. On the first scan lastScanTicks is 0, so
            // stale is true and a full read happens.
            var same = handles.Length == this.lastHandles.Length
                       && handles.Zip(this.lastHandles, (a, b) => a == b).All(b => b);
            var stale = (Stopwatch.GetTimestamp() - this.lastScanTicks) * 1000 / Stopwatch.Frequency > RescanAfterMs;
            // Only a cache that has a primary menu is reused. Its timestamp is refreshed in place,
            // so readers that already hold it see the new LastCheckedTicks.
            if (same && !stale && this.cachedSnapshot != null && this.cachedSnapshot.PrimaryMenu != null)
            {
                this.cachedSnapshot.LastCheckedTicks = Stopwatch.GetTimestamp();
                return this.cachedSnapshot;
            }

            var infos = new List<MenuWindow>();
            foreach (var baseWindow in windows)
            {
                var info = ReadMenu(baseWindow);
                if (info != null)
                {
                    infos.Add(info);
                }
            }

            this.lastHandles = handles;
            this.lastScanTicks = Stopwatch.GetTimestamp();
            this.SetMenuCount(infos.Count);
            if (infos.Count == 0)
            {
                return MenuSnapshot.Empty;
            }

            infos.Sort((x, y) => x.Bounds.Left.CompareTo(y.Bounds.Left));
            var primary = infos[0];
            MenuWindow rightCascade = null;
            foreach (var candidate in infos)
            {
                if (candidate == primary)
                {
                    continue;
                }
                // A cascade starts at or to the right of the primary's right edge, within 8 px of
                // overlap, and overlaps it vertically. Example: primary Left 100, Right 300, Top
                // 50, Bottom 400, and candidate Left 295, Top 200, Bottom 500: 295 >= 292 and the
                // spans overlap, so it counts.
                if (candidate.Bounds.Left >= primary.Bounds.Right - CascadeOverlapTolerancePx &&
                    candidate.Bounds.Bottom > primary.Bounds.Top && candidate.Bounds.Top < primary.Bounds.Bottom)
                {
                    rightCascade = candidate;
                    break;
                }
            }

            var snap = new MenuSnapshot
            {
                IsPopupCandidate = rightCascade != null && primary.Items != null && primary.Items.Length >= 2,
                LastCheckedTicks = Stopwatch.GetTimestamp(),
                PrimaryMenu = primary,
                SecondaryMenu = rightCascade
            };
            this.cachedSnapshot = snap;
            return snap;
        }

        /// <summary>
        /// Returns null when the window has no menu handle, no items or no item with a usable
        /// rectangle. Item count is capped at 128. Items whose rect query fails or has zero size
        /// are dropped, so array positions can differ from menu positions.
        /// </summary>
        private static MenuWindow ReadMenu(NativeMethods.MenuWindowInfo window)
        {
            var hMenu = NativeMethods.GetMenuHandle(window.Handle);
            if (hMenu == IntPtr.Zero)
            {
                return null;
            }

            var count = NativeMethods.GetMenuItemCount(hMenu);
            if (count <= 0)
            {
                return null;
            }
            if (count > 128)
            {
                count = 128;
            }

            var items = new List<MenuItemEntry>(count);
            for (uint i = 0; i < (uint)count; i++)
            {
                if (!NativeMethods.GetMenuItemRect(window.Handle, hMenu, i, out var rect))
                {
                    continue;
                }
                if (rect.Width() <= 0 || rect.Height() <= 0)
                {
                    continue;
                }
                bool hasSubmenu;
                bool isSeparator;
                NativeMethods.GetItemFlags(hMenu, i, out hasSubmenu, out isSeparator);
                items.Add(new MenuItemEntry { Rect = rect, HasSubmenu = hasSubmenu, IsSeparator = isSeparator });
            }

            if (items.Count == 0)
            {
                return null;
            }

            return new MenuWindow
            {
                WindowHandle = window.Handle,
                Bounds = window.Rect,
                MenuHandle = hMenu,
                Items = items.ToArray()
            };
        }

        /// <summary>
        /// An item whose rect contains the cursor wins at once. Otherwise the closest non-separator
        /// item by vertical distance only is taken, with the first one kept on ties, and returned
        /// if that distance is at most max(4, half its height). Example: a 20 px item with the
        /// cursor 9 px above it is returned, but at 11 px the result is null.
        /// </summary>
        internal static MenuItemEntry? FindNearestItem(MenuWindow info, NativeMethods.POINT cursor)
        {
            if (info == null || info.Items == null || info.Items.Length == 0)
            {
                return null;
            }

            MenuItemEntry? nearest = null;
            var bestDistance = int.MaxValue;
            foreach (var item in info.Items)
            {
                if (item.IsSeparator)
                {
                    continue;
                }

                var rect = item.Rect;
                if (rect.Contains(cursor.X, cursor.Y))
                {
                    return item;
                }

                var dy = 0;
                if (cursor.Y < rect.Top)
                {
                    dy = rect.Top - cursor.Y;
                }
                else if (cursor.Y >= rect.Bottom)
                {
                    // Bottom is exclusive, so a cursor exactly on Bottom is 1 px away. A cursor
                    // within an item's vertical span but outside it horizontally gets distance 0.
                    dy = cursor.Y - (rect.Bottom - 1);
                }

                if (dy < bestDistance)
                {
                    bestDistance = dy;
                    nearest = item;
                }
            }

            if (nearest != null && bestDistance <= Math.Max(4, nearest.Value.Rect.Height() / 2))
            {
                return nearest;
            }

            return null;
        }

        public void Dispose()
        {
            this.Stop();
        }
    }
}
