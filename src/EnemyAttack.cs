using UnityEngine;

/// <summary>
/// Spawns enemy shots and swaps sprites and sounds; every sound needs an AudioSource on this
/// object.
/// </summary>
public class EnemyAttack : MonoBehaviour {

public int enemyDamage; 				// The damage inflicted by each bullet.
public GameObject projectile_Emitter;			// Where Projectile rise
public GameObject projectile;				// Ray attack
public GameObject enemyController;		// Anim to use on enemy controller 
public bool standAnim;				// Use stand Sprite
public Sprite sprStand;               		// First Sprite for animation
public Sprite sprWalk;	                   		// Second Sprire for animation
public Sprite sprAttack;					// Third Sprite for animation
public AudioClip _alarmSound; 			// Alarm enemy sound (how to player)
public AudioClip _attackSound; 			// Attack enemy sound
public AudioClip _woundSound; 			// Wound enemy sound

	void onAttack ()
	{
	
	// The projectile prefab needs an EnemyProjAttack component, and ignoring the controller's
	// collider keeps the shot from hitting its own enemy at spawn.
	GameObject Proj = Instantiate(projectile, projectile_Emitter.transform.position, projectile_Emitter.transform.rotation) as GameObject;
	EnemyProjAttack projAttack = Proj.GetComponent("EnemyProjAttack") as EnemyProjAttack;
	// Damage comes from this enemy, not from the projectile prefab.
	projAttack.hitDamge = enemyDamage;
	// Ignore enemy and projetile collide
	Physics.IgnoreCollision(Proj.GetComponent<Collider>(), enemyController.GetComponent<Collider>()); 
	}

	void spriteStand()
	{
		gameObject.GetComponent<SpriteRenderer> ().sprite = sprStand; 			// Set enemy sprite animation	
	}

	void spriteStandWalk()
	{
		// Without standAnim the current sprite is left unchanged.
		if (standAnim == true)
		gameObject.GetComponent<SpriteRenderer> ().sprite = sprWalk;			// Set enemy sprite animation		
	}
	
	void spriteWalk()
	{
		gameObject.GetComponent<SpriteRenderer> ().sprite = sprWalk; 			// Set enemy sprite animation		
	}

	void spriteAttack()
	{
		gameObject.GetComponent<SpriteRenderer> ().sprite = sprAttack;			// Set enemy sprite animation

		if (_attackSound)							// Play attack sound if it has one
			GetComponent<AudioSource>().PlayOneShot(_attackSound, 1.0f);
	}

	public void OnAlarmSound()						// Play alarm sound if it has one (Enemy to see player)
	{
		
		if (_alarmSound)							
			GetComponent<AudioSource>().PlayOneShot(_alarmSound, 1.0f);
	}

	public void OnDamageSound()						// Play wound sound if it has one (Enemy is damaged)
	{
		
		if (_woundSound)							
			GetComponent<AudioSource>().PlayOneShot(_woundSound, 1.0f);
	}
}
