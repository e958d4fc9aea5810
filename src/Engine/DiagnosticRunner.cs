// -----------------------------------------------------------------------
// Self-tests: saving the settings, complete translations and the behaviour of cascading menus.
// -----------------------------------------------------------------------
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Glide.Core;
using Glide.Localization;
using Resources;

namespace Glide.Engine
{
    /// <summary>
    /// Runs the self-tests in a fixed order: a settings write and read, a key check for each listed
    /// language, and, when a screen is present, native popup-menu tests driven by synthetic cursor
    /// input. Results are collected as lines and counted, then summarised and written to a report
    /// file. The path and summary are kept in static fields for later readers.
    /// </summary>
    internal static class DiagnosticRunner
    {
        /// <summary>
        /// Pixel length of one step in BuildPath; a shorter step gives more points, and each point
        /// waits StepDelayMs.
        /// </summary>
        private const int StepLength = 8;
        /// <summary>
        /// Pause after each synthetic move; with StepLength 8, a 200-pixel path has 25 points and
        /// takes about 625 ms.
        /// </summary>
        private const int StepDelayMs = 25;

        /// <summary>
        /// Both fields start with the same resource value and are replaced near the end of every
        /// RunDiagnostics call, including runs where a test threw.
        /// </summary>
        private static string reportPath = ResourceStrings.StringResource172();
        private static string reportBody = ResourceStrings.StringResource172();

        public static string ReportPath() => reportPath;
        private static void SetReportPath(string value) => reportPath = value;

        public static string ReportBody() => reportBody;
        private static void SetReportBody(string value) => reportBody = value;

