// Stand-in for Unity's Debug (Unity does not run here): one line each on standard output.
namespace UnityEngine
{
	public static class Debug
	{
		private static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message)
		{
			EngineLoop.WriteLog(Text(message));
		}

		public static void LogWarning(object message)
		{
			EngineLoop.WriteLog("[warning] " + Text(message));
		}

		public static void LogError(object message)
		{
			EngineLoop.WriteLog("[error] " + Text(message));
		}
	}
}
