/*
 * Pushes the object forward once at start, then destroys it after m_time seconds or at its first
 * collision, whichever comes first, optionally playing dieSound and spawning deadReplacement where
 * it was.
 */
using UnityEngine;

public class ContactExplosion : MonoBehaviour {

public GameObject deadReplacement;
public AudioClip dieSound;
private bool m_contact = false;
public float m_time = 5.0f;
public float _speed;

	void Start () {
		Invoke("Destruct", m_time);
		Rigidbody rigidbody = transform.GetComponent<Rigidbody>();
		rigidbody.AddForce(transform.forward * _speed);
	}



	void OnCollisionEnter()
	{
		// Destroy waits until the frame ends, so this flag keeps further collisions in that frame
		// from spawning extra replacements.
		if(!m_contact)
		{
			Destruct();
			m_contact = true;

		}

	}

	void Destruct()
	{
		if (dieSound)
			AudioSource.PlayClipAtPoint(dieSound, transform.position);
		
		if (deadReplacement)
			Instantiate (deadReplacement, transform.position, transform.rotation);
		
		Destroy (gameObject);

	}


}
