// Test helper: plays the example's scenes (Unity's part) in a fresh engine, with its own save folder.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameHost : IDisposable
{
	private readonly string dataDir;
	private readonly StringWriter output = new StringWriter();

	public GameHost(string start)
	{
		dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataDir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		Restart(start);
	}

	/// <summary>Starts the program again (same save folder), as a new launch does: the splash page shows on its first title.</summary>
	public void Restart(string start)
	{
		ApplicationManager.isFirstViewSiPage = true;
		Assert.True(HostCommands.Start(start));
	}

	/// <summary>Runs typed commands, one a line, as the example reads them.</summary>
	public void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			HostCommands.Run(line, output);
		}
	}

	public string Screen()
	{
		return ScreenText.Build();
	}

	public bool Logged(string text)
	{
		return EngineLoop.LogLines.Any(line => line.Contains(text));
	}

	public string DataDir
	{
		get { return dataDir; }
	}

	public void Dispose()
	{
		EngineLoop.Reset();
		Directory.Delete(dataDir, true);
	}
}
