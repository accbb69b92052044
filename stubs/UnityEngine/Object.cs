// Stand-in for the engine (UnityEngine): objects, game objects, components and transforms, with
// Instantiate, Destroy and the null rule for destroyed objects. Not the engine rebuilt.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		string objectName;
		internal bool destroyed;
		internal static readonly List<Object> toDestroy = new List<Object>();

		public string name {
			get { return this is Component c ? c.gameObject.name : objectName; }
			set { if (this is Component c) c.gameObject.name = value; else objectName = value; }
		}

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return Dead(a) && Dead(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override bool Equals(object o) { return o is Object u ? this == u : Dead(this) && o == null; }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Clones a game object's hierarchy (or a component's) into the scene.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone = source.CloneInto(null, map);
			clone.name = source.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			clone.Enter();
			return map[original];
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType) {
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Unity also copies private fields marked SerializeField. This stub copies a
					// private field of a script class only when it comes from the engine assembly.
					if (f.IsDefined(typeof(NonSerializedAttribute)) || !engine && (!f.IsPublic || !Serializable(f.FieldType))) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static bool Serializable(Type t) {
			if (t.IsArray) t = t.GetElementType();
			// Unity also copies List fields and Serializable classes. Here such fields are
			// skipped, so a clone keeps the values its constructor set.
			return t.IsPrimitive || t.IsEnum || t.IsValueType || t == typeof(string) || t == typeof(GUIStyle) || typeof(Object).IsAssignableFrom(t);
		}

		static object Remap(object value, Dictionary<Object, Object> map) {
			if (value is Object o) return map.TryGetValue(o, out Object c) ? c : o;
			if (value is Array a) {
				var copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			return value;
		}

		/// <summary>Removes the object at the end of the frame.</summary>
		public static void Destroy(Object obj) {
			if (obj) toDestroy.Add(obj);
		}

		/// <summary>
		/// No OnDestroy message is sent here, unlike Unity, which calls OnDestroy on each destroyed
		/// script.
		/// </summary>
		internal static void FlushDestroys() {
			var list = toDestroy.ToArray();
			toDestroy.Clear();
			foreach (Object o in list) {
				if (o is GameObject g) {
					g.transform.parent = null;
					g.Kill();
				} else if (o is Component c && !(c is Transform)) {
					c.gameObject.components.Remove(c);
					c.destroyed = true;
				}
			}
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;
		internal static readonly List<GameObject> scene = new List<GameObject>();

		public readonly Transform transform;

		/// <summary>For the host: a new object in the scene.</summary>
		public GameObject(string name) : this(name, true) { }

		GameObject(string name, bool enter) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (enter) { inScene = true; scene.Add(this); }
		}

		public static GameObject Find(string name) {
			return scene.Find(g => g.name == name && !g.destroyed);
		}

		public T GetComponent<T>() where T : class {
			foreach (Component c in components) if (c is T t) return t;
			return null;
		}

		/// <summary>For the host: adds a component, created with its constructor.</summary>
		public T AddComponent<T>() where T : Component {
			var c = (T)Activator.CreateInstance(typeof(T), true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		internal GameObject CloneInto(Transform parent, Dictionary<Object, Object> map) {
			var clone = new GameObject(name, false);
			map[this] = clone;
			map[transform] = clone.transform;
			Transform t = clone.transform;
			t.localPosition = transform.localPosition;
			t.localRotation = transform.localRotation;
			t.localScale = transform.localScale;
			t.parent = parent;
			foreach (Component c in components) {
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = clone;
				clone.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in transform.children.ToArray()) child.gameObject.CloneInto(t, map);
			return clone;
		}

		/// <summary>Puts the object and its children into the scene.</summary>
		internal void Enter() {
			inScene = true;
			scene.Add(this);
			foreach (Transform child in transform.children) child.gameObject.Enter();
		}

		/// <summary>Takes the object and its children out of the scene, as a prefab.</summary>
		internal void Leave() {
			inScene = false;
			scene.Remove(this);
			foreach (Transform child in transform.children) child.gameObject.Leave();
		}

		internal void Kill() {
			if (destroyed) return;
			destroyed = true;
			scene.Remove(this);
			foreach (Component c in components) c.destroyed = true;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Kill();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public NetworkView networkView { get { return gameObject.networkView; } }
		public GUIText guiText { get { return gameObject.guiText; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		/// <summary>
		/// A plain field here, so setting it sends no OnEnable or OnDisable as Unity's property
		/// does.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool started;
		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class Transform : Component {
		Transform parentRef;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>A child keeps its local position and rotation; parent scale is not applied.</summary>
		public Transform parent {
			get { return parentRef; }
			set {
				if (parentRef != null) parentRef.children.Remove(this);
				parentRef = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Transform GetChild(int i) { return children[i]; }

		public Vector3 position {
			get { return parentRef == null ? localPosition : parentRef.position + parentRef.rotation * localPosition; }
			set { localPosition = parentRef == null ? value : parentRef.rotation.Conjugate() * (value - parentRef.position); }
		}

		public Quaternion rotation {
			get { return parentRef == null ? localRotation : parentRef.rotation * localRotation; }
			set {
				Quaternion q = value.Normalized();
				localRotation = parentRef == null ? q : parentRef.rotation.Conjugate() * q;
			}
		}

		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
		public Vector3 up { get { return rotation * new Vector3(0, 1, 0); } }

		/// <summary>Turns by Euler degrees about the local axes.</summary>
		public void Rotate(float x, float y, float z) {
			localRotation = (localRotation * Quaternion.Euler(x, y, z)).Normalized();
		}

		public void Translate(float x, float y, float z) {
			position = position + rotation * new Vector3(x, y, z);
		}

		public void LookAt(Vector3 point) {
			Vector3 d = point - position;
			if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d, new Vector3(0, 1, 0));
		}
	}
}
