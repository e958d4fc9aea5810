using System;
using System.Collections.Generic;
using System.Globalization;

namespace Glide.Localization
{
    /// <summary>
    /// The UI language tables. A missing key falls back to English, then to Chinese; only when neither has it is the key itself returned.
    /// </summary>
    public static partial class Lang
    {
        public const string Auto = "auto";
        public const string Chinese = "zh-CN";
        public const string English = "en-US";
        public const string Japanese = "ja-JP";
        public const string German = "de-DE";
        public const string French = "fr-FR";
        public const string Spanish = "es-ES";

        public static readonly string[][] Options = new[]
        {
            new[] { Auto,     "Auto" },
            new[] { Chinese,  "中文" },
            new[] { English,  "English" },
            new[] { Japanese, "日本語" },
            new[] { German,   "Deutsch" },
            new[] { French,   "Français" },
            new[] { Spanish,  "Español" },
        };

        /// <summary>
        /// Keys are matched ordinally, so "main_version" and "Main_Version" are different keys.
        /// </summary>
        private static readonly Dictionary<string, string> Zh = new Dictionary<string, string>(StringComparer.Ordinal);
        private static readonly Dictionary<string, string> En = new Dictionary<string, string>(StringComparer.Ordinal);
        private static readonly Dictionary<string, string> Ja = new Dictionary<string, string>(StringComparer.Ordinal);
        private static readonly Dictionary<string, string> De = new Dictionary<string, string>(StringComparer.Ordinal);
        private static readonly Dictionary<string, string> Fr = new Dictionary<string, string>(StringComparer.Ordinal);
        private static readonly Dictionary<string, string> Es = new Dictionary<string, string>(StringComparer.Ordinal);

        private static string _preference = Auto;
        private static string _current = English;

        /// <summary>
        /// Field initializers run before the static constructor body, so Detect() there already
        /// sees this value. It is read once per process, so a later change to the system UI
        /// language is not picked up.
        /// </summary>
        private static readonly string _system = DetectSystem();

        static Lang()
        {
            Build();
            // Until Initialize is called with a saved preference, the current language follows the
            // system.
            _current = Detect();
        }

        public static string Current => _current;
        public static string Preference => _preference;

        /// <summary>The system UI language, which decides what "Auto" gives.</summary>
        public static string Detect() => _system;

        /// <summary>
        /// Chinese and Japanese use the full-width colon, the other languages the half-width one.
        /// </summary>
        public static bool UseWideColon =>
            string.Equals(_current, Chinese, StringComparison.OrdinalIgnoreCase)
            || string.Equals(_current, Japanese, StringComparison.OrdinalIgnoreCase);

        private static string DetectSystem()
        {
            try
            {
                string name = CultureInfo.CurrentUICulture.Name;
                if (!string.IsNullOrEmpty(name)) return Map(name);
            }
            catch { }
            // Any failure, or an empty culture name such as the invariant culture's, gives
            // English.
            return English;
        }

        public static void Initialize(string preference)
        {
            _preference = Normalize(preference);
            _current = _preference == Auto ? Detect() : _preference;
        }

        /// <summary>
        /// Only the first two letters count, so "zh-TW" gives zh-CN, "en-GB" gives en-US, and any
        /// other language, such as "it-IT", gives English.
        /// </summary>
        private static string Map(string name)
        {
            string n = name.ToLowerInvariant();
            if (n.StartsWith("zh")) return Chinese;
            if (n.StartsWith("ja")) return Japanese;
            if (n.StartsWith("de")) return German;
            if (n.StartsWith("fr")) return French;
            if (n.StartsWith("es")) return Spanish;
            if (n.StartsWith("en")) return English;
            return English;
        }

        /// <summary>
        /// Blank or unsupported values give Auto, not English, so an unusable saved value goes on
        /// following the system. For example, " FR-ca " gives fr-FR and "it" gives auto.
        /// </summary>
        public static string Normalize(string preference)
        {
            if (string.IsNullOrWhiteSpace(preference)) return Auto;
            string p = preference.Trim();
            if (string.Equals(p, Auto, StringComparison.OrdinalIgnoreCase)) return Auto;
            var n = p.ToLowerInvariant();
            if (!(n.StartsWith("zh") || n.StartsWith("ja") || n.StartsWith("de")
                  || n.StartsWith("fr") || n.StartsWith("es") || n.StartsWith("en")))
                return Auto;
            return Map(p);
        }

        public static string DisplayName(string code)
        {
            foreach (var o in Options)
                if (string.Equals(o[0], code, StringComparison.OrdinalIgnoreCase)) return o[1];
            // An unknown code is shown as it is.
            return code;
        }

        public static string Get(string key)
        {
            if (string.IsNullOrEmpty(key)) return string.Empty;
            string v;
            if (Table().TryGetValue(key, out v)) return v;
            if (En.TryGetValue(key, out v)) return v;
            if (Zh.TryGetValue(key, out v)) return v;
            return key;                   // none has it: show the key, so a regression is plain to see
        }

        public static string FormatText(string key, params object[] args)
        {
            // The culture used for numbers and dates is the system's CurrentCulture, not the UI
            // language.
            string f = Get(key);
            if (args == null || args.Length == 0) return f;
            // A translation whose placeholders do not fit the arguments throws a FormatException;
            // the unformatted text is shown instead.
            try { return string.Format(CultureInfo.CurrentCulture, f, args); }
            catch { return f; }
        }

        private static Dictionary<string, string> Table()
        {
            if (string.Equals(_current, Chinese, StringComparison.OrdinalIgnoreCase)) return Zh;
            if (string.Equals(_current, Japanese, StringComparison.OrdinalIgnoreCase)) return Ja;
            if (string.Equals(_current, German, StringComparison.OrdinalIgnoreCase)) return De;
            if (string.Equals(_current, French, StringComparison.OrdinalIgnoreCase)) return Fr;
            if (string.Equals(_current, Spanish, StringComparison.OrdinalIgnoreCase)) return Es;
            return En;
        }

        /// <summary>
        /// Every key gets an entry in all six tables. A repeated key overwrites the earlier entry
        /// in each table.
        /// </summary>
        private static void Add(string key, string zh, string en, string ja, string de, string fr, string es)
        {
            Zh[key] = zh;
            En[key] = en;
            Ja[key] = ja;
            De[key] = de;
            Fr[key] = fr;
            Es[key] = es;
        }
    }
}
