using UnityEngine;
using System.Collections;

/// <summary>
/// Chases and attacks the player through a NavMeshAgent and plays a repeating alarm sound.
/// </summary>
public class EnemyController : MonoBehaviour {

public EnemyAttack _enemyAttack;			// Function apply to effect attack and sound
public Animator _animator;					// Animator to animation attack
private NavMeshAgent _navAgent;			// Navmesh agent
private Transform _target;				// Player target
/// <summary>
/// Seconds between AI ticks; onAttak and _onSound count ticks, not seconds.
/// </summary>
public float refreshAiRate;		// Refresh point target (player)
public float detectPlayerDis;	// Distance to search player
public float attackDis;				// Distance to attack player
public float _alarmDamage;			// If stay aggressive to player
public float onAttak = 0;			// If stay aggressive to player
private bool _alarmBool = false;  	// start alarm bool to player
public int _onSound; 			// Alarm start enemy sound (how to player)
public int _onSoundMin = 5; 			// Alarm start minimum enemy sound 
public int _onSoundMax = 25; 			// Alarm start maximum enemy sound 
public int _xpPlayer; 			// Xp given to player for killing this enemy


	void Awake () {
		// Read navmesh and player
		_navAgent = GetComponent<NavMeshAgent>();
		// A Player-tagged object must exist at Awake.
		_target = GameObject.FindGameObjectWithTag ("Player").transform;

	}

	void Start () {

		// Call the pathfinding coroutine
		StartCoroutine(UpdatePath());

	}

	/// <summary>
	/// Runs until the player object is destroyed.
	/// </summary>
	IEnumerator UpdatePath(){

		// Do while if target not null
		while (_target != null) {

			// Distance to search player
			float dist = Vector3.Distance (transform.position, _target.transform.position);

			// If player is within distance to search
			if(dist < detectPlayerDis) {

				
				// Alarm with player
				if(_alarmBool == false) {
					// Reset sound number to call player
					_onSound = Random.Range(_onSoundMin, _onSoundMax);
				}


				// If player it see then follow to player
				// Find with target player to points
				_navAgent.SetDestination(_target.position);

				// If distance is short enought, atack!
				if(dist < attackDis) {

					// Actvate attack animation
					_animator.SetBool("Attack", true);
					// Stop and attack
					_animator.SetFloat("WalkSpeed", 0);
				}
				else {

					// Stop attack animation
					_animator.SetBool("Attack", false);
					// Follow to target player
					_animator.SetFloat("WalkSpeed", 1);
				}

				// If player already and attack or run after enemy
			}
			else if(onAttak > 0){
				// Find with target player to attack player
					_navAgent.SetDestination(_target.position);

					// Stop attack animation
					_animator.SetBool("Attack", false);
					// Follow to target player
					_animator.SetFloat("WalkSpeed", 1);
			}
			else {

				// if distance is small enought to songs close
				// Get points position actually
				_navAgent.SetDestination(transform.position );

				// Stop attack animation
				_animator.SetBool("Attack", false);
				// Stop to target player
				_animator.SetFloat("WalkSpeed", 0);

			}

			/*
			 * on attack baby
			 */
			if(onAttak > 0) {

						// Subtract to attack on player
						onAttak--;

			}

			/*
			 * max attac
			 */
			if(onAttak < 0) {

				onAttak = 0; 

			}


			// not 0 sound
			// Alarm player and end call player
			if(_onSound > 0 && _alarmBool == false) {

				// Set alarm bool to alarm
				_alarmBool = true;

				// Call alarm sound
				_enemyAttack.OnAlarmSound();
			}

			// if alarm is start, then stop
			if(_alarmBool == true) {

				// if 0 is max to call
				if(_onSound >= 0) {

				// Controller call to another soldaer
				_onSound--;

				}

				// If sound over
				if(_onSound < 0) {

					// Example: _onSound 5 plays the alarm, then counts 4..0..-1 over six ticks;
					// the next in-range tick rolls again, so the alarm repeats while the player
					// stays near.
					_onSound = 0;
					_alarmBool = false;

				}
			}

			 
			// Wait to process enemy to attack player and check points and distance
			yield return new WaitForSeconds(refreshAiRate);
		}
	
	}

	// Call Damage to enemy and start attackBool bool
	void OnDamage() {

		// For _alarmDamage ticks the enemy keeps chasing even beyond detectPlayerDis, e.g. 4 ticks
		// at 0.5 s is 2 s.
		onAttak = _alarmDamage;

		// Call damage sound
		_enemyAttack.OnDamageSound();

		if (_alarmBool == false)
		{
			// Max is exclusive: 5 and 25 give 5 to 24, so with the defaults damage also triggers
			// the alarm on the next tick.
			_onSound = (Random.Range(_onSoundMin, _onSoundMax));
		}
	}

	/// <summary>
	/// XP is added whenever this object is destroyed, by any cause.
	/// </summary>
	void OnDestroy() {
		
		// Add player xp to kill this enemy
		GameController.m_XP += _xpPlayer;
		
		
		
		// Stop update path
		StopCoroutine(UpdatePath());
	}
}
