/*
 * Shared compile-time constants plus a few string helpers: key and path strings, size and count
 * limits, codes, layout sizes, and two-value float tables. The helpers fill placeholder tokens in
 * template strings or append a fixed suffix.
 */
namespace Config
{
    /// <summary>
    /// Frequently-used constant variables
    /// </summary>
    public static class GameConstants2
    {
        /// <summary>
        /// The double-underscore key and the X_-prefixed keys form one naming group; the
        /// slash-separated paths below form another, rooted at xml/ or debug/.
        /// </summary>
        public const string BundleInfoKey = "__BundleInfo__";
        public const string BundleVersionKey = "X_BUNDLE_VERSION";
        public const string AllowGuestLoginKey = "X_ALLOW_GUEST_LOGIN";
        public const string AppNameKey = "X_APP_NAME";
        public const string DefaultLangKey = "X_DEFAULT_LANG";
        public const string LanguagesKey = "X_LANGUAGES";
        public const string SplashScreenKey = "X_SPLASHSCREEN";
        public const string ContractPath = "xml/contract";
        public const string UsernamePath = "xml/username";
        public const string OpeningViewedPath = "xml/opening_viewed";
        public const string BgmSettingPath = "xml/settings/bgm";
        public const string SeSettingPath = "xml/settings/se";
        public const string TestingPath = "xml/testing";
        public const string RecentLoginPath = "xml/RecentlyLogin";
        public const string LocalBundlesOkPath = "xml/LocalBundlesOk";
        public const string LocalBundlesVersionPath = "xml/LocalBundlesVersion";
        public const string NeedDownloadExternalPath = "xml/NeedDownloadExternalBundles";
        public const string LocalNotificationsPath = "xml/LocalNotifications";
        public const string TotalSendBytesPath = "xml/TotalSendBytes";
        public const string TotalRecvBytesPath = "xml/TotalRecvBytes";
        public const string DebugCommandPath = "debug/command_string";

        /// <summary>
        /// These are const, so their values are compiled into every caller; changing one means
        /// rebuilding all code that reads it.
        /// </summary>
        public const int RetryIntervalSeconds = 60;
        public const int MaxNameLength = 70;
        public const int MaxMessageCount = 300;
        public const int RetryCount = 3;
        public const int MaxTeamSize = 6;

        /// <summary>
        /// A lone carriage-return string, without a following line feed.
        /// </summary>
        public const string CarriageReturn = "\r";

        /// <summary>
        /// MaxPercent and MinPercent bound a symmetric range from -100 to 100, while FullPercent
        /// below is the integer 100.
        /// </summary>
        public const float MaxPercent = 100f;
        public const float MinPercent = -100f;
        /// <summary>
        /// A null template becomes empty, so Replace never runs on null. Sex 0 gives "m" and any
        /// other value, negative included, gives "f". Every "{sex}" token is replaced:
        /// "a_{sex}_{sex}" with 1 becomes "a_f_f".
        /// </summary>
        public static string ApplySex(string raw, int sex)
        {
            if (raw == null) { raw = ""; }
            return raw.Replace("{sex}", sex == 0 ? "m" : "f");
        }
        /// <summary>
        /// The "D2" format pads to at least two digits: 3 gives "03", 123 stays "123", and -5 gives
        /// "-05". So "w{equip}" with 3 becomes "w03"; a null template yields "".
        /// </summary>
        public static string ApplyEquipCode(string raw, int equip)
        {
            if (raw == null) { raw = ""; }
            return raw.Replace("{equip}", equip.ToString("D2"));
        }
        /// <summary>
        /// No null guard is needed, because C# string concatenation treats null as empty, so a null
        /// raw returns "-60".
        /// </summary>
        public static string AddSixtySuffix(string raw)
        {
            return raw + "-60";
        }
        /// <summary>
        /// Same result as AddSixtySuffix(ApplySex(raw, sex)); for example, "{sex}_body" with sex 0
        /// gives "m_body-60".
        /// </summary>
        public static string ApplySexAndSuffix(string raw, int sex)
        {
            return ApplySex(raw, sex) + "-60";
        }
        public const int InvalidId = -999999;
        public const int NetworkErrorCode = 140009;
        public const int TimeoutErrorCode = 140014;
        public const int ItemIconSize = 45;
        public const int PanelOffsetY = 90;
        public const int ButtonSize = 65;
        public const int GridColumns = 6;
        /// <summary>
        /// ReferenceWidth and ReferenceHeight describe a 3:2 layout that the other pixel sizes here
        /// belong to.
        /// </summary>
        public const int ReferenceWidth = 960;
        public const int ReferenceHeight = 640;
        public const int LoginErrorCode = 140008;
        public const int DefaultStep = 1;
        public const int MaxStarLevel = 11;
        public const int FullPercent = 100;

