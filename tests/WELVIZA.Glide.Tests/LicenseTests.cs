using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using Glide.Core;
using Glide.Engine;
using Glide.Localization;
using Glide.Stubs;
using Xunit;

namespace Glide.Tests
{
    public class LicenseTests : IDisposable
    {
        private const string WellFormedKey = "ABCD-EFGH-IJKL-MNOP-QRST";
        private readonly DataFolder _data = new DataFolder();
        /// <summary>
        /// The port is released again, so nothing listens on it unless a LicenseServerStub is
        /// started.
        /// </summary>
        private readonly int _port = FreePort();

        public LicenseTests() => Lang.Initialize("en-US");

        public void Dispose()
        {
            _data.Dispose();
            Lang.Initialize(Lang.Auto);
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private AppConfig Config(string key = null) =>
            new AppConfig { LicenseKey = key, LicenseServerUrl = "http://127.0.0.1:" + _port };

        /// <summary>
        /// Round-trip "o" format in the invariant culture, so the stored text parses the same in
        /// any locale.
        /// </summary>
        private static string Ago(double days) => DateTime.UtcNow.AddDays(-days).ToString("o", CultureInfo.InvariantCulture);

        [Fact]
        public void NewInstallGetsASevenDayTrialThatMayGuide()
        {
            LicenseStatus status = LicenseManager.GetLicenseStatus(new AppConfig());

            Assert.Equal(LicenseState.Trial, status.GetKind());
            // For a trial GetCode gives the days left, here the full 7.
            Assert.Equal(7, status.GetCode());
            Assert.True(status.IsActive());
        }

        [Fact]
        public void TrialEndsAfterSevenDays()
        {
            // 7.1 days back is just past the seven-day trial.
            DataFolder.SetTrialStart(DateTime.UtcNow.AddDays(-7.1));
            LicenseStatus status = LicenseManager.GetLicenseStatus(new AppConfig());

            Assert.Equal(LicenseState.TrialExpired, status.GetKind());
            Assert.False(status.IsActive());
        }

        [Fact]
        public void RegistryTrialStartWinsOverTheSettings()
        {
            DataFolder.SetTrialStart(DateTime.UtcNow.AddDays(-2.5));
            // Registry start 2.5 days ago gives 5 days left despite settings saying 20 days; 4.5
            // days is counted up to 5.
            Assert.Equal(5, LicenseManager.GetLicenseStatus(new AppConfig { TrialStartUtc = Ago(20) }).GetCode());

            // And the other way: the registry's 20 days ago ends the trial though the settings say
            // it began now.
            DataFolder.SetTrialStart(DateTime.UtcNow.AddDays(-20));
            Assert.Equal(LicenseState.TrialExpired, LicenseManager.GetLicenseStatus(new AppConfig { TrialStartUtc = Ago(0) }).GetKind());
        }

        [Theory]
        [InlineData(null, false, LicenseState.Licensed, int.MaxValue, true)]   // no expiry
        [InlineData(-10.5, false, LicenseState.Licensed, 11, true)]            // expiry ahead
        [InlineData(5.5, false, LicenseState.Licensed, 0, true)]               // expired, within the grace
        [InlineData(31.0, false, LicenseState.OfflineExpired, 0, false)]       // past the grace
        [InlineData(null, true, LicenseState.Invalid, 0, false)]               // refused by the server
        public void StoredKeyStatus(double? expiredDaysAgo, bool invalid, LicenseState kind, int daysLeft, bool active)
        {
            AppConfig config = Config(WellFormedKey);
            // Negative values put the expiry ahead: -10.5 gives 11 days left, counted up; 5.5 is
            // within the grace, 31 past it.
            if (expiredDaysAgo.HasValue) config.LicenseExpireUtc = Ago(expiredDaysAgo.Value);
            // An invalid mark alone makes the key Invalid, with no expiry set.
            if (invalid) config.LicenseInvalidUtc = Ago(1);

            LicenseStatus status = LicenseManager.GetLicenseStatus(config);

            Assert.Equal(kind, status.GetKind());
            Assert.Equal(daysLeft, status.GetCode());
            Assert.Equal(active, status.IsActive());
        }

        [Fact]
        public void ActivateRefusesEmptyAndMalformedKeysBeforeAnyRequest()
        {
            // Nothing listens on the port, so a request would answer Lic_NetFail.
            Assert.False(LicenseManager.ActivateLicense(Config(), "  ", out string message));
            // A key of whitespace counts as empty.
            Assert.Equal(Lang.Get("Lic_Empty"), message);
            // Two groups are too few to match the key format.
            Assert.False(LicenseManager.ActivateLicense(Config(), "ABCD-EFGH", out message));
            Assert.Equal(Lang.Get("Lic_BadFormat"), message);
        }

        [Fact]
        public void ActivateIsRefusedByTheServiceWithItsMessageAndStoresNothing()
        {
            AppConfig config = Config();
            string message;
            using (new LicenseServerStub(_port))
                Assert.False(LicenseManager.ActivateLicense(config, WellFormedKey.ToLowerInvariant(), out message));

            Assert.Equal("No such license key. Check that you copied all of it.", message);
            Assert.Null(config.LicenseKey);
            // Reloading the saved settings shows the trial, so the refused key was never stored.
            Assert.Equal(LicenseState.Trial, LicenseManager.GetLicenseStatus(ConfigStore.Load()).GetKind());
        }

        [Fact]
        public void ActivateWithoutAServerSaysThereIsNoConnection()
        {
            Assert.False(LicenseManager.ActivateLicense(Config(), WellFormedKey, out string message));
            Assert.Equal("Cannot reach the license server. Check your connection.", message);
        }

        [Fact]
        public void ReleaseNeedsAStoredKeyAndKeepsItWhenRefused()
        {
            // Without a stored key release is refused before any request.
            Assert.False(LicenseManager.DeactivateLicense(Config(), out string message));
            Assert.Equal(Lang.Get("Lic_NoOnlineKey"), message);

            AppConfig config = Config(WellFormedKey);
            using (new LicenseServerStub(_port))
                Assert.False(LicenseManager.DeactivateLicense(config, out message));
            Assert.Equal(Lang.Get("Lic_KeyNotFound"), message);
            // A refused release keeps the key in place.
            Assert.Equal(WellFormedKey, config.LicenseKey);
        }

        [Fact]
        public void VerifyRefusalMarksTheKeyInvalidButAFreshCheckDoesNotAsk()
        {
            AppConfig config = Config(WellFormedKey);
            // The last check 12 hours ago is within the 24-hour interval, so CheckLicenseOnline
            // makes no request and sets no invalid mark.
            config.LicenseLastCheckUtc = Ago(0.5);
            using (new LicenseServerStub(_port))
            {
                LicenseManager.CheckLicenseOnline(config, 24);
                Assert.Null(config.LicenseInvalidUtc);

                // Revalidation asks the server regardless of when it last checked.
                Assert.False(LicenseManager.RevalidateLicense(config, out string message));
                Assert.Equal(Lang.Get("Lic_KeyNotFound"), message);
            }

            Assert.NotNull(config.LicenseInvalidUtc);
            // The invalid mark is saved, not only set on this object.
            Assert.Equal(LicenseState.Invalid, LicenseManager.GetLicenseStatus(ConfigStore.Load()).GetKind());
        }

        [Fact]
        public void MachineIdHasFourGroupsAndStaysTheSame()
        {
            string id = LicenseManager.GetMachineId();

            // Four groups of four upper-case hex digits.
            Assert.Matches("^[0-9A-F]{4}(-[0-9A-F]{4}){3}$", id);
            Assert.Equal(id, LicenseManager.GetMachineId());
        }
    }
}
