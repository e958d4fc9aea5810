using System;
using System.Drawing;
using System.Windows.Forms;
using Application = System.Windows.Application;
using Glide.Core;
using Glide.Localization;

namespace Glide.UI
{
    /// <summary>
    /// Owns the tray icon, its menu and the two fonts it creates; Dispose releases all of them.
    /// </summary>
    internal sealed class TrayHost : IDisposable
    {
        // CJK-capable UI font for the tray menu.
        private const string TrayFontName = "Microsoft YaHei";

        private readonly NotifyIcon _icon;
        private readonly AppConfig _config;
        private readonly ToolStripMenuItem _toggleItem;
        private readonly ToolStripMenuItem _statusItem;
        private readonly ToolStripMenuItem _openItem;
        private readonly ToolStripMenuItem _exitItem;

        public Action ShowRequested { get; set; }
        public Action ToggleRequested { get; set; }
        public Action ExitRequested { get; set; }

        public TrayHost(AppConfig config)
        {
            _config = config;

            _toggleItem = new ToolStripMenuItem();
            _toggleItem.Click += delegate { RaiseToggle(); };
            // A disabled item that only shows the current state.
            _statusItem = new ToolStripMenuItem { Enabled = false };
            _openItem = new ToolStripMenuItem();
            _openItem.Click += delegate { RaiseShow(); };
            _exitItem = new ToolStripMenuItem();
            _exitItem.Click += delegate { RaiseExit(); };

            var menu = new ContextMenuStrip();
            menu.Font = new Font(TrayFontName, 9f);
            // This font is separate from the menu's and is disposed separately.
            _toggleItem.Font = new Font(menu.Font, FontStyle.Bold);
            menu.Items.Add(_toggleItem);
            menu.Items.Add(_statusItem);
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add(_openItem);
            menu.Items.Add(_exitItem);

            _icon = new NotifyIcon
            {
                Icon = LoadIcon(),
                Visible = true,
                ContextMenuStrip = menu
            };
            _icon.MouseDoubleClick += delegate(object s, MouseEventArgs e) { RaiseShow(); };

            // Called last because it writes into the items and the icon created above.
            ApplyLanguage();
        }

        public void ApplyLanguage()
        {
            _openItem.Text = Lang.Get("Tray_Open");
            _exitItem.Text = Lang.Get("Tray_Exit");
            RefreshState();
        }

        public void RefreshState()
        {
            bool canGuide = App.CanGuide;
            bool guiding = (_config != null && _config.Enabled) && canGuide;
            // When guiding is not allowed the item shows the licence text, but a click still goes
            // to ToggleRequested.
            _toggleItem.Text = canGuide ? (guiding ? Lang.Get("Tray_Disable") : Lang.Get("Tray_Enable")) : Lang.Get("Main_License");
            _statusItem.Text = canGuide ? (guiding ? Lang.Get("Tray_StatusOn") : Lang.Get("Tray_StatusOff")) : Lang.Get("Tray_StatusStopped");
            _icon.Text = guiding ? Lang.Get("Tray_TipOn") : Lang.Get("Tray_TipOff");
        }

        public void ShowBalloon(string message)
        {
            // Errors are swallowed so a failed balloon never breaks the caller.
            try { _icon.ShowBalloonTip(4000, Lang.Get("App_Name"), message, ToolTipIcon.Info); }
            catch { }
        }

        /// <summary>
        /// If no handler is set, the click does nothing.
        /// </summary>
        private void RaiseShow() { if (ShowRequested != null) ShowRequested(); }
        private void RaiseToggle() { if (ToggleRequested != null) ToggleRequested(); }
        private void RaiseExit() { if (ExitRequested != null) ExitRequested(); }

        private static Icon LoadIcon()
        {
            try
            {
                // Falls back to the generic application icon when the exe is missing or cannot be
                // read.
                Icon icon = Icon.ExtractAssociatedIcon(AppDomain.CurrentDomain.BaseDirectory + "WELVIZA.Glide.exe"); // exe icon if present
                if (icon != null) return icon;
            }
            catch { }
            return SystemIcons.Application;
        }

        public void Dispose()
        {
            ContextMenuStrip menu = _icon.ContextMenuStrip;
            // Hiding before disposing removes the icon from the notification area at once.
            // Disposing the menu does not dispose the fonts, so they are disposed here.
            try { _icon.Visible = false; _icon.Dispose(); _toggleItem.Font.Dispose(); menu.Font.Dispose(); menu.Dispose(); }
            catch { }
        }
    }
}
