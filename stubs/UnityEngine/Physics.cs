// Stand-in for the engine (UnityEngine): a small physics of spheres, not a physics engine. A collider
// is a sphere of radius half its object's largest scale; bodies move by their velocity each step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Collider : Behaviour {
		internal float radius {
			get { Vector3 s = transform.localScale; return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))) / 2; }
		}

		internal bool Overlaps(Collider other) {
			return Vector3.Distance(transform.position, other.transform.position) < radius + other.radius;
		}

		internal GameObject root {
			get { Transform t = transform; while (t.parent != null) t = t.parent; return t.gameObject; }
		}

		internal bool hasBody { get { return gameObject.rigidbody != null || root.rigidbody != null; } }

		internal static List<Collider> Enabled() {
			return PlayerLoop.All<Collider>().Where(c => c.enabled).ToList();
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;

		/// <summary>Mass 1, over one fixed step of 0.02 s.</summary>
		public void AddRelativeForce(Vector3 force) { velocity = velocity + transform.rotation * force * 0.02f; }
		public void AddRelativeForce(float x, float y, float z) { AddRelativeForce(new Vector3(x, y, z)); }
	}

	public class Collision {
		public Collider collider;
		public GameObject gameObject;
	}

	public class ControllerColliderHit {
		public Collider collider;
		public GameObject gameObject;
	}

	public struct RaycastHit {
		public Vector3 point;
		public Collider collider;
	}

	public class CharacterController : Component {
		/// <summary>Moves, then reports each collider of another object that it now overlaps.</summary>
		public void Move(Vector3 motion) {
			transform.position = transform.position + motion;
			Collider own = gameObject.collider;
			if (own == null || !own.enabled) return;
			foreach (Collider c in Collider.Enabled())
				if (c.root != own.root && own.Overlaps(c))
					PlayerLoop.Send(gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = c, gameObject = c.gameObject });
		}
	}

	public static class Physics {
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>After FixedUpdate: bodies move, and pairs that begin to overlap get OnCollisionEnter.</summary>
		internal static void Step() {
			foreach (Rigidbody b in PlayerLoop.All<Rigidbody>().ToList())
				b.transform.position = b.transform.position + b.velocity * 0.02f;
			List<Collider> all = Collider.Enabled();
			var now = new HashSet<(Collider, Collider)>();
			var enter = new List<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					if (a.root == b.root || !a.hasBody && !b.hasBody || !a.Overlaps(b)) continue;
					now.Add((a, b));
					if (!touching.Contains((a, b))) enter.Add((a, b));
				}
			touching = now;
			foreach (var (a, b) in enter) {
				PlayerLoop.Send(a.gameObject, "OnCollisionEnter", new Collision { collider = b, gameObject = b.gameObject });
				PlayerLoop.Send(b.gameObject, "OnCollisionEnter", new Collision { collider = a, gameObject = a.gameObject });
			}
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
			return Raycast(origin, direction, out hitInfo, Mathf.Infinity, -1);
		}

		/// <summary>The nearest collider that the ray enters; one that holds the origin is not hit. The mask is ignored.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) {
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = distance;
			foreach (Collider c in Collider.Enabled()) {
				Vector3 oc = c.transform.position - origin;
				float r = c.radius, t = Vector3.Dot(oc, d), miss = oc.sqrMagnitude - t * t;
				if (oc.sqrMagnitude < r * r || t < 0 || miss > r * r) continue;
				float enter = t - (float)Math.Sqrt(r * r - miss);
				if (enter > best) continue;
				best = enter;
				hitInfo = new RaycastHit { point = origin + d * enter, collider = c };
			}
			return hitInfo.collider != null;
		}
	}
}
