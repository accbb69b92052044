// Stand-in for the engine (UnityEngine): immediate-mode GUI, the screen, and the components that
// only hold what is drawn (renderers are flags, no art). Not the engine rebuilt.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class GUIStyle { }

	public class GUILayoutOption { }

	/// <summary>Button and TextField answer what the host clicked and typed for the next frame.</summary>
	public class GUI {
		public delegate void WindowFunction(int id);

		static List<string> drawing = new List<string>();
		static HashSet<string> clicks = new HashSet<string>(), clicked = new HashSet<string>();
		static Dictionary<int, string> typing = new Dictionary<int, string>(), typed = new Dictionary<int, string>();
		static int fields;

		/// <summary>For the host: in the next frame the buttons with this label return true.</summary>
		public static void Click(string label) { clicks.Add(label); }
		/// <summary>For the host: in the next frame text field n returns this text.</summary>
		public static void Type(int n, string text) { typing[n] = text; }
		/// <summary>For the host: what the last frame drew, a line each.</summary>
		public static IEnumerable<string> Drawn() { return drawing; }

		internal static void NextFrame() {
			drawing = new List<string>();
			clicked = clicks;
			clicks = new HashSet<string>();
			typed = typing;
			typing = new Dictionary<int, string>();
			fields = 0;
		}

		internal static bool DrawButton(string label) {
			drawing.Add("button: " + label);
			return clicked.Contains(label);
		}

		internal static string DrawField(string text, int maxLength) {
			int n = fields++;
			if (typed.TryGetValue(n, out string t)) text = t.Length > maxLength ? t.Substring(0, maxLength) : t;
			drawing.Add("field " + n + ": " + text);
			return text;
		}

		internal static void DrawLabel(string text) { drawing.Add("label: " + text); }

		public static bool Button(Rect position, string text) { return DrawButton(text); }
		public static bool Button(Rect position, string text, GUIStyle style) { return DrawButton(text); }
		public static string TextField(Rect position, string text) { return DrawField(text, int.MaxValue); }
		public static string TextField(Rect position, string text, int maxLength) { return DrawField(text, maxLength); }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return DrawField(text, maxLength); }
		public static void Label(Rect position, string text) { DrawLabel(text); }

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) {
			drawing.Add("window: " + text);
			func(id);
			return clientRect;
		}
	}

	public static class GUILayout {
		public static void Label(string text, params GUILayoutOption[] options) { GUI.DrawLabel(text); }
		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.DrawField(text, int.MaxValue); }
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return GUI.DrawField(text, maxLength); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.DrawButton(text); }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(); }
	}

	public static class Screen {
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static bool lockCursor { get; set; }

		/// <summary>For the host: the last frame's GUI controls, then each GUIText and TextMesh of the scene.</summary>
		public static IEnumerable<string> Lines() {
			return GUI.Drawn()
				.Concat(PlayerLoop.All<GUIText>().Select(t => "guitext " + t.name + ": " + t.text))
				.Concat(PlayerLoop.All<TextMesh>().Select(t => "textmesh " + t.name + " " + t.transform.position + ": " + t.text));
		}
	}

	public class GUIText : Component {
		public string text = "";
	}

	public class GUITexture : Component { }

	public class TextMesh : Component {
		public string text = "";
	}

	public class Material {
		public Color color;
		public Vector2 mainTextureOffset;
	}

	/// <summary>A flag that the object is drawn, with its material; nothing is rendered.</summary>
	public class Renderer : Behaviour {
		[System.NonSerialized] Material own;
		public Material material { get { return own ?? (own = new Material()); } }
	}

	public class LineRenderer : Renderer {
		internal Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class Camera : Behaviour {
		public static Camera main { get { return PlayerLoop.All<Camera>().FirstOrDefault(c => c.enabled); } }
	}

	public class AudioListener : Behaviour { }

	public class ParticleEmitter : Component { }
}
