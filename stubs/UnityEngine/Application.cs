// Stand-in for Unity's Application: platform, system language and frame rate setting, settable by the host.
// The system language is the machine's (the current UI culture, which follows LANG), English when the enum lacks it.
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage { get; set; } = MachineLanguage();

        static SystemLanguage MachineLanguage()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            SystemLanguage language;
            return Enum.TryParse((culture.IsNeutralCulture ? culture : culture.Parent).EnglishName, out language) ? language : SystemLanguage.English;
        }
    }
}
