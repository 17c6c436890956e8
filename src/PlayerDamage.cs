/*
 * Fades a CanvasGroup overlay. Other code can set the static alfaFade, and each frame it drops by
 * 0.01, so starting from 1 the overlay clears in about 100 frames; the value is then held within 0
 * to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerDamage : MonoBehaviour {

	public static float alfaFade;
	public float alfaFade1;

	// Use this for initialization
	void Start () {
		alfaFade = 0f;
		CanvasGroup canvasGroup = GetComponent<CanvasGroup> ();
		canvasGroup.alpha = alfaFade;
	}
	
	// Update is called once per frame
	void Update () {
		if (alfaFade != 0f) {
			alfaFade -= 0.01f;
			CanvasGroup canvasGroup = GetComponent<CanvasGroup> ();
			canvasGroup.alpha = alfaFade;
			// Mirrors the static value in an instance field.
			alfaFade1 = alfaFade;
		} 
		if (alfaFade >=1f) {
			alfaFade = 1f;
		}
		if (alfaFade <0f)
		{
			alfaFade=0;
		}
	}
		
}
