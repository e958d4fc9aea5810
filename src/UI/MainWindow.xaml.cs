using System;
using System.Reflection;
using System.Diagnostics;
using System.Media;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Glide.Engine;
using Glide.Core;
using Glide.Localization;

namespace Glide.UI
{
    // The control panel. Closing it only hides — the helper keeps running.
    public partial class MainWindow : Window
    {
        internal bool AllowClose { get; set; }

        private bool _loading = true; // suppress change handlers while populating
        private int _fitPasses = 0;   // limits the self-sizing layout passes
        private bool _licBusy = false;
        private System.Windows.Threading.DispatcherTimer _copyTimer;
        private bool _autoExpanded;   // auto-reveal the license section once when not licensed

        public MainWindow()
        {
            InitializeComponent();
            LoadConfigIntoUi();
            // Cleared only after the controls are filled, so setting IsChecked above does not call
            // back into App and write the config again.
            _loading = false;
            RefreshState();
            // Once the window is laid out, size the window to wrap exactly what's
            // shown (only the license section stays collapsed by default), so there
            // is no blank gap regardless of DPI or how one line wraps.
            Loaded += delegate { Dispatcher.BeginInvoke(new Action(FitToContent), System.Windows.Threading.DispatcherPriority.Loaded); };
        }

        // Self-adapting size: match the window height to the content, so every
        // visible element shows and there is no blank gap when something is hidden —
        // including gaps caused by screen scaling or a status line wrapping to
        // more/fewer rows. Height changes immediately re-layout the content, so we
        // re-measure a few times until it stops changing.
        private void FitToContent()
        {
            // The cap stops the loop when the height keeps changing between passes.
            // SetLicenseExpanded resets it.
            if (_fitPasses >= 5) return;
            _fitPasses++;
            try
            {
                UpdateLayout();
                // How far the content extends past the visible viewport (>0 = need
                // more height, <0 = the window is taller than the content).
                double extent = Scroller.ExtentHeight;
                double view = Scroller.ViewportHeight;
                // With an extent under 100 or no viewport yet, the height is left alone.
                if (extent < 100 || view <= 0) return;
                double gap = extent - view;
                // Differences of 3 px or less are ignored, so rounding does not keep resizing the
                // window.
                if (Math.Abs(gap) <= 3) return;
                double max = SystemParameters.WorkArea.Height - 20;
                // For example, with Height 600, extent 640 and viewport 560, the gap is 80 and the
                // target is 682. The extra 2 applies only when growing. The result is then clamped
                // between MinHeight and the work area height minus 20.
                double target = Height + gap + (gap > 0 ? 2 : 0);
                if (target > max) target = max;
                if (target < MinHeight) target = MinHeight;
                bool changed = Math.Abs(target - Height) > 1;
                if (changed) Height = target;
                // The next pass is queued at Loaded priority so it measures after the new height
                // has been laid out.
                if (changed) Dispatcher.BeginInvoke(new Action(FitToContent), System.Windows.Threading.DispatcherPriority.Loaded);
            }
            catch { }
        }

        private void LoadConfigIntoUi()
        {
            AppConfig cfg = App.Config;
            SwitchOn.IsChecked = cfg.Enabled;
            // This mapping must stay the inverse of Strength_Changed. Any value other than Safe or
            // Gaming shows as Normal.
            switch (cfg.StrengthValue)
            {
                case GuideStrength.Safe:   OptLight.IsChecked = true; break;
                case GuideStrength.Gaming: OptStrong.IsChecked = true; break;
                default:                   OptNormal.IsChecked = true; break;
            }
            TxtVersion.Text = Lang.FormatText("Main_Version", ProductVersion());
            // RefreshLanguage builds the same text; keep the two in step.
            BtnLanguage.Content = Lang.Get("Main_Language") + (Lang.UseWideColon ? "：" : ": ") + Lang.DisplayName(Lang.Preference);
        }

        // The app version, taken from the assembly's FileVersion.
        internal static string ProductVersion()
        {
            try
            {
                Assembly asm = Assembly.GetExecutingAssembly();
                var attr = asm.GetCustomAttribute(typeof(AssemblyFileVersionAttribute)) as AssemblyFileVersionAttribute;
                if (attr != null)
                {
                    string v = attr.Version;
                    int last = v.LastIndexOf('.');
                    return last > 0 ? v.Substring(0, last) : v; // drop the last segment
                }
                return asm.GetName().Version.ToString(3);
            }
            catch { return "0.0.0"; }
        }