        /// <summary>
        /// Returns the full report text. A guard passed in is borrowed: only its Armed flag is
        /// changed and later restored. With null, the menu test creates, starts and disposes its
        /// own guard. The data-folder variable, save suspension and language are changed for the
        /// run and put back in the finally block even when a test throws.
        /// </summary>
        public static string RunDiagnostics(bool toConsole, CursorGuard guard = null)
        {
            if (toConsole) ConsoleHost.EnsureConsole();

            // Every logged line is kept here, so the report file holds the results even when
            // nothing is printed.
            List<string> lines = new List<string>();
            int passed = 0, failed = 0;

            // A result line is a pass or fail prefix, the test name and, if given, a separator
            // plus details. Each call bumps exactly one of the two counters that the summary uses.
            Action<string, bool, string> logResult = (name, ok, details) => {
                string line = (ok ? ResourceStrings.StringResource221() : ResourceStrings.StringResource220()) + name + (string.IsNullOrEmpty(details) ? ResourceStrings.StringResource172() : ResourceStrings.StringResource222() + details);
                lines.Add(line);
                if (toConsole) Console.WriteLine(line);
                if (ok) passed++; else failed++;
            };
            // Informational lines get their own prefix and touch neither counter.
            Action<string> logLine = (text) => { lines.Add(ResourceStrings.StringResource223() + text); if (toConsole) Console.WriteLine(ResourceStrings.StringResource223() + text); };

            // Keep the settings file apart from the user's data:
            string savedDataDir = Environment.GetEnvironmentVariable(ResourceStrings.StringResource20());
            string tempRoot = Path.GetTempPath();
            string testFolder = ResourceStrings.StringResource134();
            // Each run gets its own timestamped folder under the temp directory.
            string testDataDir = Path.Combine(tempRoot, testFolder, DateTime.Now.ToString(ResourceStrings.StringResource135()));
            Environment.SetEnvironmentVariable(ResourceStrings.StringResource20(), testDataDir);
            // The previous suspension flag is kept so the finally block can restore it after
            // saving is enabled for the test.
            bool saveSuspended = ConfigStore.GetSaveSuspended();
            ConfigStore.SetSaveSuspended(false);

            // Remember the current language, to put it back after the dictionaries are checked.
            string preference = Lang.Preference;
            try {
                // Settings: valid, and a write and read lose nothing.
                AppConfig written = new AppConfig { Enabled = false, Strength = 2, Language = ResourceStrings.StringResource136(), Rescues = 7, TrayTipShown = true, TrialDaysUsed = 3, LicenseKey = ResourceStrings.StringResource137(), LicenseEmail = ResourceStrings.StringResource138() };
                bool saved = ConfigStore.Save(written);
                AppConfig loaded = ConfigStore.Load();
                // The check passes only when Save reports success, Load returns an object and
                // every compared field matches. On failure the details say whether the save step
                // failed and describe what Load returned.
                bool configOk = saved && loaded != null && loaded.Enabled == written.Enabled && loaded.Strength == written.Strength
                            && loaded.Language == written.Language && loaded.Rescues == written.Rescues && loaded.TrialDaysUsed == written.TrialDaysUsed
                            && loaded.LicenseKey == written.LicenseKey && loaded.LicenseEmail == written.LicenseEmail;
                logResult(ResourceStrings.StringResource139(), configOk, configOk ? null : ResourceStrings.StringResource140() + (saved ? ResourceStrings.StringResource142() : ResourceStrings.StringResource141()) + ResourceStrings.StringResource143() + DescribeConfig(loaded));

                // Localization: every language holds the full set of keys (none empty, none shown as the raw key).
                string[] keys = new[] { ResourceStrings.StringResource144(), ResourceStrings.StringResource145(), ResourceStrings.StringResource146(), ResourceStrings.StringResource147(), ResourceStrings.StringResource148(), ResourceStrings.StringResource149(), ResourceStrings.StringResource150(), ResourceStrings.StringResource151(), ResourceStrings.StringResource152(), ResourceStrings.StringResource153(), ResourceStrings.StringResource154(), ResourceStrings.StringResource10(), ResourceStrings.StringResource155() };
                string[] languages = new[] { ResourceStrings.StringResource156(), ResourceStrings.StringResource157(), ResourceStrings.StringResource158(), ResourceStrings.StringResource136(), ResourceStrings.StringResource159(), ResourceStrings.StringResource160() };
                List<string> missing = new List<string>();
                // Each language is made current in turn. A key counts as missing when its text is
                // null, empty or equal to the key itself. The entry records the language and the
                // key.
                foreach (string language in languages)
                {
                    Lang.Initialize(language);
                    foreach (string key in keys)
                    {
                        string text = Lang.Get(key);
                        if (string.IsNullOrEmpty(text) || text == key) missing.Add(language + ResourceStrings.StringResource161() + key);
                    }
                }
                // Any missing entry fails the check, but only the first six are listed in the
                // details.
                logResult(ResourceStrings.StringResource162(), missing.Count == 0, missing.Count == 0 ? null : ResourceStrings.StringResource163() + string.Join(ResourceStrings.StringResource164(), missing.Take(6).ToArray()));
                // Put the original language back.
                Lang.Initialize(preference);

                // Without a screen the menu tests are skipped with a note and count neither as
                // passed nor as failed.
                if (!HasScreen()) logLine(ResourceStrings.StringResource165());
                else TestTrayMenu(guard, logResult, logLine);
            }
            catch (Exception ex)
            {
                // An exception ends the remaining tests. It counts as one failure and goes to the
                // console, the report lines and Logger.
                failed++;
                string errorLine = ResourceStrings.StringResource166() + ex.GetType().Name + ResourceStrings.StringResource122() + ex.Message;
                lines.Add(errorLine);
                if (toConsole) Console.WriteLine(errorLine);
                Logger.LogError(ResourceStrings.StringResource167(), ex);
            }
            finally
            {
                // Put back the data folder, the save mode and the language.
                Environment.SetEnvironmentVariable(ResourceStrings.StringResource20(), savedDataDir);
                ConfigStore.SetSaveSuspended(saveSuspended);
                // The language is restored here as well, because an exception inside the language
                // loop skips the earlier restore.
                Lang.Initialize(preference);
            }

            bool success = failed == 0;
            // The headline goes through Lang.Get after the finally block, so it uses the restored
            // language. The numbers are passed and passed plus failed, with the failure count
            // added when any test failed. For example, 4 passes and 1 failure give 4, 5 and then
            // 1.
            string summary = (success ? Lang.Get(ResourceStrings.StringResource169()) : Lang.Get(ResourceStrings.StringResource168())) + ResourceStrings.StringResource46() + passed + ResourceStrings.StringResource161() + (passed + failed) + (success ? ResourceStrings.StringResource172() : ResourceStrings.StringResource170() + failed + ResourceStrings.StringResource171());
            SetReportBody(summary);

            // The report holds a timestamp header, the summary, a 64-dash rule, every logged line
            // and a closing blank line.
            StringBuilder report = new StringBuilder();
            report.AppendLine(ResourceStrings.StringResource173() + DateTime.Now.ToString(ResourceStrings.StringResource124()));
            report.AppendLine(summary);
            report.AppendLine(new string('-', 64));
            foreach (string line in lines) report.AppendLine(line);
            report.AppendLine();

            string reportFile = ResourceStrings.StringResource172();
            try
            {
                // The data directory is queried after the finally block has restored the
                // environment variable.
                string dataDir = ConfigStore.GetDataDirectory();
                Directory.CreateDirectory(dataDir);
                reportFile = Path.Combine(dataDir, ResourceStrings.StringResource174() + DateTime.Now.ToString(ResourceStrings.StringResource135()) + ResourceStrings.StringResource175());
                File.WriteAllText(reportFile, report.ToString(), new UTF8Encoding(false));
            }
            catch (Exception ex)
            {
                // A write failure is only logged. If the failure happened in WriteAllText,
                // reportFile already holds the attempted path, and that path is still stored and
                // printed.
                Logger.LogError(ResourceStrings.StringResource176(), ex);
            }
            SetReportPath(reportFile);

            if (toConsole)
            {
                Console.WriteLine();
                Console.WriteLine(ResourceStrings.StringResource177() + summary + ResourceStrings.StringResource178());
                if (!string.IsNullOrEmpty(reportFile)) Console.WriteLine(ResourceStrings.StringResource179() + reportFile);
            }
            // The report text is returned whether or not the file was written.
            return report.ToString();
        }

