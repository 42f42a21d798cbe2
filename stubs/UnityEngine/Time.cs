// Part of the stand-in for the Unity engine: simulated time. It moves only when the host runs
// frames (Host.FrameTime of unscaled time each; scaled time follows timeScale).
namespace UnityEngine
{
	public static class Time
	{
		internal static double timeExact;          // scaled time at the start of this frame
		internal static double unscaledTimeExact;
		static double fixedTimeExact;
		static bool inFixedStep;

		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }

		// In FixedUpdate Unity reports the fixed step's time and length.
		public static float time => (float)(inFixedStep ? fixedTimeExact : timeExact);
		public static float deltaTime => inFixedStep ? fixedDeltaTime : Host.FrameTime * timeScale;

		internal static void BeginFrame()
		{
			frameCount++;
			unscaledTimeExact += Host.FrameTime;
			timeExact += Host.FrameTime * timeScale;
		}

		// Fixed steps of fixedDeltaTime catch up with scaled time.
		internal static bool TakeFixedStep()
		{
			if (fixedDeltaTime <= 0f || fixedTimeExact + fixedDeltaTime > timeExact + 1e-6) return false;
			fixedTimeExact += fixedDeltaTime;
			inFixedStep = true;
			return true;
		}

		internal static void EndFixedSteps() => inFixedStep = false;

		internal static void Reset()
		{
			timeExact = unscaledTimeExact = fixedTimeExact = 0;
			inFixedStep = false;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}
}
