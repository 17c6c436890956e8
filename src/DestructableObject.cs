using UnityEngine;

public class DestructableObject : MonoBehaviour {

	public GameObject projectile_Emitter;	// Position emitter projectile attack
	public float hitPoints = 100.0f;		// Push to dead replacement only if hitPoints is 0 or less then 0
	public GameObject attackReplacement;	// game object instantiate on public attack
	public GameObject[] deadReplacement;	// game objects to instantiate on destruction
	public AudioClip attackSound;			// Sound to play when this object is attacked
	public AudioClip dieSound;				// Sound to play when this object dies
	
	// Private function for this script
	void ApplyDamage(float damage)	// Called from attackObject, in per gun script
	{
		// Once at zero, further hits are ignored, so debris spawns only once.
		if (hitPoints <= 0)
		    return;
		hitPoints -= damage;
		if (hitPoints <= 0)	
		    Destruct ();
		
		if (attackSound)					// Play attack sound if it has one
			GetComponent<AudioSource>().PlayOneShot(attackSound, 1.0f);
		
		// Needs projectile_Emitter set whenever attackReplacement is assigned; this also runs on
		// the killing hit.
		if (attackReplacement)	// Instantiate and push object attack replacement
		{
			Instantiate(attackReplacement, projectile_Emitter.transform.position, projectile_Emitter.transform.rotation);	

		}
		
	}
	// Private function start function in published function ApllyDmage
	void Destruct()		// remove object and play object sound on destruct
	{
		
			// Destroy is deferred to frame end, so the sound and debris below still run.
			Destroy(gameObject);
		if (dieSound)					// Play die sound if it has one
			AudioSource.PlayClipAtPoint(dieSound, transform.position);
		
		// Instantiate all objects to deadReplacement
		for(int i = 0; i < deadReplacement.Length; i++)
		{
			// Will search all objects in array and push 
			Instantiate(deadReplacement[i], transform.position, transform.rotation);		
		}
		
	}

}
