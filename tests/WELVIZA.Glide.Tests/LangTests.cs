using System;
using Glide.Core;
using Glide.Engine;
using Glide.Localization;
using Xunit;

namespace Glide.Tests
{
    public class LangTests : IDisposable
    {
        /// <summary>
        /// Language is static state, so each test resets it to Auto for the next one.
        /// </summary>
        public void Dispose() => Lang.Initialize(Lang.Auto);

        [Fact]
        public void ChosenLanguageGivesItsTextsAndAutoTheSystems()
        {
            Lang.Initialize("de-DE");
            Assert.Equal("Leicht", Lang.Get("Main_Light"));
            Assert.Equal("Beenden", Lang.Get("Tray_Exit"));

            Lang.Initialize(Lang.Auto);
            Assert.Equal(Lang.Detect(), Lang.Current);
        }

        [Fact]
        public void UnknownCodeFallsBackToAutoAndUnknownKeyShowsItself()
        {
            // An unknown code does not stay as the preference; it reverts to Auto and the detected
            // language.
            Lang.Initialize("xx-YY");
            Assert.Equal(Lang.Auto, Lang.Preference);
            Assert.Equal(Lang.Detect(), Lang.Current);
            Assert.Equal("No_Such_Key", Lang.Get("No_Such_Key"));
        }

        [Fact]
        public void LicenceStatusComesInTheChosenLanguageWithItsNumbers()
        {
            using (new DataFolder())
            {
                Lang.Initialize("de-DE");
                // Three of the seven trial days used leaves 4.
                LicenseStatus status = LicenseManager.GetLicenseStatus(new AppConfig { TrialDaysUsed = 3 });
                Assert.Equal("Test: 4 Tage übrig", status.GetDetail());

                Lang.Initialize("ja-JP");
                // Expired 5 days ago leaves 25 days of offline grace.
                status = LicenseManager.GetLicenseStatus(new AppConfig { LicenseKey = "AAAA-BBBB-CCCC-DDDD-EEEE",
                    LicenseExpireUtc = DateTime.UtcNow.AddDays(-5).ToString("o") });
                Assert.Equal("ライセンスの期限が切れました。オフラインで 25 日間使えます。", status.GetDetail());
            }
        }
    }
}
