// Stand-in for the Unity engine's UI and the four standard camera effects: not the engine. They keep
// what is set; nothing is drawn.
using UnityEngine;

namespace UnityEngine.UI {
	public class Graphic : MonoBehaviour { public Color color = Color.white; }
	public class Text : Graphic { public string text = ""; public int fontSize = 14; }
	public class Image : Graphic { public Sprite sprite; }
	public class Slider : MonoBehaviour { public float value; }
	public class Button : MonoBehaviour { public bool interactable = true; }
}

namespace UnityStandardAssets.ImageEffects {
	public class Antialiasing : MonoBehaviour { }
	public class VignetteAndChromaticAberration : MonoBehaviour { }
	public class DepthOfFieldDeprecated : MonoBehaviour { }
	public class NoiseAndGrain : MonoBehaviour { }
}
