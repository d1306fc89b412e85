// Stand-in for the Unity engine: the clock that the host's frame driver advances.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float time { get; internal set; }
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}
}
