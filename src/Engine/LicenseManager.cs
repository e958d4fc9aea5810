/*
 * Works out whether the app runs as a trial, an active license, an expired license or an invalid
 * one, and talks to LicenseApi to activate, release and re-check keys. GetLicenseStatus reads only
 * the local AppConfig: a blank key means trial mode, where the start time and days used are also
 * mirrored under HKCU so the count only grows. The online calls persist their results into the
 * same AppConfig through ConfigStore.Save, which GetLicenseStatus then reads. Every path
 * identifies the device with GetMachineId, a cached short hash of hardware identifiers.
 */
using System;
using System.Globalization;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using Glide.Core;

namespace Glide.Engine
{
    public static class LicenseManager
    {
        /// <summary>
        /// Trial length, in whole days, that GetLicenseStatus subtracts the counted days from.
        /// </summary>
        public const int TrialLengthDays = 7;

        /// <summary>
        /// Days past the stored expiry during which a key still reports as Licensed, showing the
        /// grace message, before it turns OfflineExpired.
        /// </summary>
        public const int ExpiryGraceDays = 30;

        public const int TrialDaysAllowed = 7;

        /// <summary>
        /// Default staleness window for CheckLicenseOnline; a successful check within this many
        /// hours skips the network call.
        /// </summary>
        public const int RevalidateIntervalHours = 24;

        /// <summary>
        /// HKCU subkey that holds the trial start ticks and the used-day count, kept alongside the
        /// AppConfig copies.
        /// </summary>
        private const string RegistryPath = @"Software\WELVIZA\Glide";
        private const string TrialStartValue = @"TrialStart";
        private const string TrialUsedValue = @"TrialUsed";

        /// <summary>
        /// Filled on the first GetMachineId call and returned for the rest of the process lifetime,
        /// so the WMI and registry lookups run at most once after a success.
        /// </summary>
        private static string cachedMachineId;

        /// <summary>
        /// Local-only status: no key means trial, a stamped LicenseInvalidUtc means Invalid, a
        /// missing or unparseable expiry means Licensed with no end, and otherwise days left and
        /// grace days come from LicenseExpireUtc. A null cfg is replaced by a fresh AppConfig,
        /// which then takes the trial path.
        /// </summary>
        public static LicenseStatus GetLicenseStatus(AppConfig cfg)
        {
            var info = new LicenseStatus();
            info.SetLabel(GetMachineId());

            if (cfg == null)
            {
                cfg = new AppConfig();
            }

            if (string.IsNullOrWhiteSpace(cfg.LicenseKey))
            {
                var start = GetTrialStart(cfg);
                // Days used is the larger of the stored count and the whole days since the start,
                // so setting the clock back cannot lower it. Example: start 3.6 days ago with 2
                // stored gives floor 3.6 = 3, which is saved, leaving 7 - 3 = 4.
                var used = (int)Math.Max(cfg.TrialDaysUsed, Math.Floor((DateTime.UtcNow - start).TotalDays));
                if (used < 0)
                {
                    used = 0;
                }
                // Persists only when the count grew, so repeated calls on the same day do not
                // rewrite the config or registry.
                if (used > cfg.TrialDaysUsed)
                {
                    cfg.TrialDaysUsed = used;
                    ConfigStore.Save(cfg);
                    WriteTrialUsedToRegistry(used);
                }

                var left = TrialLengthDays - used;
                if (left <= 0)
                {
                    info.SetKind(LicenseState.TrialExpired);
                    info.SetCode(0);
                    info.SetDetail(Glide.Localization.Lang.Get("Lic_TrialEnded"));
                }
                else
                {
                    info.SetKind(LicenseState.Trial);
                    info.SetCode(left);
                    info.SetDetail(Glide.Localization.Lang.FormatText("Lic_TrialLeft", new object[] { left }));
                }
                return info;
            }

            if (!string.IsNullOrWhiteSpace(cfg.LicenseInvalidUtc))
            {
                info.SetKind(LicenseState.Invalid);
                info.SetDetail(Glide.Localization.Lang.Get("Lic_Invalid"));
                return info;
            }

            var expireUtc = ParseUtc(cfg.LicenseExpireUtc);
            // ParseUtc returns MinValue for a blank or unparseable string, and here that counts as
            // an active license with Code int.MaxValue.
            if (expireUtc == DateTime.MinValue)
            {
                info.SetKind(LicenseState.Licensed);
                info.SetCode(int.MaxValue);
                info.SetDetail(Glide.Localization.Lang.Get("Lic_Ok"));
                return info;
            }

            if (DateTime.UtcNow > expireUtc.AddDays(ExpiryGraceDays))
            {
                info.SetKind(LicenseState.OfflineExpired);
                info.SetDetail(Glide.Localization.Lang.FormatText("Lic_Unverified", new object[] { ExpiryGraceDays }));
                return info;
            }

            info.SetKind(LicenseState.Licensed);
            // Ceiling rounds part-days up. Expiry 2.3 days ahead gives 3 and Flags 33. Expiry 10
            // days past gives -10, so Code 0, Flags 20 and the grace message. Less than a day past
            // expiry rounds to 0, so the active-until text still shows, with 0 days.
            var daysLeft = (int)Math.Ceiling((expireUtc - DateTime.UtcNow).TotalDays);
            info.SetCode(daysLeft < 0 ? 0 : daysLeft);
            info.SetFlags((int)Math.Max(0, Math.Ceiling((expireUtc.AddDays(ExpiryGraceDays) - DateTime.UtcNow).TotalDays)));
            info.SetDetail(daysLeft >= 0
                ? Glide.Localization.Lang.FormatText("Lic_ActiveUntil", new object[] { FormatLocal(expireUtc), daysLeft })
                : Glide.Localization.Lang.FormatText("Lic_GraceLeft", new object[] { info.GetFlags() }));
            return info;
        }

