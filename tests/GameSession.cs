using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The program as the README starts it, in a folder of its own (so with a save of its own), driven
/// with typed commands.
/// </summary>
sealed class GameSession : IDisposable
{
	public readonly string Dir;
	private readonly Process process;

	public GameSession(string dir = null, string proxy = null)
	{
		Dir = dir ?? Directory.CreateTempSubdirectory("game").FullName;
		var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Game.dll"))
		{
			WorkingDirectory = Dir,
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			UseShellExecute = false,
		};
		if (proxy != null)
		{
			start.Environment["HTTP_PROXY"] = proxy;
		}
		process = Process.Start(start);
	}

	/// <summary>A save written before the start, as the save data manager keeps it.</summary>
	public static string WithSave(params string[] lines)
	{
		string dir = Directory.CreateTempSubdirectory("game").FullName;
		File.WriteAllLines(Path.Combine(dir, "PlayerPrefs.txt"), lines);
		return dir;
	}

	public string Save => File.ReadAllText(Path.Combine(Dir, "PlayerPrefs.txt"));

	/// <summary>Runs the commands, then a screen command; gives all that was printed meanwhile.</summary>
	public string Do(string commands)
	{
		process.StandardInput.WriteLine(commands + "\nscreen");
		process.StandardInput.Flush();
		var output = new StringBuilder();
		string line;
		while ((line = process.StandardOutput.ReadLine()) != null && line != "[/screen]")
		{
			output.AppendLine(line);
		}
		return output.ToString();
	}

	/// <summary>The last screen printed in an output.</summary>
	public static string Screen(string output) => output.Substring(output.LastIndexOf("[screen]"));

	public static bool Shows(string output, string texture) => Screen(output).Contains(" " + texture + " at ");

	/// <summary>The number a label shows, read from its digit textures left to right.</summary>
	public static int Number(string output, string digits) => int.Parse(string.Concat(
		Regex.Matches(Screen(output), Regex.Escape(digits) + @"(\d) at ([\d.]+),").OrderBy(m => float.Parse(m.Groups[2].Value)).Select(m => m.Groups[1].Value)));

	/// <summary>The card of the round in play, read from the character on screen.</summary>
	public static int Card(string output) => int.Parse(Regex.Match(Screen(output), @"plane Plane Texture/Enemy/(\d+) at 240,398").Groups[1].Value);

	/// <summary>A swipe along the card's model line, as JudgmentManager keeps it.</summary>
	public static string SwipeAlong(int card)
	{
		var judgment = new JudgmentManager();
		Vector3 start = judgment.GetStartPoint(card), end = judgment.GetEndPoint(card);
		return $"swipe {start.x} {start.y} {end.x} {end.y}";
	}

	/// <summary>Boots past the first-boot guide to the title.</summary>
	public string ToTitle() => Do("wait 10\ntap 240 120\nwait 5");

	/// <summary>Plays a round: the swipe, then frames enough for the next round or the result.</summary>
	public string Round(string swipe) => Do(swipe + "\nwait 150");

	public void Dispose()
	{
		process.StandardInput.Close();
		process.StandardOutput.ReadToEnd();
		process.WaitForExit();
	}
}