        /// <summary>
        /// Formats the enabled flag, strength, language and rescue count for failure details. When
        /// Load returned null, a fixed resource text is used instead.
        /// </summary>
        private static string DescribeConfig(AppConfig config)
        {
            if (config == null) return ResourceStrings.StringResource132();
            return string.Format(ResourceStrings.StringResource180(), config.Enabled, config.Strength, config.Language, config.Rescues);
        }

        // Opening a real menu needs a screen.
        private static bool HasScreen()
        {
            // Any failure of the native call is treated as having no screen.
            try { return NativeMethods.GetSystemMetrics(0) > 0; }
            catch { return false; }
        }

        /// <summary>
        /// Runs the snapshot test, then the submenu transition twice: first with the guard
        /// disarmed, then armed. Only the guarded run is scored, and it passes only if the submenu
        /// stayed open and the guard counted at least one move. The bare and guarded outcomes
        /// together pick which closing note is logged.
        /// </summary>
        private static void TestTrayMenu(CursorGuard guard, Action<string, bool, string> logResult, Action<string> logLine)
        {
            // Remember where the cursor is, to put it back after the test.
            NativeMethods.POINT startPos;
            NativeMethods.GetCursorPos(out startPos);

            // A guard passed in by the caller is never started or disposed here; its Armed flag is
            // saved and restored instead.
            bool ownsGuard = guard == null;
            bool wasArmed = false;
            CursorGuard activeGuard = guard ?? new CursorGuard();
            MenuWatcher watcher = new MenuWatcher();
            try
            {
                // When a self-created guard fails to start, the test fails with the guard's last
                // error. The finally block still stops the watcher and restores the cursor.
                if (ownsGuard) { if (!activeGuard.Start()) { logResult(ResourceStrings.StringResource181(), false, activeGuard.GetLastError()); return; } }
                else wasArmed = activeGuard.Armed;

                watcher.Start();
                Thread.Sleep(200);

                string snapshotInfo;
                bool snapshotOk = TestMenuSnapshot(watcher, out snapshotInfo);
                logResult(ResourceStrings.StringResource182(), snapshotOk, snapshotInfo);

                activeGuard.Armed = false;
                string bareInfo; bool bareKept = TestSubmenuTransition(out bareInfo);
                logLine(ResourceStrings.StringResource183() + bareInfo);
                // The counter is read between the two runs, so moves covers only the guarded run.
                // For example, 40 before and 52 after gives 12.
                int movesBefore = activeGuard.GetMoveCount();
                activeGuard.Armed = true;

                string guardedInfo; bool guardedKept = TestSubmenuTransition(out guardedInfo);
                int moves = activeGuard.GetMoveCount() - movesBefore;
                logLine(ResourceStrings.StringResource184() + guardedInfo + ResourceStrings.StringResource185() + moves + ResourceStrings.StringResource186());
                bool guardedOk = guardedKept && moves > 0;
                logResult(ResourceStrings.StringResource187(), guardedOk, guardedOk ? ResourceStrings.StringResource190() + moves + ResourceStrings.StringResource186() : (guardedKept ? ResourceStrings.StringResource189() : ResourceStrings.StringResource188()));
                if (bareKept) logLine(ResourceStrings.StringResource191());
                else if (guardedKept) logLine(ResourceStrings.StringResource192());
                else logLine(ResourceStrings.StringResource193());
            }
            finally
            {
                // Errors from stopping the watcher are swallowed so the guard and cursor restore
                // below still run.
                try { watcher.Stop(); watcher.Dispose(); } catch { }
                if (ownsGuard) activeGuard.Dispose();
                else activeGuard.Armed = wasArmed;
                // Puts the cursor back where it was before the menu tests.
                NativeMethods.MoveCursorAbsolute(startPos.X, startPos.Y);
            }
        }