        /// <summary>
        /// Rejects blank or malformed keys before any network call. On a valid server reply it
        /// stores the key, the returned expiry and plan values and the check time, and clears any
        /// invalid stamp. Every outcome sets a localized message.
        /// </summary>
        public static bool ActivateLicense(AppConfig cfg, string key, out string message)
        {
            message = null;
            var normalized = NormalizeKey(key);
            if (string.IsNullOrEmpty(normalized))
            {
                message = Glide.Localization.Lang.Get("Lic_Empty");
                return false;
            }
            if (!IsValidKeyFormat(normalized))
            {
                message = Glide.Localization.Lang.Get("Lic_BadFormat");
                return false;
            }

            var fingerprint = GetMachineId();
            var resp = LicenseApi.Activate(cfg, normalized, fingerprint, cfg.LicenseEmail);
            if (resp.GetNetworkError())
            {
                message = Glide.Localization.Lang.Get("Lic_NetFail");
                return false;
            }
            if (!resp.GetSuccess() || !resp.GetValid())
            {
                // TranslateServerError returns null only for a blank body, so the generic failure
                // text appears only when the server sent nothing.
                message = TranslateServerError(resp.GetBody()) ?? Glide.Localization.Lang.Get("Lic_ActivateFail");
                return false;
            }

            cfg.LicenseKey = normalized;
            cfg.LicenseExpireUtc = resp.GetMessage();
            cfg.LicensePlanKey = resp.GetToken();
            cfg.LicenseLastCheckUtc = DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture);
            cfg.LicenseInvalidUtc = null;
            ConfigStore.Save(cfg);

            message = Glide.Localization.Lang.Get("Lic_Activated");
            return true;
        }

        /// <summary>
        /// Needs a stored key. Only after the server accepts the release are the key, expiry, plan
        /// and invalid stamp cleared; any failure leaves the local license as it was.
        /// </summary>
        public static bool DeactivateLicense(AppConfig cfg, out string message)
        {
            message = null;
            if (string.IsNullOrWhiteSpace(cfg.LicenseKey))
            {
                message = Glide.Localization.Lang.Get("Lic_NoOnlineKey");
                return false;
            }

            var fingerprint = GetMachineId();
            var resp = LicenseApi.Refresh(cfg, cfg.LicenseKey, fingerprint, cfg.LicenseEmail);
            if (resp.GetNetworkError())
            {
                message = Glide.Localization.Lang.Get("Lic_NetFail");
                return false;
            }
            if (!resp.GetSuccess() || !resp.GetValid())
            {
                message = TranslateServerError(resp.GetBody()) ?? Glide.Localization.Lang.Get("Lic_ReleaseFail");
                return false;
            }

            cfg.LicenseKey = null;
            cfg.LicenseExpireUtc = null;
            cfg.LicensePlanKey = null;
            cfg.LicenseInvalidUtc = null;
            ConfigStore.Save(cfg);

            message = Glide.Localization.Lang.Get("Lic_Released");
            return true;
        }

