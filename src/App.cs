using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Glide.Core;
using Glide.Engine;
using Glide.Localization;
using Glide.UI;
using Resources;

namespace Glide
{
    /// <summary>Application entry point.</summary>
    public partial class App : Application
    {
        private const string MutexName = "WELVIZA.Glide.SingleInstance";
        private const string ShowEventName = "WELVIZA.Glide.ShowWindow";

        private static Mutex _mutex;             // single-instance guard
        private EventWaitHandle _showEvent;      // lets a second launch wake this one
        private Thread _showWaiter;

        /// <summary>Persisted settings.</summary>
        public static AppConfig Config { get; private set; }
        internal static CursorGuard Engine { get; private set; }
        internal static TrayHost Tray { get; private set; }
        internal static MainWindow Window { get; private set; }
        internal static LicenseStatus License { get; private set; }
        internal static bool CanGuide => License != null && License.IsActive();
        internal static bool DemoMode { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            DispatcherUnhandledException += (sender, args) =>
            {
                Logger.LogError("dispatcher", args.Exception);
                MessageBox.Show(
                    Lang.FormatText("Err_Fatal", args.Exception.Message, Logger.LogFilePath()),
                    ResourceStrings.StringResource5(), MessageBoxButton.OK, MessageBoxImage.Error);
                args.Handled = true;
            };
            AppDomain.CurrentDomain.UnhandledException += (sender, args) =>
            {
                Logger.LogError("appdomain", args.ExceptionObject as Exception);
            };
            try
            {
                base.OnStartup(e);

                bool selfTest = HasFlag(e.Args, ResourceStrings.StringResource0());
                string capture = ArgValue(e.Args, ResourceStrings.StringResource1());
                if (selfTest || !string.IsNullOrEmpty(capture)) ConfigStore.SetSaveSuspended(true);
                DemoMode = !string.IsNullOrEmpty(capture);

                Config = ConfigStore.Load();

                // A language given on the command line overrides the saved one
                // before any window is built.
                string langOverride = ArgValue(e.Args, ResourceStrings.StringResource2());
                if (!string.IsNullOrWhiteSpace(langOverride))
                    Config.Language = Lang.Normalize(langOverride);

                Lang.Initialize(Config.Language);
                ApplyUiCulture();

                if (selfTest)
                {
                    DiagnosticRunner.RunDiagnostics(true, null);
                    Shutdown(0);
                    return;
                }

                RefreshLicense();

                // A capture instance is a separate throwaway process, so it may
                // run alongside the real one.
                if (!DemoMode && !ClaimSingleInstance()) { Shutdown(0); return; }

                Engine = new CursorGuard { Armed = Config.Enabled && CanGuide };
                Engine.SetStrength(Config.StrengthValue);
                Engine.AddStalledHandler(OnRescued);
                bool hookInstalled = Engine.Start();

                Tray = new TrayHost(Config)
                {
                    ShowRequested = ShowMainWindow,
                    ToggleRequested = () => SetEnabled(!Config.Enabled),
                    ExitRequested = ExitApplication,
                };

                // A capture instance opens a window and closes, without listening.
                if (DemoMode) { CaptureWindow(capture); return; }

                StartShowListener();
                StartLicenseRefresh();

                if (!hookInstalled)
                {
                    MessageBox.Show(Lang.FormatText("Err_Hook",
                            Engine.GetLastError() ?? ResourceStrings.StringResource4()),
                        ResourceStrings.StringResource5(), MessageBoxButton.OK, MessageBoxImage.Warning);
                    ShowMainWindow();
                    return;
                }

                if (!Config.TrayTipShown)
                {
                    // First run: show the window once so the user can see
                    // the tool exists, then tuck away into the tray.
                    Config.TrayTipShown = true;
                    ConfigStore.Save(Config);
                    ShowMainWindow();
                    Tray.ShowBalloon(Lang.Get("Tray_FirstRun"));
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("startup", ex);
                MessageBox.Show(
                    Lang.FormatText("Err_Fatal", ex.Message, Logger.LogFilePath()),
                    ResourceStrings.StringResource5(), MessageBoxButton.OK, MessageBoxImage.Error);
                Shutdown(1);
            }
        }

        internal static void ShowMainWindow()
        {
            if (Window == null)
            {
                Window = new MainWindow();
                Current.MainWindow = Window;
            }
            Window.Show();
            if (Window.WindowState == WindowState.Minimized) Window.WindowState = WindowState.Normal;
            Window.Activate();
        }

        /// <summary>Turns cursor guiding on or off, from any entry point.</summary>
        internal static void SetEnabled(bool enabled)
        {
            if (!CanGuide)
            {
                ShowLicenseWindow();
                return;
            }
            Config.Enabled = enabled;
            if (Engine != null) Engine.Armed = enabled;
            ConfigStore.Save(Config);
            Tray?.RefreshState();
            Window?.RefreshState();
        }

        internal static void RefreshLicense()
        {
            if (Config == null) return;
            LicenseStatus license;
            if (!DemoMode)
            {
                license = LicenseManager.GetLicenseStatus(Config);
            }
            else
            {
                license = new LicenseStatus();
                license.SetKind(LicenseState.Trial);
                license.SetCode(5);
                license.SetLabel("ls.store");
                license.SetDetail(Lang.FormatText("Lic_TrialLeft", 5));
            }
            License = license;
            if (Engine != null) Engine.Armed = Config.Enabled && CanGuide;
            Tray?.RefreshState();
            Window?.RefreshState();
        }

        internal static void ApplyLicenseChange()
        {
            var previous = License;
            RefreshLicense();
            bool wasActive = previous != null && previous.IsActive();
            if (Config != null && Config.Enabled && CanGuide && !wasActive && Engine != null)
            {
                Engine.Armed = true;
                Tray?.ShowBalloon(Lang.Get("Lic_VerifiedAgain"));
            }
        }

        internal static void ShowLicenseWindow()
        {
            if (DemoMode) return;
            ShowMainWindow();
            Window?.ShowLicenseSection();
        }

        private void StartLicenseRefresh()
        {
            if (Config == null || string.IsNullOrWhiteSpace(Config.LicenseKey)) return;
            var worker = new Thread(() =>
            {
                try
                {
                    LicenseManager.CheckLicenseOnline(Config, LicenseManager.RevalidateIntervalHours);
                }
                catch (Exception ex) { Logger.LogError("license.refresh", ex); }
                Dispatcher.BeginInvoke(new Action(RefreshLicense));
            }) { IsBackground = true, Name = "Glide license refresh" };
            worker.Start();
        }

        internal static void SetStrength(GuideStrength strength)
        {
            Config.StrengthValue = strength;
            if (Engine != null) Engine.SetStrength(strength);
            ConfigStore.Save(Config);
        }

        internal static void ChangeLanguage(string preference)
        {
            Config.Language = Lang.Normalize(preference);
            Lang.Initialize(Config.Language);
            ApplyUiCulture();
            ConfigStore.Save(Config);

            Tray?.ApplyLanguage();
            var old = Window;
            bool wasVisible = old == null || old.IsVisible;
            var fresh = new MainWindow();
            Window = fresh;
            Application.Current.MainWindow = fresh;
            if (wasVisible) fresh.Show();
            if (old != null) { old.AllowClose = true; old.Close(); }
        }

        /// <summary>Quits from anywhere in the app.</summary>
        internal static void ExitApplication()
        {
            if (Window != null) Window.AllowClose = true;
            ConfigStore.Save(Config);
            Engine?.Dispose();
            Tray?.Dispose();
            Application.Current.Shutdown(0);
        }

        // Applies the chosen language to the UI culture regardless of the
        // Windows display language.
        private static void ApplyUiCulture()
        {
            try
            {
                var culture = new System.Globalization.CultureInfo(Lang.Current);
                Thread.CurrentThread.CurrentUICulture = culture;
                System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = culture;
            }
            catch { /* fall back to the system culture */ }
        }

        /// <summary>
        /// May fire off the UI thread, so the work is passed to the dispatcher.
        /// </summary>
        private static void OnRescued()
        {
            var app = Current;
            if (app == null) return;
            app.Dispatcher.BeginInvoke(new Action(() =>
            {
                Config.Rescues++;
                Window?.RefreshState();
                // Persist periodically rather than on every hook event.
                if (Config.Rescues % 10 == 0) ConfigStore.Save(Config);
            }));
        }

        /// <summary>Persists settings and releases the tray/mutex resources.</summary>
        protected override void OnExit(ExitEventArgs e)
        {
            try { ConfigStore.Save(Config); } catch { }
            if (Engine != null) { Engine.Dispose(); Engine = null; }
            if (Tray != null) { Tray.Dispose(); Tray = null; }
            if (_showEvent != null) { _showEvent.Close(); _showEvent = null; }
            if (_mutex != null)
            {
                try { _mutex.ReleaseMutex(); } catch { }
                _mutex = null;
            }
            base.OnExit(e);
        }

        private static bool ClaimSingleInstance()
        {
            _mutex = new Mutex(true, MutexName, out bool created);
            if (created) return true;

            try
            {
                using (var show = EventWaitHandle.OpenExisting(ShowEventName))
                    show.Set();
            }
            catch { /* running instance may not be listening yet */ }
            return false;
        }

        private void StartShowListener()
        {
            _showEvent = new EventWaitHandle(false, EventResetMode.AutoReset, ShowEventName, out _);
            _showWaiter = new Thread(() =>
            {
                while (true)
                {
                    try
                    {
                        if (!_showEvent.WaitOne()) break;
                        Dispatcher.BeginInvoke(new Action(ShowMainWindow));
                    }
                    catch { break; }
                }
            })
            { IsBackground = true, Name = "Glide show-window listener" };
            _showWaiter.Start();
        }

        /// <summary>
        /// Renders the main window to a PNG, then exits.
        /// </summary>
        private void CaptureWindow(string path)
        {
            Window = new MainWindow();
            MainWindow = Window;
            Window.WindowStartupLocation = WindowStartupLocation.Manual;
            Window.Left = -8000;     // off-screen, so nobody sees it flash
            Window.Top = 0;
            Window.Show();

            var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(900) };
            timer.Tick += (s, ev) =>
            {
                timer.Stop();
                try
                {
                    Window.UpdateLayout();
                    // Render the content itself, so the shadow border adds no
                    // margin — the bitmap would otherwise be shadow_size larger
                    // on every side, leaving a transparent frame in every shot.
                    FrameworkElement content = Window.Content as FrameworkElement ?? Window;
                    int w = (int)Math.Ceiling(content.ActualWidth);
                    int h = (int)Math.Ceiling(content.ActualHeight);
                    var background = Window.Background as System.Windows.Media.SolidColorBrush;

                    // Paint the surface behind the content. Without this the
                    // frame decays to fully transparent wherever a child draws
                    // its own background (the toggle cards, for one), so those
                    // screenshots came out with see-through holes.
                    var drawing = new System.Windows.Media.DrawingVisual();
                    using (var cxt = drawing.RenderOpen())
                    {
                        cxt.DrawRectangle(background ?? System.Windows.Media.Brushes.White,
                            null, new Rect(0, 0, w, h));
                        cxt.DrawRectangle(new System.Windows.Media.VisualBrush(content), null, new Rect(0, 0, w, h));
                    }

                    var bmp = new System.Windows.Media.Imaging.RenderTargetBitmap(
                        (int)Math.Ceiling(w * 1.5), (int)Math.Ceiling(h * 1.5), 144, 144,
                        System.Windows.Media.PixelFormats.Pbgra32);
                    bmp.Render(drawing);
                    var enc = new System.Windows.Media.Imaging.PngBitmapEncoder();
                    enc.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bmp));
                    using (var fs = System.IO.File.Create(path)) enc.Save(fs);
                }
                catch (Exception ex)
                {
                    try { System.IO.File.WriteAllText(path + ".error.txt", ex.ToString()); } catch { }
                }
                Shutdown(0);
            };
            timer.Start();
        }

        // --- argument helpers -------------------------------------------------

        private static bool HasFlag(string[] args, string name)
        {
            if (args == null) return false;
            foreach (string a in args)
            {
                if (string.Equals(a, name, StringComparison.OrdinalIgnoreCase)) return true;
                if (a != null && a.StartsWith(name + "=", StringComparison.OrdinalIgnoreCase)) return true;
            }
            return false;
        }

        /// <summary>--name=value.</summary>
        private static string ArgValue(string[] args, string name)
        {
            if (args == null) return null;
            string prefix = name + "=";
            foreach (string a in args)
            {
                if (a != null && a.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                    return a.Substring(prefix.Length).Trim('"');
            }
            return null;
        }
    }
}
