// Stand-in for Unity's Time (Unity does not run here): the engine loop's clock, one frame = EngineLoop.FrameTime.
namespace UnityEngine
{
	public static class Time
	{
		public static float time
		{
			get { return (float)EngineLoop.time; }
		}

		public static float deltaTime
		{
			get { return EngineLoop.FrameTime * EngineLoop.timeScale; }
		}

		public static float unscaledDeltaTime
		{
			get { return EngineLoop.FrameTime; }
		}

		public static float timeScale
		{
			get { return EngineLoop.timeScale; }
			set { EngineLoop.timeScale = value; }
		}
	}
}
