using UnityEngine;

public class EnemyProjAttack : MonoBehaviour {

	public GameObject deadReplacement;
	public int _tipeAttack;
	public int hitDamge;
	private bool used;
	public bool projecShell;
	public float _speed;
	public float _time = 5f;
	public AudioClip _attackSound;
	public AudioClip _hitSound;
	
	// Use this for initialization
	void Start () {
		Invoke ("Destruct", _time);
		if (projecShell) {
			Transform target = GameObject.FindGameObjectWithTag("MainCamera").transform;
			transform.LookAt (target);
			Rigidbody rigidbody = transform.GetComponent<Rigidbody>();
			rigidbody.AddForce (transform.forward * _speed);
		}
	}
	
	void OnTriggerEnter (Collider col) {
		// Only the first contact counts; `used` stops a second trigger in the same frame from
		// dealing damage or spawning debris twice before Destroy takes effect.
		if (col.gameObject.tag == "Player" && !used) {
			used = true;
			if (_tipeAttack == 0) {
				GameController.m_Health -= hitDamge;
				PlayerDamage.alfaFade += 0.5f;
			}
			if (_hitSound) {
				AudioSource.PlayClipAtPoint (_hitSound, transform.position);
			}
			Destroy (gameObject);
		}
		// Any other trigger contact ends the shot through Destruct; a player hit has already set
		// `used`, so it spawns no deadReplacement.
		if (!used) {
			used = true;
			Destruct();
		}
	}

	void Destruct(){
		Destroy (gameObject);
		if (deadReplacement) {
			Instantiate (deadReplacement, transform.position, transform.rotation);
		}
	}
}
