/*
 * A door that can be locked by any of three colored keys and otherwise opens and shuts each time
 * it is used. Start shows the lock through _text and a colored material. UseObject first spends
 * keys from GameController's static counters to clear the lock flags, and only a later call on an
 * unlocked door plays the open or close animation and sound. The private close flag blocks each
 * toggle until a one-second coroutine flips it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DoorActivate : MonoBehaviour {

	public AnimationClip animOpen;
	public AnimationClip animClose;
	private bool open;
	public bool _needKeyBlue;
	public bool _needKeyGreen;
	public bool _needKeyRed;
	public AudioClip soundOpen;
	public AudioClip soundClose;
	public AudioClip keyOpen;
	public string _text;
	public string _animOpenName;
	public string _animCloseName;
	private Renderer rend;
	public Material _doorMat;
	public Material _blueMat;
	public Material _greenMat;
	public Material _redMat;

	public bool _doorOpen;
	
	private bool close = true;
	
	// Use this for initialization
	void Start () {
		rend = GetComponent<Renderer>();
		// If several key flags are set, each later block overwrites the earlier one, so red's text
		// and material win.
		if (_needKeyBlue) {
			_text = "Need a Blue Key";
			rend.sharedMaterial = _blueMat;
		}
		if (_needKeyGreen) {
			_text = "Need a Green Key";
			rend.sharedMaterial = _greenMat;
		}
		if (_needKeyRed) {
			_text = "Need a Red Key";
			rend.sharedMaterial = _redMat;
		}
	}

	void UseObject () {
		// Unlocking only clears flags and swaps the material; the door does not open in the same
		// call.
		if (_needKeyBlue || _needKeyGreen || _needKeyRed) {
			if (GameController.KeyBlue > 0 && _needKeyBlue) {
				GameController.KeyBlue -= 1;
				_needKeyBlue = false;
				_text = "Door";
				rend.sharedMaterial = _doorMat;
				AudioSource.PlayClipAtPoint(keyOpen, transform.position);
			}
			if (GameController.KeyGreen > 0 && _needKeyGreen) {
				GameController.KeyGreen -= 1;
				_needKeyGreen = false;
				_text = "Door";
				rend.sharedMaterial = _doorMat;
				AudioSource.PlayClipAtPoint(keyOpen, transform.position);
			}
			if (GameController.KeyRed > 0 && _needKeyRed) {
				GameController.KeyRed -= 1;
				_needKeyRed = false;
				_text = "Door";
				rend.sharedMaterial = _doorMat;
				AudioSource.PlayClipAtPoint(keyOpen, transform.position);
			}
		} else {
			// Both checks run in one call. Right after opening, close is still true for a second,
			// so the close check fails and the door cannot open and shut in the same call; any use
			// during that second does nothing.
			if (!open && close) {
				GetComponent<Animation> ().Play (_animOpenName);
				GetComponent<AudioSource>().PlayOneShot(soundOpen, 1);
				open = true;
				_doorOpen = true;
				StartCoroutine(OpenDoor());
			}
			if (open && !close) {
				GetComponent<Animation> ().Play (_animCloseName);
				GetComponent<AudioSource>().PlayOneShot(soundClose, 1);
				open = false;
				_doorOpen = false;
				StartCoroutine(CloseDoor());
			}
		}
	}

	IEnumerator OpenDoor () {
		yield return new WaitForSeconds (1);
		close = false;
	}
	
	IEnumerator CloseDoor () {
		yield return new WaitForSeconds (1);
		close = true;
	}
}
