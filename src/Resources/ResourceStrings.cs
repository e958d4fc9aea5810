/*
 * Holds the program's fixed texts behind parameterless static methods. Each method only returns
 * one string literal, with no state, input or side effects, so calls may come in any order and
 * from any thread. Some entries are composite format strings with numbered placeholders, and some
 * are custom date-and-time patterns. Others are fragments whose leading or trailing spaces only
 * read correctly once a value is joined to them. Two different methods return the same ", " text.
 */
namespace Resources
{
    // The program's fixed texts: command-line flags, file names, the licence service's
    // JSON fields, and the self-test's and debug log's texts.
    public static class ResourceStrings
    {
        /// <summary>
        /// Each body returns a C# literal. Literals are interned, so repeated calls return the same
        /// string instance and allocate nothing.
        /// </summary>
        public static string StringResource0() { return "--selftest"; }
        public static string StringResource1() { return "--capture"; }
        public static string StringResource2() { return "--lang"; }
        public static string StringResource4() { return "unknown"; }
        public static string StringResource5() { return "WELVIZA Glide"; }
        public static string StringResource10() { return "Main_Language"; }
        public static string StringResource19() { return "auto"; }
        public static string StringResource20() { return "GLIDE_DATA_DIR"; }
        public static string StringResource21() { return "WELVIZA"; }
        public static string StringResource22() { return "Glide"; }
        public static string StringResource23() { return "config.json"; }
        public static string StringResource24() { return ".bak"; }
        public static string StringResource25() { return "config.save"; }
        public static string StringResource26() { return "config.load "; }
        public static string StringResource27() { return ".tmp"; }
        public static string StringResource28() { return "GLIDE_DEBUG"; }
        public static string StringResource29() { return "1"; }
        public static string StringResource30() { return "SetWindowsHookEx: "; }
        /// <summary>
        /// Unlike "config.save", this text ends with a space, so a value can be appended directly:
        /// "config.load " + "failed" gives "config.load failed".
        /// </summary>
        public static string StringResource31() { return "Guide started, strength "; }
        public static string StringResource32() { return "Guide stopped"; }
        public static string StringResource33() { return "pass: candidate="; }
        public static string StringResource34() { return " age="; }
        public static string StringResource35() { return "pass: past edge last="; }
        /// <summary>
        /// The trailing space separates the number that follows: "Guide started, strength " + 2
        /// gives "Guide started, strength 2".
        /// </summary>
        public static string StringResource36() { return " now="; }
        public static string StringResource37() { return " edge="; }
        public static string StringResource38() { return "pass: no row near "; }
        /// <summary>
        /// These key fragments start with a space so that chained key=value pairs stay apart:
        /// "pass: candidate=" + 3 + " age=" + 40 gives "pass: candidate=3 age=40".
        /// </summary>
        public static string StringResource39() { return "pass: speed="; }
        public static string StringResource40() { return " limit="; }
        public static string StringResource41() { return "SendInput failed"; }
        /// <summary>
        /// Needs eight arguments for {0} to {7}; string.Format throws FormatException with fewer.
        /// Example: x 400, y 300, "right", rows 120 and 180, edge 512, dt 16, speed 2.5 give "hold
        /// x=400 y=300 -&gt; right row=120..180 edge=512 dt=16ms speed=2.5". The literal "ms"
        /// follows {6}.
        /// </summary>
        public static string StringResource42() { return "hold x={0} y={1} -> {2} row={3}..{4} edge={5} dt={6}ms speed={7}"; }
        public static string StringResource43() { return "Stalled handler"; }
        public static string StringResource44() { return "WELVIZA.Glide.debug.log"; }
        /// <summary>
        /// A .NET custom time pattern. HH is the 24-hour clock and fff is milliseconds, so
        /// 2:03:07.042 pm prints as "14:03:07.042".
        /// </summary>
        public static string StringResource45() { return "HH:mm:ss.fff"; }
        public static string StringResource46() { return " "; }
        public static string StringResource47() { return "license_key"; }
        public static string StringResource48() { return "machine_id"; }
        public static string StringResource49() { return "product"; }
        public static string StringResource50() { return "glide"; }
        public static string StringResource51() { return "email"; }
        public static string StringResource52() { return "/v1/activate"; }
        public static string StringResource53() { return "/v1/check"; }
        public static string StringResource54() { return "/v1/deactivate"; }
        public static string StringResource55() { return "https://api.license-server.example"; }
        public static string StringResource56() { return "POST"; }
        /// <summary>
        /// All three paths begin with "/", so joining one to a base address that has no trailing
        /// slash yields exactly one separator.
        /// </summary>
        public static string StringResource57() { return "application/json"; }
        public static string StringResource58() { return "WELVIZA-Glide/"; }
        public static string StringResource59() { return "error"; }
        public static string StringResource60() { return "message"; }
        /// <summary>
        /// These are the standard HTTP method name and the registered JSON media type. Case matters
        /// for the media type only by convention, while the method name is case-sensitive in HTTP.
        /// </summary>
        public static string StringResource61() { return "valid"; }
        public static string StringResource62() { return "active"; }
        /// <summary>
        /// The trailing slash leaves room for a version, in the product/version form that HTTP
        /// User-Agent tokens use.
        /// </summary>
        public static string StringResource63() { return "expires_at"; }
        public static string StringResource64() { return "plan"; }
        public static string StringResource65() { return "code"; }
        public static string StringResource66() { return "level"; }
        public static string StringResource103() { return "license_email_mismatch"; }
        public static string StringResource104() { return "Lic_EmailMismatch"; }
        public static string StringResource122() { return ": "; }
        /// <summary>
        /// In custom .NET patterns, MM is the month and mm is minutes, so changing their case swaps
        /// the fields.
        /// </summary>
        public static string StringResource124() { return "yyyy-MM-dd HH:mm:ss"; }
        public static string StringResource132() { return "(none)"; }
        public static string StringResource134() { return "WELVIZA.Glide.SelfTest"; }
        /// <summary>
        /// Yields a fifteen-character stamp of digits and one hyphen. It contains no colon, a
        /// character Windows file names reject.
        /// </summary>
        public static string StringResource135() { return "yyyyMMdd-HHmmss"; }
        /// <summary>
        /// A culture name of the form CultureInfo accepts, the same as the entries from zh-CN to
        /// es-ES further down.
        /// </summary>
        public static string StringResource136() { return "de-DE"; }
        /// <summary>
        /// Twenty-four characters: five groups of four letters joined by four hyphens.
        /// </summary>
        public static string StringResource137() { return "TEST-TEST-TEST-TEST-TEST"; }
        public static string StringResource138() { return "selftest@example.com"; }
        public static string StringResource139() { return "Settings save and load"; }
        public static string StringResource140() { return "save "; }
        public static string StringResource141() { return "failed"; }
        public static string StringResource142() { return "ok"; }
        public static string StringResource143() { return ", loaded "; }
        public static string StringResource144() { return "App_Name"; }
        public static string StringResource145() { return "Main_StatusOn"; }
        public static string StringResource146() { return "Main_StatusOff"; }
        public static string StringResource147() { return "Main_Strength"; }
        public static string StringResource148() { return "Main_Light"; }
        public static string StringResource149() { return "Main_Normal"; }
        public static string StringResource150() { return "Main_Strong"; }
        public static string StringResource151() { return "Tray_Open"; }
        public static string StringResource152() { return "Tray_Exit"; }
        public static string StringResource153() { return "Lic_Activate"; }
        public static string StringResource154() { return "Test_Title"; }
        public static string StringResource155() { return "Test_Done"; }
        public static string StringResource156() { return "zh-CN"; }
        public static string StringResource157() { return "en-US"; }
        public static string StringResource158() { return "ja-JP"; }
        public static string StringResource159() { return "fr-FR"; }
        public static string StringResource160() { return "es-ES"; }
        public static string StringResource161() { return "/"; }
        public static string StringResource162() { return "Localization"; }
        public static string StringResource163() { return "missing "; }
        public static string StringResource164() { return ", "; }
        public static string StringResource165() { return "Menu test skipped: no screen"; }
        /// <summary>
        /// Starts with the same seven-character "[FAIL] " tag that StringResource220 returns.
        /// </summary>
        public static string StringResource166() { return "[FAIL] crashed: "; }
        public static string StringResource167() { return "selftest"; }
        public static string StringResource168() { return "Test_Fail"; }
        public static string StringResource169() { return "Test_Pass"; }
        public static string StringResource170() { return " ("; }
        public static string StringResource171() { return " failed)"; }
        public static string StringResource172() { return ""; }
        public static string StringResource173() { return "WELVIZA Glide self-test "; }
        public static string StringResource174() { return "selftest-"; }
        public static string StringResource175() { return ".txt"; }
        public static string StringResource176() { return "selftest.report"; }
        /// <summary>
        /// These markers wrap a title: "== " + "Localization" + " ==" gives "== Localization ==".
        /// </summary>
        public static string StringResource177() { return "== "; }
        public static string StringResource178() { return " =="; }
        public static string StringResource179() { return "Report: "; }
        /// <summary>
        /// Takes four arguments. For example, true, 2, "en-US" and 5 give "Enabled=True Strength=2
        /// Language=en-US Rescues=5", because bool formats as True or False.
        /// </summary>
        public static string StringResource180() { return "Enabled={0} Strength={1} Language={2} Rescues={3}"; }
        public static string StringResource181() { return "Guide start"; }
        public static string StringResource182() { return "Menu snapshot"; }
        public static string StringResource183() { return "Without guide: "; }
        public static string StringResource184() { return "With guide: "; }
        public static string StringResource185() { return ", "; }
        public static string StringResource186() { return " corrections"; }
        public static string StringResource187() { return "Submenu kept on a diagonal move"; }
        public static string StringResource188() { return "submenu closed"; }
        public static string StringResource189() { return "submenu kept without a correction"; }
        public static string StringResource190() { return "kept with "; }
        public static string StringResource191() { return "The submenu stayed open without the guide too"; }
        public static string StringResource192() { return "The guide kept the submenu open"; }
        public static string StringResource193() { return "The submenu closed in both runs"; }
        public static string StringResource194() { return "no cascading menu seen, menus found: "; }
        public static string StringResource195() { return ", error: "; }
        /// <summary>
        /// Four placeholders. For example, 3, "A", 4 and "B" give "primary 3 items in A, submenu 4
        /// items in B".
        /// </summary>
        public static string StringResource196() { return "primary {0} items in {1}, submenu {2} items in {3}"; }
        public static string StringResource197() { return "no menu window"; }
        public static string StringResource198() { return "no rect for the hovered item"; }
        public static string StringResource199() { return "the submenu did not open"; }
        public static string StringResource200() { return "no rect for the submenu's last item"; }
        /// <summary>
        /// Five placeholders, {0} to {4}. For example, 12, 640, 480, "Sub four" and "kept" give "12
        /// steps, cursor at 640,480, target Sub four, submenu kept".
        /// </summary>
        public static string StringResource201() { return "{0} steps, cursor at {1},{2}, target {3}, submenu {4}"; }
        public static string StringResource202() { return "closed"; }
        public static string StringResource203() { return "kept"; }
        public static string StringResource204() { return "First"; }
        public static string StringResource205() { return "Second"; }
        public static string StringResource206() { return "Sub one"; }
        public static string StringResource207() { return "Sub two"; }
        public static string StringResource208() { return "Sub three"; }
        public static string StringResource209() { return "Sub four"; }
        public static string StringResource210() { return "Submenu"; }
        public static string StringResource211() { return "Last"; }
        public static string StringResource220() { return "[FAIL] "; }
        /// <summary>
        /// "[FAIL] " and "[ OK ] " are both seven characters long, so text after either tag starts
        /// in the same column.
        /// </summary>
        public static string StringResource221() { return "[ OK ] "; }
        public static string StringResource222() { return " - "; }
        /// <summary>
        /// Seven spaces, matching the width of the two status tags above, so continuation lines
        /// line up under the text that follows a tag.
        /// </summary>
        public static string StringResource223() { return "       "; }
        public static string StringResource224() { return "error: "; }
    }
}