        /// <summary>
        /// Opens the test menu on this thread while a worker hovers index 2, the submenu item, and
        /// takes a watcher snapshot. It passes when both menus list at least four items, every
        /// primary item lies within the primary bounds, and the secondary menu starts no more than
        /// 8 pixels left of the primary's right edge.
        /// </summary>
        private static bool TestMenuSnapshot(MenuWatcher watcher, out string info)
        {
            info = ResourceStrings.StringResource172();
            IntPtr menu = IntPtr.Zero;
            Form owner = null;
            MenuSnapshot snapshot = null;
            string error = ResourceStrings.StringResource172();
            try
            {
                menu = CreateTestMenu(); owner = CreateOwnerForm();
                // TrackPopupMenuEx blocks this thread until the menu closes, so hovering runs on a
                // worker. The worker's finally closes all menus, which releases the blocking call.
                Thread worker = new Thread(() =>
                {
                    try
                    {
                        Thread.Sleep(500);
                        HoverItem(menu, 2, false);
                        snapshot = watcher.Snapshot();
                    }
                    catch (Exception ex) { error = ex.GetType().Name + ResourceStrings.StringResource122() + ex.Message; }
                    finally { NativeMethods.CloseAllMenus(); }
                })
                { IsBackground = true };
                worker.Start();

                // The timer closes the menus after 8 seconds if the worker has not already done
                // so, so the blocking call always ends.
                using (new System.Threading.Timer(_ => NativeMethods.CloseAllMenus(), null, 8000, Timeout.Infinite))
                {
                    // The hidden owner form is brought to the foreground and owns the menu, which
                    // opens at screen point (520, 320).
                    NativeMethods.SetForegroundWindow(owner.Handle);
                    NativeMethods.TrackPopupMenuEx(menu, 384u, 520, 320, owner.Handle, IntPtr.Zero);
                }
                // Waits at most 2 seconds. If snapshot is still unset, the test fails with the
                // watcher's menu count and any error the worker recorded.
                worker.Join(2000);

                MenuSnapshot result = snapshot;
                if (result == null || !result.IsPopupCandidate || result.PrimaryMenu == null || result.SecondaryMenu == null)
                {
                    info = ResourceStrings.StringResource194() + watcher.GetMenuCount() + (string.IsNullOrEmpty(error) ? ResourceStrings.StringResource172() : ResourceStrings.StringResource195() + error);
                    return false;
                }
                int primaryCount = result.PrimaryMenu.Items.Length;
                int secondaryCount = result.SecondaryMenu.Items.Length;
                // For example, with the primary menu's right edge at 700, a secondary left edge of
                // 695 passes (695 >= 692) and 690 fails.
                bool ok = primaryCount >= 4 && secondaryCount >= 4 && result.PrimaryMenu.Items.All(item => Contains(result.PrimaryMenu.Bounds, item.Rect)) && result.SecondaryMenu.Bounds.Left >= result.PrimaryMenu.Bounds.Right - 8;
                info = string.Format(ResourceStrings.StringResource196(), primaryCount, result.PrimaryMenu.Bounds, secondaryCount, result.SecondaryMenu.Bounds);
                return ok;
            }
            finally
            {
                NativeMethods.CloseAllMenus();
                if (menu != IntPtr.Zero) NativeMethods.DestroyMenu(menu);
                if (owner != null) owner.Dispose();
                // Pause after cleanup before the next test opens a menu.
                Thread.Sleep(250);
            }
        }

