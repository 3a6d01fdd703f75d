// Stands in for the Unity engine: UnityEngine.Application.
// persistentDataPath is the folder named by the environment variable GAME_DATA_PATH, else
// ".game-data" in the user's home folder. Quit() sends OnApplicationQuit to the live scripts and sets
// isQuitRequested; the host ends then. systemLanguage is read once from the machine's UI culture, as
// Unity reads the operating system's language: Japanese, Russian and Traditional Chinese, else English.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isQuitRequested;
        public static int targetFrameRate = -1;
        public static SystemLanguage systemLanguage = Language(CultureInfo.CurrentUICulture);

        static SystemLanguage Language(CultureInfo culture)
        {
            for (; culture.Name != ""; culture = culture.Parent)
                switch (culture.Name)
                {
                    case "ja": return SystemLanguage.Japanese;
                    case "ru": return SystemLanguage.Russian;
                    case "zh-Hant": return SystemLanguage.ChineseTraditional;
                }
            return SystemLanguage.English;
        }

        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (!string.IsNullOrEmpty(path)) return path;
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
            }
        }

        public static void Quit()
        {
            isQuitRequested = true;
            Engine.Quit();
        }
    }
}