        /// <summary>
        /// Unlike the const values, this is a mutable static field, so any code can change it at
        /// runtime, and the change is seen process-wide.
        /// </summary>
        public static bool IsEnabled = true;

        /// <summary>
        /// Only the array reference is readonly; an element such as TuningTable01[0] can still be
        /// assigned, and every reader would then see the new value.
        /// </summary>
        public static readonly float[] TuningTable01 = { 10f, 10f };
        /// <summary>
        /// Every table here has exactly two entries, and in each one the second entry is no smaller
        /// than the first.
        /// </summary>
        public static readonly float[] TuningTable02 = { 0.0001f, 0.001f };
        public static readonly float[] TuningTable03 = { 0.0001f, 0.001f };
        public static readonly float[] TuningTable04 = { 0.0001f, 0.001f };
        public static readonly float[] TuningTable05 = { 0.0001f, 0.001f };
        public static readonly float[] TuningTable06 = { 0.0001f, 0.001f };
        public static readonly float[] TuningTable07 = { 0.0001f, 0.001f };
        public static readonly float[] TuningTable08 = { 0.0001f, 0.001f };
        public static readonly float[] TuningTable09 = { 10f, 10f };
        public static readonly float[] TuningTable10 = { 10f, 10f };
        public static readonly float[] TuningTable11 = { 10f, 10f };
        public static readonly float[] TuningTable12 = { 10f, 10f };
        public static readonly float[] TuningTable13 = { 10f, 10f };
        public static readonly float[] TuningTable14 = { 10f, 10f };
        public static readonly float[] TuningTable15 = { 10f, 10f };
        public static readonly float[] TuningTable16 = { 10f, 10f };
        public static readonly float[] TuningTable17 = { 10f, 10f };
        public static readonly float[] TuningTable18 = { 10f, 10f };
        public static readonly float[] TuningTable19 = { 10f, 10f };
        public static readonly float[] TuningTable20 = { 0.0001f, 0.001f };
        public static readonly float[] TuningTable21 = { 0.0001f, 0.001f };
        public static readonly float[] TuningTable22 = { 0.0001f, 0.001f };
        public static readonly float[] TuningTable23 = { 0.0001f, 0.001f };
        public static readonly float[] TuningTable24 = { 0.0001f, 0.001f };
        public static readonly float[] TuningTable25 = { 0.0001f, 0.001f };
        public static readonly float[] TuningTable26 = { 1f, 10f };
        public static readonly float[] TuningTable27 = { 100f, 100f };
        public static readonly float[] TuningTable28 = { 10f, 10f };
        public static readonly float[] TuningTable29 = { 1f, 10f };
        public static readonly float[] TuningTable30 = { 1f, 10f };
        public static readonly float[] TuningTable31 = { 1f, 10f };
        public static readonly float[] TuningTable32 = { 1f, 10f };
        public static readonly float[] TuningTable33 = { 1f, 10f };
        public static readonly float[] TuningTable34 = { 1f, 10f };
        public static readonly float[] TuningTable35 = { 1f, 10f };
        public static readonly float[] TuningTable36 = { 1f, 10f };
        public static readonly float[] TuningTable37 = { 1f, 10f };
        public static readonly float[] TuningTable38 = { 1f, 10f };
        public static readonly float[] TuningTable39 = { 10f, 10f };
        public static readonly float[] TuningTable40 = { 10f, 10f };
        public static readonly float[] TuningTable41 = { 10f, 10f };
        public static readonly float[] TuningTable42 = { 10f, 10f };
        public static readonly float[] TuningTable43 = { 10f, 10f };
        public static readonly float[] TuningTable44 = { 10f, 10f };
        public static readonly float[] TuningTable45 = { 10f, 10f };
        public static readonly float[] TuningTable46 = { 10f, 10f };
        public static readonly float[] TuningTable47 = { 10f, 10f };
        public static readonly float[] TuningTable48 = { 10f, 10f };
        public static readonly float[] TuningTable49 = { 10f, 10f };
        public static readonly float[] TuningTable50 = { 0.0001f, 0.001f };
        public static readonly float[] TuningTable51 = { 0.0001f, 0.001f };
    }
}
