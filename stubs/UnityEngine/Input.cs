// Stand-in for UnityEngine.Input: no keys or touches arrive headless.
namespace UnityEngine
{
    public enum KeyCode { None, Escape, Space }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; }

        public static bool GetKeyUp(string name) { return false; }

        public static bool GetKeyDown(KeyCode key) { return false; }
    }

    /// <summary>The phone itself: a vibration is logged.</summary>
    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("Vibrate"); }
    }

    public static class Screen
    {
        public static int width { get { return 640; } }

        public static int height { get { return 1136; } }
    }
}
