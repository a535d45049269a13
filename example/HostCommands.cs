// Example host (Unity's part, not game code): starts a scene and runs the typed commands (keys, waits, clicks).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The host's loop as commands, one a line:
///   &lt;Key&gt; [&lt;Key&gt;...]            keys down together for one frame (Unity KeyCode names)
///   hold &lt;Key&gt; [&lt;Key&gt;...] &lt;s&gt;   keys held down for s seconds while frames run
///   wait &lt;s&gt;                   frames for s seconds
///   click &lt;object path&gt;        the mouse goes over that object and clicks it (NGUI hover, press, click)
///   drag &lt;object path&gt; &lt;dx&gt; &lt;dy&gt; &lt;s&gt;  the mouse goes over that object, presses it, moves by dx, dy for s seconds, lets go
///   gui &lt;button label&gt;         clicks that OnGUI button
///   screen                     prints what the player sees (ScreenText)
/// Every command but wait and screen runs one more frame after its own, so its effect shows.
/// Empty lines and lines starting with # are skipped.
/// </summary>
public static class HostCommands
{
	private static string hoveredPath;

	/// <summary>
	/// Registers the two scene builders with the engine (Unity's build settings).
	/// </summary>
	private static void RegisterScenes()
	{
		EngineLoop.RegisterScene(TitleScene.SceneName, TitleScene.Build);
		EngineLoop.RegisterScene(GameScene.SceneName, GameScene.Build);
	}

	/// <summary>
	/// A fresh engine with the first scene loaded: "title" or "game". Returns false for another name.
	/// </summary>
	public static bool Start(string start)
	{
		string scene;
		if (string.Equals(start, "title", StringComparison.OrdinalIgnoreCase))
		{
			scene = TitleScene.SceneName;
		}
		else if (string.Equals(start, "game", StringComparison.OrdinalIgnoreCase))
		{
			scene = GameScene.SceneName;
		}
		else
		{
			return false;
		}

		// A new launch: the engine starts over.
		EngineLoop.Reset();
		hoveredPath = null;
		RegisterScenes();
		EngineLoop.LoadScene(scene);
		return true;
	}

	/// <summary>
	/// Runs one command line; what it prints goes to output (screen text, or a line saying the command
	/// was not understood). Returns false once the game has quit.
	/// </summary>
	public static bool Run(string line, TextWriter output)
	{
		string trimmed = line == null ? string.Empty : line.Trim();
		if (trimmed.Length == 0 || trimmed.StartsWith("#", StringComparison.Ordinal))
		{
			return EngineLoop.QuitRequested == false;
		}

		string[] words = trimmed.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		string command = words[0].ToLowerInvariant();
		string rest = trimmed.Substring(words[0].Length).Trim();

		switch (command)
		{
			case "wait":
				float seconds;
				if (words.Length != 2 || TryParseSeconds(words[1], out seconds) == false)
				{
					output.WriteLine("? wait <seconds>");
					break;
				}
				EngineLoop.StepSeconds(seconds);
				break;

			case "hold":
				Hold(words, output);
				break;

			case "click":
				Click(rest, output);
				break;

			case "drag":
				Drag(words, output);
				break;

			case "gui":
				EngineLoop.ClickGui(rest);
				StepAfter();
				break;

			case "screen":
				output.Write(ScreenText.Build());
				break;

			default:
				PressKeys(words, output);
				break;
		}

		return EngineLoop.QuitRequested == false;
	}

	/// <summary>
	/// Runs lines until they end or the game quits, echoing each command as "> command".
	/// </summary>
	public static void RunAll(TextReader input, TextWriter output)
	{
		string line;
		while (EngineLoop.QuitRequested == false && (line = input.ReadLine()) != null)
		{
			string trimmed = line.Trim();
			if (trimmed.Length > 0 && trimmed.StartsWith("#", StringComparison.Ordinal) == false)
			{
				output.WriteLine("> " + trimmed);
			}
			Run(line, output);
		}
	}

