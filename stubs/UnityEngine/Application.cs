// Stand-in for UnityEngine.Application on an Android phone: its data folders, the host's scenes, and URLs logged.
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, IPhonePlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static string persistentDataPath { get; private set; }

        public static string dataPath { get { return Path.Combine(persistentDataPath, "data"); } }

        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        public static string loadedLevelName { get; internal set; }

        internal static void Reset(string path)
        {
            persistentDataPath = path;
            Directory.CreateDirectory(path);
            loadedLevelName = string.Empty;
        }

        /// <summary>The scene is built at the end of this frame from what the host registered under that name.</summary>
        public static void LoadLevel(string name) { Host.RequestLoad(name); }

        public static AsyncOperation LoadLevelAsync(string name) { return Host.RequestLoad(name); }

        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        /// <summary>The player would close; headless it is only logged.</summary>
        public static void Quit() { Debug.Log("Application.Quit"); }
    }
}
