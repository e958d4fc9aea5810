/*
 * Holds the app's persisted settings, with defaults set in the constructor. Strength is an int
 * kept in 0 to 2 by Ensure, and StrengthValue exposes it as a GuideStrength. The trial and license
 * fields are plain strings and ints, filled and read elsewhere.
 */
using Glide.Engine;
using Resources;

namespace Glide.Core {
    public sealed class AppConfig {
        public bool Enabled { get; set; }
        public int Strength { get; set; }     // 0 = Safe, 1 = Medium (default), 2 = Gaming
        public string Language { get; set; }
        public int Rescues { get; set; }
        public bool TrayTipShown { get; set; }
        public string TrialStartUtc { get; set; }
        public int TrialDaysUsed { get; set; }

        public string LicenseKey { get; set; }
        public string LicenseExpireUtc { get; set; }
        public string LicenseLastCheckUtc { get; set; }
        public string LicenseInvalidUtc { get; set; }
        public string LicensePlanKey { get; set; }
        public string LicenseEmail { get; set; }
        public string LicenseServerUrl { get; set; }

        /// <summary>
        /// Defaults: enabled, Medium strength, a resource-string language and zero trial days;
        /// every license field stays null.
        /// </summary>
        public AppConfig() {
            Enabled = true;
            Strength = 1;
            Language = ResourceStrings.StringResource19();
            TrialDaysUsed = 0;
        }

        /// <summary>
        /// Clamps in place and returns the same instance so calls can be chained. Strength 7
        /// becomes 2 and -1 becomes 0. A negative TrialDaysUsed becomes 0.
        /// </summary>
        public AppConfig Ensure() {
            if (Strength < 0) Strength = 0;
            if (Strength > 2) Strength = 2;
            if (TrialDaysUsed < 0) TrialDaysUsed = 0;
            return this;
        }

        /// <summary>
        /// Reading clamps without changing the stored value, so Strength 5 reads as Gaming but
        /// stays 5 until Ensure runs. The setter writes the raw enum number back.
        /// </summary>
        public GuideStrength StrengthValue {
            get {
                if (Strength < 0) return GuideStrength.Safe;
                if (Strength > 2) return GuideStrength.Gaming;
                return (GuideStrength)Strength;
            }
            set { Strength = (int)value; }
        }
    }
}