        internal void RefreshLanguage()
        {
            _loading = true;
            TxtVersion.Text = Lang.FormatText("Main_Version", ProductVersion());
            BtnLanguage.Content = Lang.Get("Main_Language") + (Lang.UseWideColon ? "：" : ": ") + Lang.DisplayName(Lang.Preference);
            _loading = false;
            RefreshState();
        }

        // Re-read status from config + license and refresh the license badge.
        public void RefreshState()
        {
            AppConfig cfg = App.Config;
            LicenseStatus lic = App.License;
            bool canGuide = App.CanGuide;
            // The switch shows off whenever guiding is not allowed, even if cfg.Enabled is still
            // true.
            bool guiding = cfg.Enabled && canGuide;

            if (!canGuide)
            {
                TxtStatus.Text = Lang.Get("Main_StatusStopped");
                TxtStatusSub.Text = BlockedReason(lic);
            }
            else
            {
                TxtStatus.Text = guiding ? Lang.Get("Main_StatusOn") : Lang.Get("Main_StatusOff");
                TxtStatusSub.Text = guiding ? Lang.Get("Main_SubOn") : Lang.Get("Main_SubOff");
            }
            TxtRescues.Text = Lang.FormatText("Main_Rescues", cfg.Rescues);

            // Without the flag, setting IsChecked would fire Switch_Changed and call
            // App.SetEnabled with the displayed value, not the saved choice.
            _loading = true;
            SwitchOn.IsChecked = guiding;
            SwitchOn.IsEnabled = canGuide;
            _loading = false;

            RefreshLicenseBadge(lic);
            RefreshLicenseSection(lic);
            // Once: if they're not licensed, reveal the activation section so it's
            // not hidden away.
            if (!canGuide && !_autoExpanded && LicenseForm.Visibility != Visibility.Visible)
            {
                _autoExpanded = true;
                SetLicenseExpanded(true);
            }
        }

        private static string BlockedReason(LicenseStatus lic)
        {
            // A missing licence status is shown as an ended trial.
            if (lic == null) return Lang.Get("Main_SubTrialEnded");
            switch (lic.GetKind())
            {
                case LicenseState.Invalid:    return Lang.Get("Main_SubInvalidLic");
                case LicenseState.OfflineExpired: return Lang.FormatText("Main_SubUnverified", LicenseManager.ExpiryGraceDays);
                default:                      return Lang.Get("Main_SubTrialEnded");
            }
        }

        private void RefreshLicenseBadge(LicenseStatus lic)
        {
            if (lic == null) return;
            string text, hex, bg, border, hint;
            if (lic.IsLicensed()) { text = Lang.Get("Main_BadgePro"); hex = "#4F46E5"; bg = "#EEF2FF"; border = "#C7D2FE"; hint = Lang.Get("Main_BadgeHintPro"); }
            else if (lic.GetKind() == LicenseState.Trial) { text = Lang.FormatText("Main_BadgeTrial", lic.GetCode()); hex = "#4F46E5"; bg = "#EEF2FF"; border = "#C7D2FE"; hint = Lang.Get("Main_BadgeHintTrial"); }
            else { text = Lang.Get("Main_BadgeBlocked"); hex = "#B54708"; bg = "#FFFAEB"; border = "#FEDF89"; hint = Lang.Get("Main_BadgeHintBlocked"); }
            LicenseText.Text = text;
            LicenseText.Foreground = BrushFrom(hex);
            LicenseDot.Fill = BrushFrom(hex);
            LicenseBadge.Background = BrushFrom(bg);
            LicenseBadge.BorderBrush = BrushFrom(border);
            // The first line is the detail, empty when it is null; the hint follows on a second
            // line.
            LicenseBadge.ToolTip = (lic.GetDetail() ?? string.Empty) + "\n" + hint;
        }

        private static Brush BrushFrom(string hex)
        {
            return (Brush)new BrushConverter().ConvertFromString(hex);
        }

        // Clicking the license badge expands the license section.
        private void Badge_Click(object sender, MouseButtonEventArgs e)
        {
            ShowLicenseSection();
        }

