/*
 * Switches among three weapon objects using GameController.weaponActive, which runs from 1 to 3.
 * Input sets the index and raises weaponChanger, and on the next frame the matching block
 * activates only that weapon and updates the HUD sprite. None of this runs while paused or after
 * game over.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerWeaponSelect : MonoBehaviour {

	public GameObject _W1;
	public GameObject _W2;
	public GameObject _W3;

	public Sprite spriteW1;
	public Sprite spriteW2;
	public Sprite spriteW3;
	public Image spriteRenderer;

	/// <summary>
	/// Set when the index changes and cleared once the change has been applied.
	/// </summary>
	private bool weaponChanger = false;

	// Use this for initialization
	void Start () {
		GameController.weaponActive = 1;
		_W1.SetActive(true);
		_W2.SetActive(false);
		_W3.SetActive(false);
		SpriteChange ();
	}
	
	// Update is called once per frame
	void Update () {
		if (!GameController.m_gameOver && !GameController.m_paused) {
					// These blocks come before input handling, so a key pressed this frame takes
					// effect one frame later. Reassigning weaponActive inside them leaves it
					// unchanged.
					if (weaponChanger == true && GameController.weaponActive == 1) {
							GameController.weaponActive = 1;
							_W1.SetActive (true);
							_W2.SetActive (false);
							_W3.SetActive (false);
							SpriteChange ();
							weaponChanger = false;
					}

					if (weaponChanger == true && GameController.weaponActive == 2) {
							GameController.weaponActive = 2;
							_W1.SetActive (false);
							_W2.SetActive (true);
							_W3.SetActive (false);
							SpriteChange ();
							weaponChanger = false;
					}

					if (weaponChanger == true && GameController.weaponActive == 3) {
							GameController.weaponActive = 3;
							_W1.SetActive (false);
							_W2.SetActive (false);
							_W3.SetActive (true);
							SpriteChange ();
							weaponChanger = false;
					}

					// Number keys pick a weapon directly, including the one already active.
					if (Input.GetKeyDown (KeyCode.Alpha1)) {
						GameController.weaponActive = 1;
						weaponChanger = true;
					}

					if (Input.GetKeyDown (KeyCode.Alpha2)) {
						GameController.weaponActive = 2;
						weaponChanger = true;
					}
					if (Input.GetKeyDown (KeyCode.Alpha3)) {
						GameController.weaponActive = 3;
						weaponChanger = true;
					}

		
					// Scrolling down moves to the next weapon and scrolling up to the previous
					// one, with no wrap-around: at 3, scrolling down does nothing.
					if (Input.GetAxisRaw ("Mouse ScrollWheel") < 0 && GameController.weaponActive < 3) {
							GameController.weaponActive++;
							weaponChanger = true;
					}
					if (Input.GetAxisRaw ("Mouse ScrollWheel") > 0 && GameController.weaponActive > 1) {
							GameController.weaponActive--;
							weaponChanger = true;
					}
		
					// Keeps the index within 1 to 3 for SpriteChange.
					if (GameController.weaponActive > 3)
							GameController.weaponActive = 3;
		
					if (GameController.weaponActive < 1)
							GameController.weaponActive = 1;

				} 
	}

	void SpriteChange()
	{
		if (GameController.weaponActive == 1) {
			// spriteRenderer is already an Image, so GetComponent returns the Image on the same
			// object.
			spriteRenderer.GetComponent<Image> ().sprite = spriteW1;
		}
		if (GameController.weaponActive == 2) {
			spriteRenderer.GetComponent<Image> ().sprite = spriteW2;
		}
		if (GameController.weaponActive == 3) {
			spriteRenderer.GetComponent<Image> ().sprite = spriteW3;
		}
	}
}
