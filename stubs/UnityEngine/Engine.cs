// Stand-in for the Unity engine's host side: not the engine. The host (the example, a test)
// registers scene builders and advances frames; the scripts' callbacks run as the engine runs them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public static class Engine {
	internal static readonly List<GameObject> objects = new List<GameObject> ();
	internal static readonly List<Coroutine> coroutines = new List<Coroutine> ();
	internal static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)> ();
	internal static readonly List<(Object obj, double due)> destroys = new List<(Object, double)> ();
	static readonly Dictionary<object, Action> builders = new Dictionary<object, Action> ();
	static readonly Dictionary<object, (int index, string name)> levels = new Dictionary<object, (int, string)> ();
	static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
	internal static object nextLevel;
	internal static double now, fixedTime;
	internal static int frameCount;

	/// <summary>Host: the scene built for LoadLevel of this build index or name.</summary>
	public static void Register (int index, string name, Action build) {
		builders[index] = builders[name] = build;
		levels[index] = levels[name] = (index, name);
	}

	/// <summary>Host: an empty scene, time at 0, no levels, a fresh persistentDataPath.</summary>
	public static void Reset () {
		objects.Clear (); coroutines.Clear (); invokes.Clear (); destroys.Clear ();
		builders.Clear (); levels.Clear ();
		nextLevel = null; now = fixedTime = 0; frameCount = 0;
		Time.timeScale = 1f;
		Input.Clear ();
		AudioSource.played.Clear ();
		Physics.Clear ();
		Application.Reset ();
	}

	/// <summary>Host: runs frames of dt seconds for the given seconds.</summary>
	public static void Run (float seconds, float dt = 0.02f) {
		for (int i = (int)Math.Round (seconds / dt); i > 0; i--) Frame (dt);
	}

	/// <summary>Host: one frame of dt unscaled seconds.</summary>
	public static void Frame (float dt = 0.02f) {
		frameCount++;
		Time.deltaTime = dt * Time.timeScale;
		now += Time.deltaTime;
		var behaviours = Behaviours ();
		// Awake waits for the start of the next frame here, whereas Unity calls it at once when an
		// active object's component is added, instantiated or loaded. Start then follows in this
		// same frame, before FixedUpdate and Update.
		foreach (var b in behaviours.Where (b => !b.awoken).ToList ())
			if (b.gameObject.activeInHierarchy) { b.awoken = true; Call (b, "Awake"); }
		foreach (var b in behaviours)
			if (b.awoken && !b.started && b.isActiveAndEnabled) { b.started = true; Call (b, "Start"); }
		for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime - 1e-6; fixedTime -= Time.fixedDeltaTime) {
			Broadcast ("FixedUpdate");
			Physics.Step (Time.fixedDeltaTime);
		}
		Broadcast ("Update");
		foreach (var i in invokes.ToList ())
			if (now + 1e-6 >= i.due) { invokes.Remove (i); if (i.owner) Call (i.owner, i.method); }
		foreach (var c in coroutines.ToList ())
			if (!c.owner) coroutines.Remove (c);
			else if (frameCount >= c.resumeFrame && now + 1e-6 >= c.resumeAt && c.owner.gameObject.activeInHierarchy) Step (c);
		Broadcast ("LateUpdate");
		foreach (var d in destroys.ToList ())
			if (now + 1e-6 >= d.due) { destroys.Remove (d); Remove (d.obj); }
		Input.Clear ();
		if (nextLevel != null) Load ();
	}

	internal static IEnumerable<GameObject> Live () { return objects.Where (g => g.inScene && g.activeInHierarchy).ToList (); }

	static List<Behaviour> Behaviours () { return Live ().SelectMany (g => g.components.OfType<Behaviour> ()).ToList (); }

	static void Broadcast (string method) {
		foreach (var b in Behaviours ())
			if (b.started && b.isActiveAndEnabled) Call (b, method);
	}

	/// <summary>Calls the method of that name, of any access, with the value if it takes one.</summary>
	internal static bool Call (Behaviour b, string name, object value = null) {
		var key = (b.GetType (), name);
		if (!methods.TryGetValue (key, out var m)) {
			for (var t = key.Item1; m == null && t != null; t = t.BaseType)
				m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault (x => x.Name == name && x.GetParameters ().Length <= 1);
			methods[key] = m;
		}
		if (m == null) return false;
		m.Invoke (b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters ().Length == 0 ? null : new[] { value }, null);
		return true;
	}

	internal static void Step (Coroutine c) {
		if (!c.routine.MoveNext ()) { coroutines.Remove (c); return; }
		c.resumeFrame = frameCount + 1;
		c.resumeAt = c.routine.Current is WaitForSeconds w ? now + w.seconds : 0;
	}

	static void Remove (Object obj) {
		if (!obj) return;
		if (obj is Component component) {
			component.gameObject.components.Remove (component);
			component.destroyed = true;
			return;
		}
		var go = (GameObject)obj;
		foreach (var child in go.transform.children.ToList ()) Remove (child.gameObject);
		foreach (var b in go.components.OfType<Behaviour> ().ToList ())
			if (b.awoken) Call (b, "OnDestroy");
		foreach (var c in go.components) c.destroyed = true;
		go.destroyed = true;
		go.transform.parent?.children.Remove (go.transform);
		objects.Remove (go);
	}

	static void Load () {
		object level = nextLevel;
		nextLevel = null;
		if (!builders.TryGetValue (level, out var build)) {
			Debug.LogError ("Level '" + level + "' couldn't be loaded because it has not been added to the build settings.");
			return;
		}
		foreach (var g in objects.Where (g => g.transform.parent == null).ToList ()) Remove (g);
		coroutines.Clear (); invokes.Clear (); destroys.Clear ();
		Physics.Clear ();
		(Application.loadedLevel, Application.loadedLevelName) = levels[level];
		build ();
	}
}
}
