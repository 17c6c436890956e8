// Stand-in for the Unity engine's objects and components: not the engine. Only the members that the
// scripts in src/ call, and what a host needs to build a scene (see Engine.cs).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class Object {
	public string name { get; set; }
	internal bool destroyed;

	// A destroyed object reads as null and false, as the scripts' `if (clip)` and `!= null` expect.
	public static implicit operator bool (Object o) { return !(o is null) && !o.destroyed; }
	public static bool operator == (Object a, Object b) { return !a || !b ? !a && !b : ReferenceEquals (a, b); }
	public static bool operator != (Object a, Object b) { return !(a == b); }
	public override bool Equals (object o) { return base.Equals (o); }
	public override int GetHashCode () { return base.GetHashCode (); }

	/// <summary>
	/// MemberwiseClone copies every field, private and non-serialized ones too, and the copy shares
	/// lists and other reference values with the original; Remap replaces only Object references
	/// and Object arrays. Unity's Instantiate copies serialized fields only, each as its own copy.
	/// </summary>
	protected internal virtual Object Clone () { return (Object)MemberwiseClone (); }

	/// <summary>Copies a GameObject with its children into the scene; references that pointed
	/// inside the original point into the copy.</summary>
	public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
		var map = new Dictionary<Object, Object> ();
		GameObject copy = ((GameObject)original).Copy (null, map);
		foreach (var c in map.Values.OfType<Component> ().Where (c => !(c is Transform)).ToList ())
			Remap (c, map);
		copy.name = original.name + "(Clone)";
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		return copy;
	}

	static void Remap (Component target, Dictionary<Object, Object> map) {
		for (var t = target.GetType (); t != typeof (Component); t = t.BaseType)
			foreach (var f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				object value = f.GetValue (target);
				if (value is Object o && map.TryGetValue (o, out var inCopy)) {
					f.SetValue (target, inCopy);
				} else if (value is Object[] array) {
					var copied = (Object[])array.Clone ();
					for (int i = 0; i < copied.Length; i++)
						if (!(copied[i] is null) && map.TryGetValue (copied[i], out var element))
							copied[i] = element;
					f.SetValue (target, copied);
				}
			}
	}

	/// <summary>Removes the object at the end of the frame, or after t seconds.</summary>
	public static void Destroy (Object obj, float t = 0f) {
		if (obj) Engine.destroys.Add ((obj, Engine.now + t));
	}
}

public sealed class GameObject : Object {
	public string tag = "Untagged";
	/// <summary>Host: a prefab is kept out of the scene, a source for Instantiate.</summary>
	public bool isPrefab;
	public bool activeSelf { get; private set; } = true;
	public Transform transform { get; }
	internal readonly List<Component> components = new List<Component> ();

	public GameObject (string name = "GameObject") {
		this.name = name;
		transform = new Transform { gameObject = this };
		components.Add (transform);
		Engine.objects.Add (this);
	}

	public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
	internal bool inScene => !destroyed && (transform.parent == null ? !isPrefab : transform.parent.gameObject.inScene);

	/// <summary>
	/// This only sets the flag; no OnEnable or OnDisable is called, as Unity would call them.
	/// </summary>
	public void SetActive (bool value) { activeSelf = value; }

	public T GetComponent<T> () {
		foreach (var c in components)
			if (c is T found) return found;
		return default;
	}

	public Component GetComponent (string type) { return components.Find (c => c.GetType ().Name == type); }

	/// <summary>Host: adds a component; it gets Awake and Start in the next frame.</summary>
	public T AddComponent<T> () where T : Component, new () {
		var c = new T { gameObject = this };
		components.Add (c);
		return c;
	}

	bool Receive (string methodName, object value) {
		bool found = false;
		foreach (var b in components.OfType<MonoBehaviour> ().ToList ())
			found |= Engine.Call (b, methodName, value);
		return found;
	}

