// Stand-in for Unity's Application (Unity does not run here): levels are the host's scene builders; Quit stops the host's loop.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName
		{
			get { return EngineLoop.loadedLevelName; }
		}

		// Loaded at the end of the current frame.
		public static void LoadLevel(string name)
		{
			EngineLoop.RequestLoad(name);
		}

		public static void Quit()
		{
			EngineLoop.RequestQuit();
		}

		// The folder of the environment variable GAME_DATA_DIR, else ~/.game_data.
		public static string persistentDataPath
		{
			get
			{
				string folder = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(folder))
				{
					folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game_data");
				}
				Directory.CreateDirectory(folder);
				return folder;
			}
		}
	}
}
