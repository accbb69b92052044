// Stand-in for the engine (UnityEngine): the player loop that calls the scripts' messages, with
// Application, Debug, PlayerPrefs, Input and the coroutine yield classes. Not the engine rebuilt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>For the host: runs frames, keeps prefabs, starts afresh.</summary>
	public static class PlayerLoop {
		public static readonly List<GameObject> prefabs = new List<GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Keeps a built object out of the scene as a prefab: not found, not run, kept across loads.</summary>
		public static GameObject Prefab(GameObject root) {
			root.Leave();
			prefabs.Add(root);
			return root;
		}

		/// <summary>One frame: network in, Start, FixedUpdate, physics, Update, OnGUI, state out, destroys and loads.</summary>
		public static void Frame() {
			Input.NextFrame();
			GUI.NextFrame();
			Network.Poll();
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started).ToList()) {
				b.started = true;
				Call(b, "Start", null);
			}
			Broadcast("FixedUpdate");
			Physics.Step();
			Broadcast("Update");
			Broadcast("OnGUI");
			Network.SendState();
			Object.FlushDestroys();
			Application.FlushLoad();
		}

		/// <summary>Clears the scene, prefabs, network, input and screen.</summary>
		public static void Reset() {
			Network.Disconnect(0);
			Network.Clear();
			foreach (GameObject g in GameObject.scene.ToArray()) g.Kill();
			prefabs.Clear();
			Object.toDestroy.Clear();
			Application.levels.Clear();
			Input.Clear();
			GUI.NextFrame();
			GUI.NextFrame();
		}

		internal static IEnumerable<T> All<T>() where T : class {
			foreach (GameObject g in GameObject.scene.ToArray())
				foreach (Component c in g.components.ToArray())
					if (c is T t) yield return t;
		}

		static IEnumerable<MonoBehaviour> Behaviours() {
			return All<MonoBehaviour>().Where(b => b.enabled && !b.destroyed);
		}

		static void Broadcast(string message) {
			foreach (MonoBehaviour b in Behaviours().ToList())
				if (b.started && b.enabled && !b.gameObject.destroyed) Call(b, message, null);
		}

		/// <summary>Sends a message to every script of the scene.</summary>
		internal static void Broadcast(string message, object arg) {
			foreach (MonoBehaviour b in Behaviours().ToList()) Call(b, message, arg);
		}

		/// <summary>Sends a message to the enabled scripts of one object.</summary>
		internal static void Send(GameObject g, string message, object arg) {
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour b && b.enabled && g.inScene) Call(b, message, arg);
		}

		/// <summary>Calls the method of that name on the class or its bases, with or without its argument.</summary>
		static void Call(MonoBehaviour b, string message, object arg) {
			var key = (b.GetType(), message);
			if (!messages.TryGetValue(key, out MethodInfo m)) {
				for (Type t = key.Item1; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1);
				messages[key] = m;
			}
			if (m != null) Invoke(b, m, m.GetParameters().Length == 0 ? null : new[] { arg });
		}

		/// <summary>An exception from a script is printed, as the engine's console would, and the frame goes on.</summary>
		internal static void Invoke(object target, MethodInfo m, object[] args) {
			try {
				m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Exception inner = e.InnerException;
				Console.WriteLine(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace.Split('\n')[0]);
			}
		}
	}

	public static class Application {
		/// <summary>For the host: the builder of each level.</summary>
		public static readonly List<Action> levels = new List<Action>();
		static int toLoad = -1;

		public static int loadedLevel { get; private set; }

		/// <summary>At the end of the frame the scene goes (prefabs stay) and level i is built.</summary>
		public static void LoadLevel(int i) { toLoad = i; }

		internal static void FlushLoad() {
			if (toLoad < 0) return;
			int i = toLoad;
			toLoad = -1;
			foreach (GameObject g in GameObject.scene.ToArray()) g.Kill();
			loadedLevel = i;
			levels[i]();
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	/// <summary>Kept in a text file of key=value lines: $PLAYERPREFS, else PlayerPrefs.txt here.</summary>
	public static class PlayerPrefs {
		static string loaded;
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();

		static Dictionary<string, string> Values() {
			string path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt";
			if (path != loaded) {
				loaded = path;
				values.Clear();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path)) {
						int eq = line.IndexOf('=');
						if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
					}
			}
			return values;
		}

		static void Set(string key, string value) {
			Values()[key] = value;
			File.WriteAllLines(loaded, values.Select(p => p.Key + "=" + p.Value));
		}

		public static int GetInt(string key) {
			return Values().TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0;
		}
		public static string GetString(string key) {
			return Values().TryGetValue(key, out string v) ? v : "";
		}
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetString(string key, string value) { Set(key, value); }
	}

	public enum KeyCode { Escape, Tab }

	/// <summary>The host sets axes, buttons and key taps; they show from the next frame.</summary>
	public static class Input {
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>(), down = new HashSet<string>();
		static List<KeyCode> taps = new List<KeyCode>(), keysDown = new List<KeyCode>(), keysUp = new List<KeyCode>();

		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0; }
		public static bool GetButton(string name) { return held.Contains(name); }
		public static bool GetButtonDown(string name) { return down.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void Hold(string button, bool on) { if (on) pressed.Add(button); else pressed.Remove(button); }
		/// <summary>Down in the next frame, up in the one after.</summary>
		public static void Tap(KeyCode key) { taps.Add(key); }

		internal static void NextFrame() {
			down = new HashSet<string>(pressed.Except(held));
			held = new HashSet<string>(pressed);
			keysUp = keysDown;
			keysDown = taps;
			taps = new List<KeyCode>();
		}

		internal static void Clear() {
			axes.Clear();
			pressed.Clear();
			taps.Clear();
			NextFrame();
			NextFrame();
		}
	}

	public class WaitForEndOfFrame { }

	public class WaitForSeconds {
		public WaitForSeconds(float seconds) { }
	}
}