        /// <summary>
        /// Re-checks the stored key. Success refreshes the expiry and last-check time and clears
        /// the invalid stamp. A permanent denial sets LicenseInvalidUtc, and GetLicenseStatus then
        /// reports Invalid until a later success clears it.
        /// </summary>
        public static bool RevalidateLicense(AppConfig cfg, out string message)
        {
            message = null;
            if (string.IsNullOrWhiteSpace(cfg.LicenseKey))
            {
                message = Glide.Localization.Lang.Get("Lic_NoOnlineKey");
                return false;
            }

            var fingerprint = GetMachineId();
            var resp = LicenseApi.Check(cfg, cfg.LicenseKey, fingerprint);
            if (resp.GetNetworkError())
            {
                message = Glide.Localization.Lang.Get("Lic_NetFail");
                return false;
            }
            if (!resp.GetSuccess() || !resp.GetRestricted())
            {
                var denial = TranslateServerError(resp.GetBody());
                // Only denial codes that IsPermanentDenial recognises are stamped; network errors,
                // server errors and other codes leave the license usable.
                if (denial != null && IsPermanentDenial(resp.GetBody()))
                {
                    cfg.LicenseInvalidUtc = DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture);
                    ConfigStore.Save(cfg);
                }
                message = denial ?? Glide.Localization.Lang.Get("Lic_Invalid");
                return false;
            }

