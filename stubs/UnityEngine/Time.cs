// Stand-in for UnityEngine.Time: a fixed 1/30 s step that the host advances once a frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }

        public static float deltaTime { get { return Host.FrameTime; } }

        internal static void Reset() { time = 0f; }

        internal static void Advance(float dt) { time += dt; }
    }
}