        private void RefreshLicenseSection(LicenseStatus lic)
        {
            if (lic == null) return;
            TxtLicenseState.Text = lic.GetDetail() ?? string.Empty;
            // "Activated" means a key is saved in the config, not that it is valid. Release and
            // Verify stay usable for a rejected key.
            bool activated = !string.IsNullOrWhiteSpace(App.Config.LicenseKey);
            bool pro = lic.IsLicensed();
            KeyBox.IsEnabled = !_licBusy && !activated;   // license code: locked once activated
            EmailBox.IsEnabled = !_licBusy && !activated;  // activation email: locked once activated
            BtnActivate.Visibility = activated ? Visibility.Collapsed : Visibility.Visible;
            BtnActivate.IsEnabled = !_licBusy;
            BtnRelease.IsEnabled = !_licBusy && activated;
            BtnVerify.IsEnabled = !_licBusy && activated;
            BtnCopyMachine.IsEnabled = !_licBusy;
            BtnBuy.Visibility = pro ? Visibility.Collapsed : Visibility.Visible;
        }

        // Expand the License section.
        internal void ShowLicenseSection()
        {
            SetLicenseExpanded(true);
        }

        private void BtnLicenseToggle_Click(object sender, RoutedEventArgs e)
        {
            SetLicenseExpanded(LicenseForm.Visibility != Visibility.Visible);
        }

        private void SetLicenseExpanded(bool expand)
        {
            LicenseForm.Visibility = expand ? Visibility.Visible : Visibility.Collapsed;
            BtnLicenseToggle.Content = Lang.Get(expand ? "Lic_Hide" : "Lic_Enter");
            if (expand)
            {
                // The machine id is read only on the first expansion, while the box is still
                // empty.
                if (string.IsNullOrEmpty(MachineBox.Text)) MachineBox.Text = LicenseManager.GetMachineId();
                EmailBox.Text = App.Config.LicenseEmail ?? string.Empty;
                KeyBox.Text = App.Config.LicenseKey ?? string.Empty;
                RefreshLicenseSection(App.License);
            }
            // Re-fit when the section toggles (it grows/shrinks the page a little).
            _fitPasses = 0;
            Dispatcher.BeginInvoke(new Action(FitToContent), System.Windows.Threading.DispatcherPriority.Loaded);
        }

