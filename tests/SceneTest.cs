/*
 * Base class for scene tests: each test starts from a reset engine, and the statics of every
 * MonoBehaviour subclass in the game assembly are put back to the values taken when the class was
 * first used. Helpers build GameObjects, components, a main camera with image effects and seeded
 * random draws, and they read and write PlayerData files with BinaryFormatter. Parallel runs are
 * turned off because tests share the engine, the statics and the data folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

[assembly: Xunit.CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Builds each test's scene in code, as a scene file would, on an empty engine stand-in
/// with the scripts' statics at their first values and a fresh persistentDataPath.</summary>
public abstract class SceneTest {
	/// <summary>
	/// Captured once, before the first test changes anything; for reference-typed fields this
	/// stores the instance itself, not a copy of it.
	/// </summary>
	static readonly (FieldInfo field, object value)[] statics = typeof (GameController).Assembly.GetTypes ()
		.Where (t => t.IsSubclassOf (typeof (MonoBehaviour)))
		.SelectMany (t => t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Select (f => (f, f.GetValue (null))).ToArray ();

	protected SceneTest () {
		Engine.Reset ();
		foreach (var (field, value) in statics) field.SetValue (null, value);
	}

	protected static GameObject Obj (string name, string tag = "Untagged", float x = 0, float y = 0, float z = 0, GameObject parent = null) {
		var go = new GameObject (name) { tag = tag };
		// With no parent, SetParent(null) leaves the object at the root.
		go.transform.SetParent (parent?.transform);
		go.transform.position = new Vector3 (x, y, z);
		return go;
	}

	protected static GameObject Prefab (string name, string tag = "Untagged") {
		var go = Obj (name, tag);
		go.isPrefab = true;
		return go;
	}

	protected static T Add<T> (GameObject go, Action<T> set = null) where T : Component, new () {
		var c = go.AddComponent<T> ();
		set?.Invoke (c);
		return c;
	}

	protected static Collider Box (GameObject go, bool trigger = false, float size = 1) {
		// The collider is a cube with each side set to size.
		return Add<Collider> (go, c => { c.isTrigger = trigger; c.size = Vector3.one * size; });
	}

	protected static Text Label () { return Add<Text> (Obj ("Text")); }

	protected static Camera MainCamera (GameObject parent = null, float z = 0) {
		var go = Obj ("Main Camera", "MainCamera", 0, 0, z, parent);
		// EffectsOn needs these effect components on the camera tagged MainCamera.
		Add<Antialiasing> (go); Add<VignetteAndChromaticAberration> (go); Add<DepthOfFieldDeprecated> (go); Add<NoiseAndGrain> (go);
		return Add<Camera> (go);
	}

	/// <summary>
	/// Only NoiseAndGrain is checked, as the sign for all post-processing.
	/// </summary>
	protected static bool EffectsOn () { return Camera.main.GetComponent<NoiseAndGrain> ().enabled; }

	protected static void Near (Vector3 expected, Vector3 actual) {
		// Passes when the two points are less than 0.01 apart.
		Xunit.Assert.True (Vector3.Distance (expected, actual) < 0.01f, expected + " != " + actual);
	}

	protected static int Count (string tag) { return GameObject.FindGameObjectsWithTag (tag).Length; }

	/// <summary>Seeds the engine's Random so that its next Range(min, max) draws the wanted number.</summary>
	protected static void Draw (int min, int max, int wanted) {
		// Tries seeds from 0 upward; if wanted can never come up, the loop does not end.
		for (int seed = 0; ; seed++) {
			UnityEngine.Random.InitState (seed);
			if (UnityEngine.Random.Range (min, max) != wanted) continue;
			// Seeds again so that the caller's next Range call repeats the draw that matched.
			UnityEngine.Random.InitState (seed);
			return;
		}
	}

	internal static PlayerData Read (string file) {
		// File.OpenRead throws if the file has not been written yet.
		using var stream = File.OpenRead (Path.Combine (Application.persistentDataPath, file));
		return (PlayerData)new BinaryFormatter ().Deserialize (stream);
	}

	internal static void Write (string file, PlayerData data) {
		// File.Create replaces any existing file at this path.
		using var stream = File.Create (Path.Combine (Application.persistentDataPath, file));
		new BinaryFormatter ().Serialize (stream, data);
	}
}