        private static bool Contains(NativeMethods.RECT outer, NativeMethods.RECT inner)
        {
            // Allows 2 pixels of slack on each side; an item whose Left is 98 still fits bounds
            // that start at 100.
            return inner.Left >= outer.Left - 2 && inner.Right <= outer.Right + 2 && inner.Top >= outer.Top - 2 && inner.Bottom <= outer.Bottom + 2;
        }

        // Opens the menu and its submenu, and checks whether the submenu survives a diagonal cursor path.
        private static bool TestSubmenuTransition(out string info)
        {
            info = ResourceStrings.StringResource172();
            IntPtr menu = IntPtr.Zero;
            Form owner = null;
            bool kept = false;
            string details = ResourceStrings.StringResource172();
            try
            {
                menu = CreateTestMenu(); owner = CreateOwnerForm();
                Thread worker = new Thread(() =>
                {
                    // kept and details are written by the worker and read here after the join.
                    try { RunDiagonalMove(menu, out kept, out details); }
                    catch (Exception ex) { details = ResourceStrings.StringResource224() + ex.GetType().Name + ResourceStrings.StringResource122() + ex.Message; }
                })
                { IsBackground = true };
                worker.Start();

                // A 12-second fallback closes the menus if the worker stalls; the modal call below
                // returns once they close.
                using (new System.Threading.Timer(_ => NativeMethods.CloseAllMenus(), null, 12000, Timeout.Infinite))
                {
                    NativeMethods.SetForegroundWindow(owner.Handle);
                    NativeMethods.TrackPopupMenuEx(menu, 384u, 520, 320, owner.Handle, IntPtr.Zero);
                }
                // If the 4-second join times out, info and the result are whatever the worker had
                // written so far, and kept defaults to false.
                worker.Join(4000);
                info = details;
                return kept;
            }
            finally
            {
                NativeMethods.CloseAllMenus();
                if (menu != IntPtr.Zero) NativeMethods.DestroyMenu(menu);
                if (owner != null) owner.Dispose();
                Thread.Sleep(300);
            }
        }

