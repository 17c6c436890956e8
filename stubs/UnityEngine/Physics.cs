// Stand-in for the Unity engine's physics, navigation and camera: not the engine. Colliders are
// axis-aligned boxes, rigidbodies move by their velocity, agents walk straight to their destination.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

public class Collider : Component {
	public Vector3 size = Vector3.one;
	public bool isTrigger;
	internal Vector3 min => transform.position - size / 2;
	internal Vector3 max => transform.position + size / 2;

	public Vector3 ClosestPointOnBounds (Vector3 position) {
		Vector3 a = min, b = max;
		return new Vector3 (System.Math.Clamp (position.x, a.x, b.x), System.Math.Clamp (position.y, a.y, b.y), System.Math.Clamp (position.z, a.z, b.z));
	}
}

public class Rigidbody : Component {
	public Vector3 velocity;
	public float mass = 1f;
	public void AddForce (Vector3 force) { velocity += force * Time.fixedDeltaTime / mass; }
}

public static class Physics {
	static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)> ();
	static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

	public static void IgnoreCollision (Collider collider1, Collider collider2) {
		ignored.Add ((collider1, collider2));
		ignored.Add ((collider2, collider1));
	}

	internal static void Clear () { ignored.Clear (); touching.Clear (); }

	static List<Collider> Colliders () { return Engine.Live ().SelectMany (g => g.components.OfType<Collider> ()).ToList (); }

	static bool Overlap (Collider a, Collider b) {
		Vector3 a0 = a.min, a1 = a.max, b0 = b.min, b1 = b.max;
		return a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y && a0.z < b1.z && b0.z < a1.z;
	}

	/// <summary>Moves the rigidbodies, then tells both objects of each pair that began to overlap.</summary>
	internal static void Step (float step) {
		// Bodies keep their velocity and pass through one another here, while Unity adds gravity
		// by default and pushes colliding bodies apart.
		foreach (var body in Engine.Live ().SelectMany (g => g.components.OfType<Rigidbody> ()).ToList ())
			body.transform.position += body.velocity * step;
		var all = Colliders ();
		var now = new HashSet<(Collider, Collider)> ();
		for (int i = 0; i < all.Count; i++)
			for (int j = i + 1; j < all.Count; j++) {
				Collider a = all[i], b = all[j];
				if (ignored.Contains ((a, b)) || !Overlap (a, b)) continue;
				now.Add ((a, b));
				if (touching.Contains ((a, b))) continue;
				string message = a.isTrigger || b.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter";
				// Any overlapping pair is told here, with the other Collider as the argument.
				// Unity sends these only when one of the pair has a Rigidbody, and it passes a
				// Collision to OnCollisionEnter.
				a.gameObject.SendMessage (message, b, SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage (message, a, SendMessageOptions.DontRequireReceiver);
			}
		touching = now;
	}

	/// <summary>The nearest box that the ray enters within maxDistance; boxes holding its origin are not hit.</summary>
	public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance) {
		hitInfo = default;
		foreach (var c in Colliders ()) {
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++) {
				float o = ray.origin[axis], d = ray.direction[axis], lo = c.min[axis], hi = c.max[axis];
				if (System.Math.Abs (d) < 1e-9f) {
					if (o < lo || o > hi) far = float.NegativeInfinity;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				near = System.Math.Max (near, System.Math.Min (t1, t2));
				far = System.Math.Min (far, System.Math.Max (t1, t2));
			}
			if (near <= far && near >= 0 && near <= maxDistance && (hitInfo.collider is null || near < hitInfo.distance))
				hitInfo = new RaycastHit { collider = c, distance = near, point = ray.origin + ray.direction * near };
		}
		return !(hitInfo.collider is null);
	}

	public static Collider[] OverlapSphere (Vector3 position, float radius) {
		return Colliders ().Where (c => Vector3.Distance (c.ClosestPointOnBounds (position), position) <= radius).ToArray ();
	}
}

public class NavMeshAgent : Behaviour {
	public float speed = 3.5f;
	public Vector3 destination;
	bool hasPath;

	public bool SetDestination (Vector3 target) {
		destination = target;
		hasPath = true;
		// This stub always returns true, while Unity returns false when the path cannot be
		// requested.
		return true;
	}

	void Update () {
		if (hasPath) transform.position = Vector3.MoveTowards (transform.position, destination, speed * Time.deltaTime);
	}
}

public class Camera : Behaviour {
	public static Camera main => Engine.Live ().Where (g => g.tag == "MainCamera").Select (g => g.GetComponent<Camera> ()).FirstOrDefault (c => c && c.enabled);

	/// <summary>The ray along the camera's forward, where the locked cursor sits.</summary>
	public Ray ScreenPointToRay (Vector3 position) { return new Ray (transform.position, transform.forward); }
}
}
