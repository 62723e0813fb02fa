// Stand-in for the Unity engine: Time, advanced only by the host's frame loop (no wall clock).
namespace UnityEngine
{
    public static class Time
    {
        internal static float s_Time, s_Unscaled, s_FixedTime, s_LevelLoadTime, s_Delta, s_UnscaledDelta;
        internal static int s_Frame;

        public static float time => s_Time;
        public static float deltaTime => s_Delta;
        /// <summary>
        /// smoothDeltaTime returns the raw scaled delta in this stub, unlike Unity, which smooths
        /// it over recent frames.
        /// </summary>
        public static float smoothDeltaTime => s_Delta;
        public static float unscaledDeltaTime => s_UnscaledDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            s_UnscaledDelta = dt;
            s_Delta = dt * timeScale;
            s_Unscaled += dt;
            s_Time += s_Delta;
            s_Frame++;
        }

        internal static void Reset()
        {
            s_Time = s_Unscaled = s_FixedTime = s_LevelLoadTime = s_Delta = s_UnscaledDelta = 0f;
            s_Frame = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
