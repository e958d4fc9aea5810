using System.IO;
using Glide.Core;
using Glide.Engine;
using Xunit;

namespace Glide.Tests
{
    public class ConfigStoreTests
    {
        [Fact]
        public void SaveAndLoadKeepEveryFieldInTheNamedDataFolder()
        {
            using (var data = new DataFolder())
            {
                var written = new AppConfig
                {
                    Enabled = false, Strength = 2, Language = "ja-JP", Rescues = 41, TrayTipShown = true,
                    TrialStartUtc = "2026-01-02T03:04:05.0000000Z", TrialDaysUsed = 5, LicenseKey = "AAAA-BBBB-CCCC-DDDD-EEEE",
                    LicenseExpireUtc = "2027-01-01T00:00:00Z", LicenseLastCheckUtc = "2026-12-01T00:00:00Z",
                    LicenseInvalidUtc = "2026-12-02T00:00:00Z", LicensePlanKey = "pro", LicenseEmail = "a@example.com",
                    LicenseServerUrl = "http://127.0.0.1:1",
                };

                Assert.True(ConfigStore.Save(written));
                Assert.True(File.Exists(data.File("config.json")));
                AppConfig loaded = ConfigStore.Load();

                // Every public property is compared by reflection, so a new AppConfig property
                // that Save or Load drops makes this test fail.
                foreach (var property in typeof(AppConfig).GetProperties())
                    Assert.Equal(property.GetValue(written), property.GetValue(loaded));
            }
        }

        [Fact]
        public void CorruptSettingsFallBackToTheBackupThenToDefaults()
        {
            using (var data = new DataFolder())
            {
                // The second save leaves the first one (Rescues 1) as the backup that Load falls
                // back to below.
                ConfigStore.Save(new AppConfig { Rescues = 1 });
                ConfigStore.Save(new AppConfig { Rescues = 2 });
                File.WriteAllText(data.File("config.json"), "{ not json");

                Assert.Equal(1, ConfigStore.Load().Rescues);

                // With an empty backup as well, Load returns defaults.
                File.WriteAllText(data.File("config.json.bak"), "");
                AppConfig defaults = ConfigStore.Load();
                Assert.Equal(0, defaults.Rescues);
                Assert.True(defaults.Enabled);
                Assert.Equal(GuideStrength.Medium, defaults.StrengthValue);
                Assert.Equal("auto", defaults.Language);
            }
        }

        [Fact]
        public void SaveDoesNothingWhileSuspended()
        {
            using (var data = new DataFolder())
            {
                ConfigStore.SetSaveSuspended(true);
                try
                {
                    // Save reports success while suspended, yet creates neither the folder nor a
                    // file.
                    Assert.True(ConfigStore.Save(new AppConfig()));
                    Assert.False(Directory.Exists(data.Path));
                }
                finally { ConfigStore.SetSaveSuspended(false); }
            }
        }

        [Fact]
        public void LoadClampsTheStrength()
        {
            using (var data = new DataFolder())
            {
                // The data folder is only named by DataFolder, so it is created here before
                // writing.
                Directory.CreateDirectory(data.Path);
                File.WriteAllText(data.File("config.json"), "{\"Strength\":9}");
                // 9 is clamped to Gaming. -3 is stored as 0 after Load, while StrengthValue alone
                // turns -3 into Safe.
                Assert.Equal(GuideStrength.Gaming, ConfigStore.Load().StrengthValue);

                File.WriteAllText(data.File("config.json"), "{\"Strength\":-3}");
                Assert.Equal(0, ConfigStore.Load().Strength);
                Assert.Equal(GuideStrength.Safe, new AppConfig { Strength = -3 }.StrengthValue);
            }
        }
    }
}
