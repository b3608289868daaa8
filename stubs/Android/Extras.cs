// Stand-in for the Java plugin class com.lannelia.extras.Extras: the app's version (settings GAME_APP_VERSION, GAME_APP_VERSION_CODE) and free space.
using System;
using System.IO;

namespace com.lannelia.extras
{
    public static class Extras
    {
        public static string GetAppVersion(object context)
        {
            return Environment.GetEnvironmentVariable("GAME_APP_VERSION") ?? "1.0.0";
        }

        public static string GetAppVersionCode(object context)
        {
            return Environment.GetEnvironmentVariable("GAME_APP_VERSION_CODE") ?? "1";
        }

        public static int getFreeSpaceAtMB(object context, string path)
        {
            return (int)(new DriveInfo(Path.GetFullPath(path)).AvailableFreeSpace / (1024 * 1024));
        }
    }
}
