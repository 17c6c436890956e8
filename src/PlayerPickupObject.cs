/*
 * Pickup item. When a Player-tagged collider enters the trigger, the effect chosen by m_tipe is
 * applied to GameController's statics, a sound plays and the item is removed. Types 1 and 2 add
 * m_count to Magic1 or Magic2, and types 3 to 5 add one key each.
 */
using UnityEngine;

public class PlayerPickupObject : MonoBehaviour {



	public int m_tipe;
	public int m_count;
	public AudioClip sound;

	/// <summary>
	/// Stops a second trigger in the same frame from granting the item twice, since Destroy only
	/// takes effect after the frame.
	/// </summary>
	private bool used = false;

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Player" && used == false && m_tipe == 0) {
			// A health item stays in place when health is already at the maximum; otherwise it
			// adds a quarter of the maximum.
			if (GameController.m_Health < GameController.m_HealthMax)
			{
			used = true;
			GameController.m_Health += Mathf.RoundToInt(GameController.m_HealthMax/4);
			objDestroy ();
			
			}
		}
		if (col.gameObject.tag == "Player" && used == false && m_tipe == 1) {
			used = true;			
			GameController.Magic1 += m_count;
			objDestroy ();			
		}
		if (col.gameObject.tag == "Player" && used == false && m_tipe == 2) {
			used = true;			
			GameController.Magic2 += m_count;
			objDestroy ();			
		}
		if (col.gameObject.tag == "Player" && used == false && m_tipe == 3) {
			used = true;			
			GameController.KeyBlue ++;
			objDestroy ();			
		}
		if (col.gameObject.tag == "Player" && used == false && m_tipe == 4) {
			used = true;			
			GameController.KeyGreen ++;
			objDestroy ();			
		}
		if (col.gameObject.tag == "Player" && used == false && m_tipe == 5) {
			used = true;			
			GameController.KeyRed ++;
			objDestroy ();			
		}
	}
	
	void objDestroy ()
	{
		if (sound) {
			// PlayClipAtPoint is used because this object is destroyed right after, which would
			// cut off a source attached to it.
			AudioSource.PlayClipAtPoint (sound, transform.position);
		}		

		Destroy (gameObject);
		}
	
}
