// The engine stand-in's machine settings, set by the host's options (stands in for the device Unity runs on). Own code.
using UnityEngine;

namespace StandIn
{
    public static class Settings
    {
        public static bool Mobile;
        public static int ScreenWidth = 1920, ScreenHeight = 1080;
        public static SystemLanguage Language = SystemLanguage.English;
        /// <summary>Save folder; when null, GAME_DATA_DIR or ./savedata.</summary>
        public static string DataDir;

        public static void Apply(bool portrait, bool mobile)
        {
            Mobile = mobile;
            ScreenWidth = portrait ? 1080 : 1920;
            ScreenHeight = portrait ? 1920 : 1080;
            Screen.fullScreen = true;
        }
    }
}