        /// <summary>
        /// Finds the top menu as the leftmost menu window and hovers item 2 to open its submenu.
        /// The submenu is the leftmost other menu window starting more than 10 pixels further
        /// right. The cursor then walks straight from the centre of item 2 to the centre of the
        /// submenu's last item. kept is true when that window still exists and is visible 250 ms
        /// after the walk.
        /// </summary>
        private static void RunDiagonalMove(IntPtr menu, out bool kept, out string info)
        {
            kept = false;
            info = ResourceStrings.StringResource172();
            // Gives the modal menu time to appear before its windows are searched.
            Thread.Sleep(600);
            List<NativeMethods.MenuWindowInfo> windows = NativeMethods.FindMenuWindows();
            if (windows.Count == 0) { info = ResourceStrings.StringResource197(); return; }
            NativeMethods.MenuWindowInfo topMenu = windows.OrderBy(w => w.Rect.Left).First();
            NativeMethods.RECT itemRect;
            if (!NativeMethods.GetMenuItemRect(topMenu.Handle, menu, 2, out itemRect) || itemRect.Width() <= 0)
            { info = ResourceStrings.StringResource198(); return; }
            HoverItem(menu, 2, false);

            windows = NativeMethods.FindMenuWindows();
            NativeMethods.MenuWindowInfo subMenuWindow = windows
                .Where(w => w.Handle != topMenu.Handle && w.Rect.Left > topMenu.Rect.Left + 10)
                .OrderBy(w => w.Rect.Left)
                .FirstOrDefault();
            // A zero handle means no window met the position filter.
            if (subMenuWindow.Handle == IntPtr.Zero) { info = ResourceStrings.StringResource199(); return; }

            IntPtr subMenu = NativeMethods.GetSubMenu(menu, 2);
            int count = NativeMethods.GetMenuItemCount(subMenu);
            NativeMethods.RECT lastRect;
            // count - 1 selects the submenu's last item, which is the target of the diagonal walk.
            if (count < 1 || !NativeMethods.GetMenuItemRect(subMenuWindow.Handle, subMenu, (uint)(count - 1), out lastRect))
            { info = ResourceStrings.StringResource200(); return; }

            // The walk starts one step away from the centre of item 2 and ends exactly on the last
            // item's centre.
            List<NativeMethods.POINT> path = BuildPath(itemRect.CenterX(), itemRect.CenterY(), lastRect.CenterX(), lastRect.CenterY());
            foreach (NativeMethods.POINT point in path)
            {
                MoveCursor(point.X, point.Y);
                Thread.Sleep(StepDelayMs);
            }
            Thread.Sleep(250);
            kept = NativeMethods.IsWindow(subMenuWindow.Handle) && NativeMethods.IsWindowVisible(subMenuWindow.Handle);

            NativeMethods.POINT cursor;
            NativeMethods.GetCursorPos(out cursor);
            info = string.Format(ResourceStrings.StringResource201(), path.Count, cursor.X, cursor.Y, lastRect, kept ? ResourceStrings.StringResource203() : ResourceStrings.StringResource202());
            // Closing the menus here ends the blocking TrackPopupMenuEx call on the calling
            // thread.
            NativeMethods.CloseAllMenus();
        }

        /// <summary>
        /// Centres the cursor on the item of the leftmost menu window and nudges it 4 pixels left
        /// and right before returning it to the centre. It then waits 900 ms, or 400 ms and closes
        /// all menus when closeAfter is set. It does nothing if no menu window or valid item
        /// rectangle is found.
        /// </summary>
        private static void HoverItem(IntPtr menu, uint index, bool closeAfter)
        {
            List<NativeMethods.MenuWindowInfo> windows = NativeMethods.FindMenuWindows();
            if (windows.Count == 0) return;
            NativeMethods.MenuWindowInfo topMenu = windows.OrderBy(w => w.Rect.Left).First();
            NativeMethods.RECT rect;
            if (!NativeMethods.GetMenuItemRect(topMenu.Handle, menu, index, out rect) || rect.Width() <= 0) return;

            MoveCursor(rect.CenterX(), rect.CenterY());
            Thread.Sleep(120);
            MoveCursor(rect.CenterX() - 4, rect.CenterY());
            Thread.Sleep(60);
            MoveCursor(rect.CenterX() + 4, rect.CenterY());
            Thread.Sleep(60);
            MoveCursor(rect.CenterX(), rect.CenterY());
            Thread.Sleep(closeAfter ? 400 : 900);
            if (closeAfter) NativeMethods.CloseAllMenus();
        }

