// The program's start, the host's part: builds the scenes, runs the player loop at 50 frames a
// second and takes the console's commands from standard input; end of input quits.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

static class Program {

	static void Main(string[] args) {
		var lines = new BlockingCollection<string>();
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();
		Scenes.Start(args.Length > 0 ? args[0] : "connect");
		var clock = Stopwatch.StartNew();
		int wait = 0;
		for (long frame = 1; ; frame++) {
			// Lines that come together are taken together, before the same frame.
			for (int timeout = 0; wait == 0 && lines.TryTake(out string line, timeout); timeout = 5) wait = Command(line);
			if (wait == 0 && lines.IsCompleted) return;
			PlayerLoop.Frame();
			if (wait > 0) wait--;
			long ahead = frame * 20 - clock.ElapsedMilliseconds;
			if (ahead > 0) Thread.Sleep((int)ahead);
		}
	}

	/// <summary>Carries out one command; gives the number of frames to let pass before the next.</summary>
	static int Command(string line) {
		string[] word = line.Split(' ', 3);
		string rest = line.Length > word[0].Length ? line.Substring(word[0].Length + 1) : "";
		try {
			switch (word[0]) {
			case "axis": Input.SetAxis(word[1], float.Parse(word[2], CultureInfo.InvariantCulture)); break;
			case "hold": Input.Hold(rest, true); break;
			case "release": Input.Hold(rest, false); break;
			case "key": Input.Tap(Enum.Parse<KeyCode>(rest)); break;
			case "type": GUI.Type(int.Parse(word[1]), word.Length > 2 ? word[2] : ""); break;
			case "click": GUI.Click(rest); break;
			case "frames": return int.Parse(word[1]);
			case "screen":
				foreach (string shown in Screen.Lines()) Console.WriteLine(shown);
				break;
			default: Console.WriteLine("unknown command: " + line); break;
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
			Console.WriteLine("bad command: " + line);
		}
		return 0;
	}
}
