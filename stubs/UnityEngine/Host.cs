// Stand-in for the Unity engine's application, input, time, audio and rendering state: not the
// engine. Nothing is shown or played; what the scripts set is kept for the host to read.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

public static class Time {
	public static float deltaTime { get; internal set; }
	public static float time => (float)Engine.now;
	public static float timeScale = 1f;
	public static float fixedDeltaTime = 0.02f;
}

public enum KeyCode { None = 0, Escape = 27, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, E = 101 }

public static class Input {
	static readonly HashSet<KeyCode> down = new HashSet<KeyCode> ();
	static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
	public static Vector3 mousePosition;

	/// <summary>Host: the key goes down in the next frame.</summary>
	public static void PressKey (KeyCode key) { down.Add (key); }
	/// <summary>Host: the axis has this value in the next frame.</summary>
	public static void SetAxis (string axisName, float value) { axes[axisName] = value; }
	internal static void Clear () { down.Clear (); axes.Clear (); }

	public static bool GetKeyDown (KeyCode key) { return down.Contains (key); }
	public static float GetAxisRaw (string axisName) { return axes.TryGetValue (axisName, out float v) ? v : 0f; }
}

public static class Application {
	static string dataPath;
	/// <summary>The folder that PERSISTENT_DATA_PATH names, else a fresh temporary one.</summary>
	public static string persistentDataPath {
		get => Directory.CreateDirectory (dataPath ??= Environment.GetEnvironmentVariable ("PERSISTENT_DATA_PATH") ?? Fresh ()).FullName;
		set => dataPath = value;
	}
	static string Fresh () { return Path.Combine (Path.GetTempPath (), "game-" + Guid.NewGuid ().ToString ("N")); }
	public static int loadedLevel { get; internal set; } = -1;
	public static string loadedLevelName { get; internal set; } = "";
	/// <summary>Host: Quit was called.</summary>
	public static bool quitRequested { get; private set; }

	internal static void Reset () {
		dataPath = Fresh ();
		loadedLevel = -1;
		loadedLevelName = "";
		quitRequested = false;
	}

	/// <summary>The registered scene replaces the current one at the end of the frame.</summary>
	public static void LoadLevel (int index) { Engine.nextLevel = index; }
	public static void LoadLevel (string name) { Engine.nextLevel = name; }
	public static void Quit () { quitRequested = true; }
}

public enum CursorLockMode { None, Locked }

public static class Cursor {
	public static CursorLockMode lockState;
	public static bool visible = true;
}

public static class Screen {
	public static bool fullScreen = true;
	public static int width = 1920, height = 1080;
	public static void SetResolution (int width, int height, bool fullscreen) {
		Screen.width = width;
		Screen.height = height;
		fullScreen = fullscreen;
	}
}

public static class QualitySettings {
	static int level = 5;
	public static void SetQualityLevel (int index) { level = index; }
	public static int GetQualityLevel () { return level; }
}

public static class Debug {
	public static void DrawRay (Vector3 start, Vector3 dir, Color color) { }
	public static void DrawLine (Vector3 start, Vector3 end, Color color) { }
	public static void LogError (object message) { Console.Error.WriteLine (message); }
}

public class AudioClip : Object { }
public class Sprite : Object { }
public class Material : Object { }
public class AnimationClip : Object { }

public static class AudioListener {
	public static float volume = 1f;
}

public class AudioSource : Behaviour {
	public float volume = 1f;
	/// <summary>Host: every clip played, in order.</summary>
	public static readonly List<AudioClip> played = new List<AudioClip> ();
	public void PlayOneShot (AudioClip clip, float volumeScale) { played.Add (clip); }
	public static void PlayClipAtPoint (AudioClip clip, Vector3 position) { played.Add (clip); }
}

public class Animation : Behaviour {
	/// <summary>Host: the name of the last clip played.</summary>
	public string playing;
	public void Play (string animation) { playing = animation; }
}

public class Animator : Behaviour {
	Dictionary<string, object> parameters = new Dictionary<string, object> ();
	public void SetBool (string name, bool value) { parameters[name] = value; }
	public void SetFloat (string name, float value) { parameters[name] = value; }
	public bool GetBool (string name) { return parameters.TryGetValue (name, out var v) && (bool)v; }
	public float GetFloat (string name) { return parameters.TryGetValue (name, out var v) ? (float)v : 0f; }
	protected internal override Object Clone () {
		var copy = (Animator)base.Clone ();
		copy.parameters = new Dictionary<string, object> (parameters);
		return copy;
	}
}

public class Renderer : Component {
	public Material sharedMaterial;
}

public class SpriteRenderer : Renderer {
	public Sprite sprite;
}

public class CanvasGroup : Behaviour {
	public float alpha = 1f;
}
}
