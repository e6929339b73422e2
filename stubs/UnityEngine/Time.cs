// Stand-in for the Unity engine: UnityEngine.Time, only the members the game calls.
namespace UnityEngine
{
    public class Time
    {
        internal static double _time, _unscaled, _level;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time => (float)_time;
        public static float unscaledTime => (float)_unscaled;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float timeSinceLevelLoad => (float)_level;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            // No cap here, unlike Unity, whose deltaTime never exceeds Time.maximumDeltaTime.
            deltaTime = dt * timeScale;
            _time += deltaTime;
            _unscaled += dt;
            _level += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            _time = _unscaled = _level = 0;
            deltaTime = unscaledDeltaTime = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
