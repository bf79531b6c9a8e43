// Stand-in for the Unity engine: the mouse, touches, the platform and the frame's time.
namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position;
    }

    /// <summary>
    /// A press fed by the host holds for one frame: the button is down and one touch is there.
    /// </summary>
    public static class Input
    {
        internal static bool buttonDown;

        public static Vector3 mousePosition { get; internal set; }

        public static int touchCount { get; internal set; }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && buttonDown;
        }

        public static Touch GetTouch(int index)
        {
            return new Touch { position = mousePosition };
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float timeSinceLevelLoad { get; internal set; }
    }
}