	/// <summary>
	/// Receivers are called even on an inactive object, whereas Unity sends no messages to inactive
	/// objects.
	/// </summary>
	public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
		if (!Receive (methodName, value) && options == SendMessageOptions.RequireReceiver)
			Debug.LogError ("SendMessage " + methodName + " has no receiver!");
	}

	public void SendMessageUpwards (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
		bool found = false;
		for (var t = transform; t != null; t = t.parent)
			found |= t.gameObject.Receive (methodName, value);
		if (!found && options == SendMessageOptions.RequireReceiver)
			Debug.LogError ("SendMessageUpwards " + methodName + " has no receiver!");
	}

	/// <summary>
	/// The whole name is compared, so a path with '/' finds nothing, unlike Unity, which searches
	/// the hierarchy along the path.
	/// </summary>
	public static GameObject Find (string name) { return Engine.Live ().FirstOrDefault (g => g.name == name); }
	/// <summary>
	/// A tag that is not defined gives null in this stub, unlike Unity, which throws
	/// UnityException.
	/// </summary>
	public static GameObject FindGameObjectWithTag (string tag) { return Engine.Live ().FirstOrDefault (g => g.tag == tag); }
	public static GameObject[] FindGameObjectsWithTag (string tag) { return Engine.Live ().Where (g => g.tag == tag).ToArray (); }

	internal GameObject Copy (Transform parent, Dictionary<Object, Object> map) {
		var copy = new GameObject (name) { tag = tag, activeSelf = activeSelf };
		map[this] = copy;
		map[transform] = copy.transform;
		copy.transform.SetParent (parent);
		copy.transform.localPosition = transform.localPosition;
		copy.transform.localRotation = transform.localRotation;
		foreach (var c in components.Where (c => !(c is Transform))) {
			var k = (Component)c.Clone ();
			k.gameObject = copy;
			if (k is Behaviour b) b.awoken = b.started = false;
			copy.components.Add (k);
			map[c] = k;
		}
		foreach (var child in transform.children.ToList ())
			child.gameObject.Copy (copy.transform, map);
		return copy;
	}
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public string tag { get => gameObject.tag; set => gameObject.tag = value; }
	public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	public Component GetComponent (string type) { return gameObject.GetComponent (type); }
	public void SendMessageUpwards (string methodName, SendMessageOptions options) { gameObject.SendMessageUpwards (methodName, null, options); }
	public void SendMessageUpwards (string methodName, object value, SendMessageOptions options) { gameObject.SendMessageUpwards (methodName, value, options); }
}

public class Transform : Component {
	public Vector3 localPosition;
	public Quaternion localRotation = Quaternion.identity;
	public Transform parent { get; private set; }
	internal readonly List<Transform> children = new List<Transform> ();

	public Vector3 position {
		get => parent ? parent.position + parent.rotation * localPosition : localPosition;
		set => localPosition = parent ? Quaternion.Inverse (parent.rotation) * (value - parent.position) : value;
	}
	public Quaternion rotation {
		get => parent ? parent.rotation * localRotation : localRotation;
		set => localRotation = parent ? Quaternion.Inverse (parent.rotation) * value : value;
	}
	public Vector3 forward => rotation * Vector3.forward;

	public void LookAt (Transform target) { rotation = Quaternion.LookRotation (target.position - position); }

	/// <summary>Keeps the world position and rotation.</summary>
	public void SetParent (Transform newParent) {
		Vector3 pos = position;
		Quaternion rot = rotation;
		parent?.children.Remove (this);
		parent = newParent;
		newParent?.children.Add (this);
		position = pos;
		rotation = rot;
	}
}

public class Behaviour : Component {
	public bool enabled = true;
	internal bool awoken, started;
	public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
}

public class MonoBehaviour : Behaviour {
	public Coroutine StartCoroutine (IEnumerator routine) {
		var c = new Coroutine { owner = this, routine = routine };
		Engine.coroutines.Add (c);
		Engine.Step (c);
		return c;
	}

	public void StopCoroutine (IEnumerator routine) { Engine.coroutines.RemoveAll (c => c.routine == routine); }

	public void Invoke (string methodName, float time) { Engine.invokes.Add ((this, methodName, Engine.now + time)); }

	public static void print (object message) { System.Console.WriteLine (message); }
}

public sealed class Coroutine {
	internal MonoBehaviour owner;
	internal IEnumerator routine;
	internal int resumeFrame;
	internal double resumeAt;
}

public class WaitForSeconds {
	internal readonly float seconds;
	public WaitForSeconds (float seconds) { this.seconds = seconds; }
}

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