            cfg.LicenseExpireUtc = resp.GetMessage();
            cfg.LicenseLastCheckUtc = DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture);
            cfg.LicenseInvalidUtc = null;
            ConfigStore.Save(cfg);
            message = Glide.Localization.Lang.Get("Lic_VerifiedAgain");
            return true;
        }

        /// <summary>
        /// Throttled wrapper around RevalidateLicense. LicenseLastCheckUtc changes only on a
        /// successful check, so after a failure or before any check (MinValue) every call goes
        /// online again.
        /// </summary>
        public static void CheckLicenseOnline(AppConfig cfg, int staleHours = RevalidateIntervalHours)
        {
            if (cfg == null || string.IsNullOrWhiteSpace(cfg.LicenseKey))
            {
                return;
            }
            var last = ParseUtc(cfg.LicenseLastCheckUtc);
            if (last != DateTime.MinValue && (DateTime.UtcNow - last).TotalHours < staleHours)
            {
                return;
            }
            string ignored;
            RevalidateLicense(cfg, out ignored);
        }

        /// <summary>
        /// Prefers the registry value, then the config value (copied into the registry), and
        /// otherwise starts the trial now, writing it to both places so a later read finds the same
        /// start.
        /// </summary>
        public static DateTime GetTrialStart(AppConfig cfg)
        {
            var signed = ReadTrialStartFromRegistry();
            if (signed != DateTime.MinValue)
            {
                return signed;
            }
            var cfgStart = ParseUtc(cfg.TrialStartUtc);
            if (cfgStart != DateTime.MinValue)
            {
                WriteTrialStartToRegistry(cfgStart);
                return cfgStart;
            }
            var now = DateTime.UtcNow;
            cfg.TrialStartUtc = now.ToString("o", CultureInfo.InvariantCulture);
            ConfigStore.Save(cfg);
            WriteTrialStartToRegistry(now);
            return now;
        }

        /// <summary>
        /// Joins the CPU id, baseboard serial and system-volume serial with '|', with empty text
        /// for any that are missing. Only when all three are missing does it hash the machine GUID
        /// instead. The result is the first 8 SHA-256 bytes as hex, with a dash after every 2
        /// bytes: four groups of four characters, 19 in all.
        /// </summary>
        public static string GetMachineId()
        {
            if (!string.IsNullOrEmpty(cachedMachineId))
            {
                return cachedMachineId;
            }
            var cpu = QueryWmi("SELECT ProcessorId FROM Win32_Processor", "ProcessorId");
            var board = QueryWmi("SELECT SerialNumber FROM Win32_BaseBoard", "SerialNumber");
            var vol = GetSystemVolumeSerial();
            var raw = (cpu ?? string.Empty) + "|" + (board ?? string.Empty) + "|" + (vol ?? string.Empty);
            if (string.IsNullOrEmpty(cpu) && string.IsNullOrEmpty(board) && string.IsNullOrEmpty(vol))
            {
                raw = "machine|" + GetMachineGuid();
            }

            byte[] hash;
            using (var sha = SHA256.Create())
            {
                hash = sha.ComputeHash(Encoding.UTF8.GetBytes(raw));
            }
            var sb = new StringBuilder(19);
            for (var i = 0; i < 8; i++)
            {
                // Dashes go before bytes 2, 4 and 6, giving the XXXX-XXXX-XXXX-XXXX layout that
                // fits the capacity of 19.
                if (i > 0 && i % 2 == 0)
                {
                    sb.Append('-');
                }
                sb.Append(hash[i].ToString("X2", CultureInfo.InvariantCulture));
            }

            cachedMachineId = sb.ToString();
            return cachedMachineId;
        }

        /// <summary>
        /// Returns MinValue as the shared "no value" marker that all callers test for. The styles
        /// make an offset-less string count as UTC and give back a UTC-kind value.
        /// </summary>
        public static DateTime ParseUtc(string raw)
        {
            if (string.IsNullOrWhiteSpace(raw))
            {
                return DateTime.MinValue;
            }
            DateTime dt;
            if (DateTime.TryParse(raw, CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out dt))
            {
                return dt;
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Shows a UTC instant in local time as yyyy-MM-dd HH:mm. If the conversion throws, it
        /// falls back to the unconverted UTC value in the same pattern.
        /// </summary>
        public static string FormatLocal(DateTime utc)
        {
            try
            {
                var local = utc.ToLocalTime();
                return local.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
            }
            catch
            {
                return utc.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Returns null for blank input, so ActivateLicense's empty check covers both null and
        /// whitespace.
        /// </summary>
        private static string NormalizeKey(string key)
        {
            return string.IsNullOrWhiteSpace(key) ? (string)null : key.Trim().ToUpperInvariant();
        }

        /// <summary>
        /// Dashes and spaces are ignored, then exactly 20 letters or digits must remain;
        /// "ABCDE-FGHIJ-KLMNO-PQRST" passes. char.IsLetterOrDigit also accepts non-ASCII letters.
        /// </summary>
        private static bool IsValidKeyFormat(string value)
        {
            var stripped = value.Replace("-", string.Empty).Replace(" ", string.Empty);
            if (stripped.Length != 20)
            {
                return false;
            }
            foreach (var c in stripped)
            {
                if (!char.IsLetterOrDigit(c))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Maps known error codes in a server body to localized messages, using case-insensitive
        /// substring matching. The checks run in order and the first match wins. An unrecognised
        /// non-blank body is returned unchanged as the message.
        /// </summary>
        private static string TranslateServerError(string raw)
        {
            if (string.IsNullOrWhiteSpace(raw))
            {
                return null;
            }
            var lower = raw.ToLowerInvariant();
            if (lower.Contains("license_invalid"))
            {
                return Glide.Localization.Lang.Get("Lic_KeyNotFound");
            }
            if (lower.Contains("license_revoked"))
            {
                return Glide.Localization.Lang.Get("Lic_KeyRevoked");
            }
            if (lower.Contains("license_expired"))
            {
                return Glide.Localization.Lang.Get("Lic_KeyExpired");
            }
            if (lower.Contains("license_disabled"))
            {
                return Glide.Localization.Lang.Get("Lic_Invalid");
            }
            if (lower.Contains("license_device_mismatch"))
            {
                return Glide.Localization.Lang.Get("Lic_NoOnlineKey");
            }
            if (lower.Contains("license_limit"))
            {
                return Glide.Localization.Lang.Get("Lic_Limit");
            }
            if (lower.Contains(global::Resources.ResourceStrings.StringResource103()))
            {
                return Glide.Localization.Lang.Get(global::Resources.ResourceStrings.StringResource104());
            }
            if (lower.Contains("site_error") || lower.Contains("license_lookup_failed"))
            {
                return Glide.Localization.Lang.Get("Lic_ServerError");
            }
            return raw;
        }

        /// <summary>
        /// The codes that make RevalidateLicense mark the license invalid locally; limit,
        /// device-mismatch and server-error replies are absent, so they never stamp it.
        /// </summary>
        private static bool IsPermanentDenial(string raw)
        {
            if (string.IsNullOrWhiteSpace(raw))
            {
                return false;
            }
            var lower = raw.ToLowerInvariant();
            return lower.Contains("license_invalid")
                || lower.Contains("license_revoked")
                || lower.Contains("license_expired")
                || lower.Contains("license_unknown")
                || lower.Contains("license_disabled")
                || lower.Contains("license_missing");
        }

        /// <summary>
        /// Returns the first non-blank value of the property across the query results, or null when
        /// there is none or when WMI throws.
        /// </summary>
        private static string QueryWmi(string query, string property)
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher(query))
                using (var results = searcher.Get())
                {
                    foreach (ManagementBaseObject obj in results)
                    {
                        var value = obj[property];
                        if (value != null)
                        {
                            var text = value.ToString().Trim();
                            if (text.Length > 0)
                            {
                                return text;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Reads the serial of the volume holding the system folder, using C:\ if no root can be
        /// derived, and formats the 32-bit value as 8 hex digits. It returns null on failure.
        /// </summary>
        private static string GetSystemVolumeSerial()
        {
            try
            {
                var root = System.IO.Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System));
                if (string.IsNullOrEmpty(root))
                {
                    root = "C:\\";
                }
                uint serial;
                uint maxComp;
                uint fsFlags;
                var volName = new StringBuilder(64);
                var fsName = new StringBuilder(64);
                if (DiskInfoNative.GetVolumeInformation(root, volName, volName.Capacity, out serial, out maxComp, out fsFlags, fsName,
                    fsName.Capacity))
                {
                    return serial.ToString("X8", CultureInfo.InvariantCulture);
                }
            }
            catch
            {
            }
            return null;
        }

        private static string GetMachineGuid()
        {
            try
            {
                // The 64-bit registry view makes a 32-bit process read the real MachineGuid
                // instead of the redirected copy.
                using (var key = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine,
                    Microsoft.Win32.RegistryView.Registry64)
                    .OpenSubKey(@"SOFTWARE\Microsoft\Cryptography"))
                {
                    if (key != null)
                    {
                        var guid = key.GetValue("MachineGuid");
                        if (guid != null)
                        {
                            return guid.ToString();
                        }
                    }
                }
            }
            catch
            {
            }
            // The last fallback is the machine name, so GetMachineId always has something to hash.
            return Environment.MachineName;
        }

        /// <summary>
        /// Accepts only a positive integer tick count, read as UTC. When saving is suspended, it
        /// returns MinValue without touching the registry.
        /// </summary>
        private static DateTime ReadTrialStartFromRegistry()
        {
            if (ConfigStore.GetSaveSuspended())
            {
                return DateTime.MinValue;
            }
            try
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegistryPath))
                {
                    if (key != null)
                    {
                        var raw = key.GetValue(TrialStartValue);
                        long ticks;
                        if (raw != null && long.TryParse(raw.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks) && ticks > 0)
                        {
                            return new DateTime(ticks, DateTimeKind.Utc);
                        }
                    }
                }
            }
            catch
            {
            }
            return DateTime.MinValue;
        }

        private static void WriteTrialStartToRegistry(DateTime utc)
        {
            if (ConfigStore.GetSaveSuspended())
            {
                return;
            }
            try
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegistryPath))
                {
                    if (key != null)
                    {
                        // Stored as a tick-count string, the form that ReadTrialStartFromRegistry
                        // parses back.
                        key.SetValue(TrialStartValue, utc.ToUniversalTime().Ticks.ToString(CultureInfo.InvariantCulture),
                            Microsoft.Win32.RegistryValueKind.String);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Records the used-day count next to the start ticks. Failures are swallowed, so the
        /// config copy remains the one GetLicenseStatus reads.
        /// </summary>
        private static void WriteTrialUsedToRegistry(int usedDays)
        {
            if (ConfigStore.GetSaveSuspended())
            {
                return;
            }
            try
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegistryPath))
                {
                    if (key != null)
                    {
                        key.SetValue(TrialUsedValue, usedDays.ToString(CultureInfo.InvariantCulture),
                            Microsoft.Win32.RegistryValueKind.String);
                    }
                }
            }
            catch
            {
            }
        }
    }
}