	private static void PressKeys(string[] words, TextWriter output)
	{
		List<KeyCode> keys = new List<KeyCode>();
		foreach (string word in words)
		{
			KeyCode key;
			if (TryParseKey(word, out key) == false)
			{
				output.WriteLine("? unknown key " + word);
				return;
			}
			keys.Add(key);
		}

		EngineLoop.PressKeys(keys.ToArray());
		StepAfter();
	}

	private static void Hold(string[] words, TextWriter output)
	{
		float seconds;
		if (words.Length < 3 || TryParseSeconds(words[words.Length - 1], out seconds) == false)
		{
			output.WriteLine("? hold <Key> [<Key>...] <seconds>");
			return;
		}

		List<KeyCode> keys = new List<KeyCode>();
		for (int i = 1; i < words.Length - 1; ++i)
		{
			KeyCode key;
			if (TryParseKey(words[i], out key) == false)
			{
				output.WriteLine("? unknown key " + words[i]);
				return;
			}
			keys.Add(key);
		}

		foreach (KeyCode key in keys)
		{
			EngineLoop.HoldKey(key, true);
		}
		EngineLoop.StepSeconds(seconds);
		foreach (KeyCode key in keys)
		{
			EngineLoop.HoldKey(key, false);
		}
		EngineLoop.Step();
	}

	/// <summary>
	/// As a mouse does it: the pointer goes over the object (PointAt), then presses and clicks it.
	/// </summary>
	private static void Click(string path, TextWriter output)
	{
		if (PointAt(path, "click", output))
		{
			EngineLoop.Click(path);
			StepAfter();
		}
	}

	/// <summary>
	/// As a mouse drags: the pointer goes over the object (PointAt), presses it (NGUI OnPress, left
	/// button down), moves by dx, dy while the frames run, then lets go (OnPress false, button up).
	/// </summary>
	private static void Drag(string[] words, TextWriter output)
	{
		float dx;
		float dy;
		float seconds;
		if (words.Length != 5 || TryParseNumber(words[2], out dx) == false || TryParseNumber(words[3], out dy) == false
			|| TryParseSeconds(words[4], out seconds) == false)
		{
			output.WriteLine("? drag <object path> <dx> <dy> <seconds>");
			return;
		}
		if (PointAt(words[1], "drag", output) == false)
		{
			return;
		}

		EngineLoop.Press(words[1], true);
		EngineLoop.HoldKey(KeyCode.Mouse0, true);
		EngineLoop.Step();
		EngineLoop.DragPointer(new Vector3(dx, dy, 0f), seconds);
		EngineLoop.Press(words[1], false);
		EngineLoop.HoldKey(KeyCode.Mouse0, false);
		StepAfter();
	}

	/// <summary>
	/// The pointer leaves the object it was over and goes over this one (OnHover), at its world
	/// position. NGUI only reaches an active object whose collider is enabled: false otherwise.
	/// </summary>
	private static bool PointAt(string path, string verb, TextWriter output)
	{
		GameObject go = path.Length == 0 ? null : GameObject.Find(path);
		Collider collider = go == null ? null : go.GetComponent<Collider>();
		if (go == null || (collider != null && collider.enabled == false))
		{
			output.WriteLine("? nothing to " + verb + " at " + path);
			EngineLoop.Step();
			return false;
		}

		if (hoveredPath != null && hoveredPath != path)
		{
			EngineLoop.Hover(hoveredPath, false);
		}
		EngineLoop.Hover(path, true);
		hoveredPath = path;
		EngineLoop.PointAt(go.transform.position);
		return true;
	}

	// The command's own frame, then one more so its effect shows.
	private static void StepAfter()
	{
		EngineLoop.Step(2);
	}

	private static bool TryParseKey(string word, out KeyCode key)
	{
		if (Enum.TryParse(word, true, out key) && Enum.IsDefined(typeof(KeyCode), key))
		{
			int number;
			// A bare number is not a key name.
			return int.TryParse(word, out number) == false;
		}
		return false;
	}

	private static bool TryParseSeconds(string word, out float seconds)
	{
		return TryParseNumber(word, out seconds) && seconds >= 0f;
	}

	private static bool TryParseNumber(string word, out float number)
	{
		return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
	}
}