        /// <summary>
        /// Uses about StepLength pixels per step, with a minimum of 2 steps. Points are built with
        /// integer division, and the list runs from step 1 to steps, so the start is left out and
        /// the last point equals the target. Example: (0,0) to (60,80) is 100 pixels long, giving
        /// 12 steps. The first point is (5,6) and the last is (60,80).
        /// </summary>
        private static List<NativeMethods.POINT> BuildPath(int fromX, int fromY, int toX, int toY)
        {
            int dx = toX - fromX, dy = toY - fromY;
            int steps = Math.Max(2, (int)(Math.Sqrt((double)dx * dx + (double)dy * dy) / StepLength));
            List<NativeMethods.POINT> points = new List<NativeMethods.POINT>(steps);
            for (int step = 1; step <= steps; step++)
                points.Add(new NativeMethods.POINT(fromX + (dx * step) / steps, fromY + (dy * step) / steps));
            return points;
        }

        /// <summary>
        /// Sends one synthetic move built by BuildMove through SendInput, passing the marshalled
        /// INPUT size.
        /// </summary>
        private static void MoveCursor(int x, int y)
        {
            NativeMethods.INPUT input = NativeMethods.BuildMove(x, y, UIntPtr.Zero);
            NativeMethods.SendInput(1, new[] { input }, Marshal.SizeOf(typeof(NativeMethods.INPUT)));
        }

        /// <summary>
        /// Builds a borderless, nearly transparent 2-by-2 form at the screen origin, kept off the
        /// taskbar, to own the popup menus. Callers dispose it in their finally blocks.
        /// </summary>
        private static Form CreateOwnerForm()
        {
            Form form = new Form
            {
                FormBorderStyle = FormBorderStyle.None,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.Manual,
                Size = new Size(2, 2),
                Location = new Point(0, 0),
                Opacity = 0.01
            };
            form.Show();
            form.Activate();
            return form;
        }

        /// <summary>
        /// Builds a four-item popup with plain items at indices 0, 1 and 3 and, at index 2, a
        /// submenu of four items. The tests rely on index 2 and on the submenu's last item. Callers
        /// destroy only the top menu, which in Win32 also destroys the attached submenu.
        /// </summary>
        private static IntPtr CreateTestMenu()
        {
            IntPtr menu = NativeMethods.CreatePopupMenu();
            NativeMethods.AppendMenu(menu, 0u, new UIntPtr(1001), ResourceStrings.StringResource204());
            NativeMethods.AppendMenu(menu, 0u, new UIntPtr(1002), ResourceStrings.StringResource205());
            IntPtr subMenu = NativeMethods.CreatePopupMenu();
            NativeMethods.AppendMenu(subMenu, 0u, new UIntPtr(2001), ResourceStrings.StringResource206());
            NativeMethods.AppendMenu(subMenu, 0u, new UIntPtr(2002), ResourceStrings.StringResource207());
            NativeMethods.AppendMenu(subMenu, 0u, new UIntPtr(2003), ResourceStrings.StringResource208());
            NativeMethods.AppendMenu(subMenu, 0u, new UIntPtr(2004), ResourceStrings.StringResource209());
            // With MF_POPUP, the id argument carries the submenu's handle rather than a command
            // id.
            NativeMethods.AppendMenu(menu, NativeMethods.MF_POPUP, new UIntPtr((ulong)subMenu.ToInt64()), ResourceStrings.StringResource210());
            NativeMethods.AppendMenu(menu, 0u, new UIntPtr(1004), ResourceStrings.StringResource211());
            return menu;
        }
    }
}
