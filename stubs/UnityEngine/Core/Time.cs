// Stand-in for the Unity engine (UnityEngine): Time (game time moves only when the host runs frames).
namespace UnityEngine
{
	public static class Time
	{
		internal static float frameTime;
		internal static float frameDelta;
		internal static float fixedTimeValue;
		internal static bool inFixedStep;
		internal static int frames;
		static float scale = 1f;

		// The fixed step's length (Unity's default fixedDeltaTime).
		internal const float FixedStep = 0.02f;

		// In FixedUpdate these give the fixed step's time and length, as in Unity.
		public static float time
		{
			get { return inFixedStep ? fixedTimeValue : frameTime; }
		}

		public static float deltaTime
		{
			get { return inFixedStep ? FixedStep : frameDelta; }
		}

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		internal static void BeginFrame(float dt)
		{
			frames++;
			frameDelta = dt * scale;
			frameTime += frameDelta;
		}

		internal static void Reset()
		{
			frameTime = 0f;
			frameDelta = 0f;
			fixedTimeValue = 0f;
			inFixedStep = false;
			frames = 0;
			scale = 1f;
		}
	}
}
