using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>The other peer: the example's program fed on standard input, with a PlayerPrefs file of its own.</summary>
sealed class Remote : IDisposable {
	readonly Process process;
	readonly List<string> output = new List<string>();

	public Remote(params string[] commands) {
		var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "example.dll"));
		start.ArgumentList.Add("connect");
		start.Environment["PLAYERPREFS"] = Path.GetTempFileName();
		process = Process.Start(start);
		process.OutputDataReceived += (sender, line) => { lock (output) if (line.Data != null) output.Add(line.Data); };
		process.BeginOutputReadLine();
		Send(commands);
	}

	public void Send(params string[] commands) {
		foreach (string command in commands) process.StandardInput.WriteLine(command);
		process.StandardInput.Flush();
	}

	/// <summary>What the remote's screen shows now, read while this peer's frames run.</summary>
	public List<string> Screen() {
		lock (output) output.Clear();
		Send("screen", "end");
		Play.Until(() => { lock (output) return output.Contains("unknown command: end"); }, 5);
		lock (output) return output.ToList();
	}

	public bool Shows(Func<string, bool> fits) {
		var clock = Stopwatch.StartNew();
		while (clock.Elapsed.TotalSeconds < 20)
			if (Screen().Any(fits)) return true;
		return false;
	}

	/// <summary>Ends its input, so it quits.</summary>
	public void Dispose() {
		process.StandardInput.Close();
		if (!process.WaitForExit(10000)) process.Kill();
	}
}
