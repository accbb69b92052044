using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scenes through the stand-in's loop, as the console does.</summary>
static class Play {
	/// <summary>Starts the scenes afresh, with a PlayerPrefs file of its own holding these lines, and draws a frame.</summary>
	public static void Start(string menu, params string[] prefs) {
		string path = Path.GetTempFileName();
		File.WriteAllLines(path, prefs);
		Environment.SetEnvironmentVariable("PLAYERPREFS", path);
		Scenes.Start(menu);
		PlayerLoop.Frame();
	}

	public static void Frames(int n) {
		for (int i = 0; i < n; i++) PlayerLoop.Frame();
	}

	public static bool Shows(string line) {
		return Screen.Lines().Contains(line);
	}

	public static T Find<T>(string name) where T : class {
		return GameObject.Find(name).GetComponent<T>();
	}

	public static GameObject Child(GameObject parent, string name) {
		return parent.transform.children.Find(t => t.name == name).gameObject;
	}

	public static int Count(string name) {
		return PlayerLoop.All<Transform>().Count(t => t.name == name);
	}

	public static GameObject Spawn(GameObject prefab, float x, float z) {
		return (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, 0, z), Quaternion.identity);
	}

	public static int FreePort() {
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	/// <summary>Hosts from the connection menu on a free port, with no waves of bots, and gives the host's ship, its shield charged.</summary>
	public static GameObject Host(string name, int frames = 110, params string[] prefs) {
		Start("connect", prefs);
		Find<RandomEventScript>("Events").enabled = false;
		GUI.Type(1, FreePort().ToString());
		GUI.Type(2, name);
		GUI.Click("Start Server");
		Frames(frames);
		return GameObject.Find("ship(Clone)");
	}

	/// <summary>What is printed, the scripts' exceptions among it, while this runs.</summary>
	public static string Printed(Action run) {
		TextWriter console = Console.Out;
		var printed = new StringWriter();
		Console.SetOut(printed);
		try {
			run();
		} finally {
			Console.SetOut(console);
		}
		return printed.ToString();
	}

	/// <summary>Runs frames, a little apart, until done or after some seconds.</summary>
	public static bool Until(Func<bool> done, double seconds = 20) {
		var clock = Stopwatch.StartNew();
		while (clock.Elapsed.TotalSeconds < seconds) {
			PlayerLoop.Frame();
			if (done()) return true;
			Thread.Sleep(10);
		}
		return false;
	}
}
