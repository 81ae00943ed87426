// The host: does the engine's part for the game. It loads "GamePlay", then reads one command a
// line from standard input, runs frames at a fixed rate and prints what the screen shows.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	const float Step = 1.0f / 30;
	const string Usage = "usage: down X Y | move X Y | up X Y | key Escape|Menu | wait SECONDS";

	public static void Main()
	{
		Levels.Register();
		Engine.LoadLevel("GamePlay");
		Show();
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			if (!Run(words))
			{
				Console.WriteLine(Usage);
				continue;
			}
			Show();
		}
	}

	static bool Number(string word, out float value)
	{
		return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	/// <summary>Runs the command's frames; false when the command is unknown or malformed.</summary>
	static bool Run(string[] words)
	{
		float x, y;
		KeyCode key;
		string command = words[0];
		if ((command == "down" || command == "move" || command == "up") && words.Length == 3 && Number(words[1], out x) && Number(words[2], out y))
		{
			if (command == "move")
				Input.mousePosition = new Vector3(x, y, 0);
			else
				Input.SetMouseButton(command == "down", x, y);
			Engine.Frame(Step);
		}
		else if (command == "key" && words.Length == 2 && Enum.TryParse(words[1], out key) && (key == KeyCode.Escape || key == KeyCode.Menu))
		{
			Input.SetKeyDown(key);
			Engine.Frame(Step);
		}
		else if (command == "wait" && words.Length == 2 && Number(words[1], out x) && x >= 0)
			Engine.Run(x, Step);
		else
			return false;
		return true;
	}

	/// <summary>Prints the objects that can be touched, the texts shown and the stand-ins' lines since the last time.</summary>
	static void Show()
	{
		Console.WriteLine("-- " + Engine.LevelName + " at " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + " s");
		foreach (Collider c in UnityEngine.Object.FindObjectsOfType(typeof(Collider)))
		{
			Vector3 p = Camera.main.WorldToScreenPoint(c.transform.position);
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "object {0} at {1:F0} {2:F0}", c.name, p.x, p.y));
		}
		foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
			if (t.text.Length > 0)
				Console.WriteLine("text " + t.name + ": " + t.text);
		foreach (string line in Engine.Lines)
			Console.WriteLine(line);
		Engine.Lines.Clear();
	}
}
