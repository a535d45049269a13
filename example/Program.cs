// Example host (Unity's part, not game code): the program that loads the first scene and feeds it the typed commands.
using System;

/// <summary>
/// dotnet run --project example -- title|game
/// Loads the title or the game level, then runs one command a line from standard input (see
/// HostCommands) and exits at the end of the input or when the game quits.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string start = args.Length > 0 ? args[0] : "title";
		if (HostCommands.Start(start) == false)
		{
			Console.Error.WriteLine("usage: Example title|game  (commands on standard input)");
			return 2;
		}

		HostCommands.RunAll(Console.In, Console.Out);
		return 0;
	}
}