        private void BtnCopyMachine_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Clipboard.SetText(MachineBox.Text ?? string.Empty);
                BtnCopyMachine.Content = Lang.Get("Lic_Copied");
                // The timer is created once and restarted on each click, so the label returns 1.6
                // s after the last click.
                if (_copyTimer == null)
                {
                    _copyTimer = new System.Windows.Threading.DispatcherTimer { Interval = TimeSpan.FromMilliseconds(1600) };
                    _copyTimer.Tick += delegate { _copyTimer.Stop(); BtnCopyMachine.Content = Lang.Get("Lic_Copy"); };
                }
                _copyTimer.Stop();
                _copyTimer.Start();
            }
            catch (Exception ex) { Logger.LogError("", ex); }
        }

        private async void BtnActivate_Click(object sender, RoutedEventArgs e)
        {
            string key = KeyBox.Text;
            string email = EmailBox.Text;
            // The email is saved before the request, so it is kept even if activation fails. A
            // blank email is stored as null.
            App.Config.LicenseEmail = string.IsNullOrWhiteSpace(email) ? null : email.Trim();
            ConfigStore.Save(App.Config);
            // The busy flag disables the license buttons so no second request can start while one
            // is running.
            SetLicBusy(true);
            ShowLicMessage(Lang.Get("Lic_Connecting"));
            string msg = null;
            // The network call runs off the UI thread. msg is filled through the captured out
            // parameter and read only after the await.
            bool ok = await Task.Run(delegate { return LicenseManager.ActivateLicense(App.Config, key, out msg); });
            SetLicBusy(false);
            // On success the box shows the key stored in the config, not what was typed.
            if (ok) KeyBox.Text = App.Config.LicenseKey;
            ShowLicMessage(msg);
            RefreshState();
            App.ApplyLicenseChange();
        }

        private async void BtnRelease_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(this, Lang.Get("Lic_Release") + "?", "WELVIZA Glide", MessageBoxButton.OKCancel, MessageBoxImage.Question) != MessageBoxResult.OK) return;
            SetLicBusy(true);
            ShowLicMessage(Lang.Get("Lic_Connecting"));
            string msg = null;
            bool ok = await Task.Run(delegate { return LicenseManager.DeactivateLicense(App.Config, out msg); });
            SetLicBusy(false);
            if (ok) KeyBox.Text = string.Empty;
            ShowLicMessage(msg);
            RefreshState();
            App.ApplyLicenseChange();
        }

        private async void BtnVerify_Click(object sender, RoutedEventArgs e)
        {
            SetLicBusy(true);
            ShowLicMessage(Lang.Get("Lic_Connecting"));
            string msg = null;
            // The result is not used; the message and the refreshed state show the outcome.
            await Task.Run(delegate { return LicenseManager.RevalidateLicense(App.Config, out msg); });
            SetLicBusy(false);
            ShowLicMessage(msg);
            RefreshState();
            App.ApplyLicenseChange();
        }

        private void BtnBuy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start(new ProcessStartInfo("https://tools.example/glide") { UseShellExecute = true });
            }
            catch (Exception ex) { Logger.LogError("", ex); }
        }

        private void SetLicBusy(bool busy)
        {
            _licBusy = busy;
            RefreshLicenseSection(App.License);
        }

        private void ShowLicMessage(string message)
        {
            TxtLicMessage.Text = message ?? string.Empty;
            TxtLicMessage.Visibility = string.IsNullOrEmpty(message) ? Visibility.Collapsed : Visibility.Visible;
        }

        private void Switch_Changed(object sender, RoutedEventArgs e)
        {
            // Changes made by code while _loading is set are ignored.
            if (_loading) return;
            App.SetEnabled(SwitchOn.IsChecked == true);
            RefreshState();
        }

        private void Strength_Changed(object sender, RoutedEventArgs e)
        {
            if (_loading) return;
            // If neither the light nor the strong option is checked, Medium is used.
            if (OptLight.IsChecked == true) App.SetStrength(GuideStrength.Safe);
            else if (OptStrong.IsChecked == true) App.SetStrength(GuideStrength.Gaming);
            else App.SetStrength(GuideStrength.Medium);
        }

        private void BtnHide_Click(object sender, RoutedEventArgs e)
        {
            Hide();
        }

        private void BtnSite_Click(object sender, RoutedEventArgs e)
        {
            try { Process.Start("https://tools.example/"); }
            catch (Exception ex) { Logger.LogError("", ex); }
        }

        private void BtnSelfTest_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(this, Lang.Get("Test_Quiet"), Lang.Get("Test_Title"), MessageBoxButton.OKCancel, MessageBoxImage.Information) != MessageBoxResult.OK) return;
            // The diagnostics run on a background STA thread so the window stays responsive. The
            // report is then shown on the UI thread. Being a background thread, it does not keep
            // the process alive at exit.
            var t = new System.Threading.Thread(delegate ()
            {
                DiagnosticRunner.RunDiagnostics(false, null);
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    MessageBox.Show(this, Lang.FormatText("Test_Done", DiagnosticRunner.ReportBody(), DiagnosticRunner.ReportPath()),
                        Lang.Get("Test_Title"), MessageBoxButton.OK, MessageBoxImage.Information);
                    RefreshState();
                }));
            });
            t.IsBackground = true;
            t.SetApartmentState(System.Threading.ApartmentState.STA);
            t.Start();
        }

        private void BtnLanguage_Click(object sender, RoutedEventArgs e)
        {
            // The menu is rebuilt on each click, so the check mark follows the current preference.
            var menu = new ContextMenu { PlacementTarget = BtnLanguage, Placement = System.Windows.Controls.Primitives.PlacementMode.Top };
            foreach (string[] opt in Lang.Options)
            {
                string code = opt[0];
                var item = new MenuItem { Header = opt[1], IsChecked = string.Equals(Lang.Preference, code, StringComparison.OrdinalIgnoreCase) };
                // code is declared inside the loop, so each item's handler keeps its own language.
                item.Click += delegate { App.ChangeLanguage(code); };
                menu.Items.Add(item);
            }
            menu.PlacementTarget = BtnLanguage;
            menu.IsOpen = true;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Unless AllowClose is set first, Close only hides the window; exit code must set it
            // before closing.
            if (!AllowClose)
            {
                e.Cancel = true;
                Hide();
                return;
            }
            base.OnClosing(e);
        }
    }
}
