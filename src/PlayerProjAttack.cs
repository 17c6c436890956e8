/*
 * Player projectile. It is pushed once by a forward force and destroys itself after _time seconds
 * if it hits nothing. On its first trigger contact it damages an enemy or destructible object with
 * the weapon damage chosen by _tipeAttack; any other contact plays a hit sound and spawns
 * deadReplacement.
 */
using UnityEngine;

public class PlayerProjAttack : MonoBehaviour {

	public GameObject deadReplacement;
	public int _tipeAttack;
	public float _speed;
	public float _time = 5f;
	
	public AudioClip _hitSound;

	private bool used = false;

	void Start () {		
		Invoke("Destruct", _time);
		Rigidbody rb = transform.GetComponent<Rigidbody>();
		// The force is applied once with the default force mode, so _speed acts as a force, not a
		// velocity.
		rb.AddForce(transform.forward * _speed);
	}

	void OnTriggerEnter(Collider col)
	{
		// Setting used here keeps the fallback block below from running, so enemy and DestrObj
		// hits get no hit sound and no replacement.
		if (col.gameObject.tag == "Enemy" && used == false) {
			used = true;			
			if(_tipeAttack == 0)
			{
			col.SendMessageUpwards ("ApplyDamage", GameController.m_W1Dm, SendMessageOptions.DontRequireReceiver);
			// Enemies also get OnDamage, while DestrObj targets only get ApplyDamage.
			// DontRequireReceiver lets targets without these methods be hit without an error.
			col.SendMessageUpwards ("OnDamage", SendMessageOptions.DontRequireReceiver);	
			}
			if(_tipeAttack == 1)
			{
			col.SendMessageUpwards ("ApplyDamage", GameController.m_W2Dm, SendMessageOptions.DontRequireReceiver);
			col.SendMessageUpwards ("OnDamage", SendMessageOptions.DontRequireReceiver);	
			}
			Destroy (gameObject);			
		}

		if (col.gameObject.tag == "DestrObj" && used == false) {
			used = true;			
			if(_tipeAttack == 0)
			{
			col.SendMessageUpwards ("ApplyDamage", GameController.m_W1Dm, SendMessageOptions.DontRequireReceiver);
			}
			if(_tipeAttack == 1)
			{
			col.SendMessageUpwards ("ApplyDamage", GameController.m_W2Dm, SendMessageOptions.DontRequireReceiver);
			}
			Destroy (gameObject);		
		}

		if (used == false) {
				used = true;		
			if(_hitSound)
			{
			AudioSource.PlayClipAtPoint (_hitSound, transform.position);
			}			
			if(deadReplacement)
			{				
				Instantiate (deadReplacement, transform.position, transform.rotation);
			}	
			Destroy(gameObject);
		}
	}
	void Destruct()
	{
		Destroy(gameObject);
	}
}
