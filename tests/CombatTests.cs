using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 7, 8, 9, 11 to 15: pickups, doors, shots, explosions, destructibles and enemies,
/// with movement and contacts from the stand-in's physics and navigation.</summary>
public class CombatTests : SceneTest {
	readonly AudioClip alarm = new AudioClip (), wound = new AudioClip (), attackSound = new AudioClip ();

	static GameObject Player (float z = 0, float x = 0) {
		var player = Obj ("Player", "Player", x, 0, z);
		Box (player);
		MainCamera (player, z);
		Camera.main.transform.position = player.transform.position;
		return player;
	}

	EnemyController Enemy (float x = 0, float z = 0) {
		var root = Obj ("Enemy", "Enemy", x, 0, z);
		Box (root, true);
		Add<NavMeshAgent> (root).speed = 5;
		Add<DestructableObject> (root).hitPoints = 10;
		var sprite = Obj ("Sprite", "Untagged", x, 0, z, root);
		Add<AudioSource> (sprite);
		var attack = Add<EnemyAttack> (sprite, a => { a._alarmSound = alarm; a._woundSound = wound; a._attackSound = attackSound; a.enemyController = root; });
		var animator = Add<Animator> (sprite);
		// The controller refreshes its AI every 0.1 s. The tests expect chasing inside
		// detectPlayerDis 10, attacking inside attackDis 2, and _xpPlayer 7 going to m_XP when the
		// enemy is removed.
		return Add<EnemyController> (root, e => {
			(e._enemyAttack, e._animator, e.refreshAiRate, e.detectPlayerDis, e.attackDis, e._alarmDamage, e._xpPlayer) = (attack, animator, 0.1f, 10, 2, 4, 7);
		});
	}

	static DoorActivate Door (float z, bool needKeyBlue = false) {
		var door = Obj ("Door", "Door", 0, 0, z);
		Box (door);
		Add<Renderer> (door);
		Add<Animation> (door);
		Add<AudioSource> (door);
		return Add<DoorActivate> (door, d => {
			(d._needKeyBlue, d._text, d._animOpenName, d._animCloseName) = (needKeyBlue, "Door", "Open", "Close");
			(d._doorMat, d._blueMat, d.soundOpen, d.soundClose, d.keyOpen) = (new Material (), new Material (), new AudioClip (), new AudioClip (), new AudioClip ());
		});
	}

	[Fact]
	public void PickupsAreTakenOnceByThePlayer () {
		var sound = new AudioClip ();
		GameObject Pickup (int type, float x, int count = 0) {
			var pickup = Obj ("Pickup", "Pickup", x);
			Box (pickup, true);
			Add<PlayerPickupObject> (pickup, p => { (p.m_tipe, p.m_count, p.sound) = (type, count, sound); });
			return pickup;
		}
		var heal = Pickup (0, 0);
		for (int type = 1; type <= 5; type++) Pickup (type, 2 * type, 5 + type);
		var player = Obj ("Player", "Player", -2);
		Box (player);
		// At 10 per second for 1.5 s the player goes from x -2 to 13, across the heal at x 0 and
		// types 1 to 5 at x 2 to 10.
		Add<Rigidbody> (player).velocity = new Vector3 (10, 0, 0);
		Engine.Run (1.5f);
		Assert.Equal ((31, 57), (GameController.Magic1, GameController.Magic2));
		Assert.Equal ((1, 1, 1), (GameController.KeyBlue, GameController.KeyGreen, GameController.KeyRed));
		Assert.Equal (5, AudioSource.played.FindAll (c => c == sound).Count);
		// There are five clips, but health stays at 100 and the heal pickup survives, so a heal is
		// not taken at full health.
		Assert.Equal (100, GameController.m_Health);
		Assert.True (heal);

		GameController.m_Health = 50;
		// Two players overlap the heal in the same frame, yet health goes only from 50 to 75 and
		// the pickup is removed, so it is taken once.
		Box (Obj ("Player", "Player", 0));
		Box (Obj ("Player", "Player", 0));
		Engine.Frame ();
		Assert.Equal (75, GameController.m_Health);
		Assert.False (heal);
	}

	[Fact]
	public void ThePlayersRaySeesDoorsAndEUnlocksOpensAndClosesThem () {
		var player = Player ();
		var info = Label ();
		Add<PlayerRaycast> (player, r => r.textinfoObject = info.gameObject);
		var door = Door (5, needKeyBlue: true);
		void Use (float wait) { Input.PressKey (KeyCode.E); Engine.Frame (); Engine.Run (wait); }
		Engine.Frame ();
		Engine.Frame ();
		Assert.Equal ("Need a Blue Key", info.text);
		Assert.Same (door._blueMat, door.GetComponent<Renderer> ().sharedMaterial);
		Use (0);
		Assert.Equal ("Need a Blue Key", info.text);

		GameController.KeyBlue = 1;
		// With the key, E spends it, swaps to _doorMat and plays keyOpen but starts no animation;
		// opening needs another press.
		Use (0);
		Assert.Equal ((0, "Door"), (GameController.KeyBlue, info.text));
		Assert.Same (door._doorMat, door.GetComponent<Renderer> ().sharedMaterial);
		Assert.Contains (door.keyOpen, AudioSource.played);
		Assert.Null (door.GetComponent<Animation> ().playing);
		Use (0.5f);
		Assert.Equal ("Open", door.GetComponent<Animation> ().playing);
		Assert.Contains (door.soundOpen, AudioSource.played);
		// A press 0.5 s after opening leaves the door Open, while a press after a further 0.6 s
		// closes it, so E is ignored for a while after each move.
		Use (0.6f);
		Assert.Equal ("Open", door.GetComponent<Animation> ().playing);
		Use (0);
		Assert.Equal ("Close", door.GetComponent<Animation> ().playing);
		Assert.Contains (door.soundClose, AudioSource.played);
		Engine.Run (1f);
		Input.PressKey (KeyCode.E);
		Engine.Frame (0.01f);
		Assert.Equal ("Open", door.GetComponent<Animation> ().playing);

		// A 90 degree yaw points the ray along +x, away from the door at z 5, and the label falls
		// back to a single space.
		Camera.main.transform.rotation = Quaternion.Euler (0, 90, 0);
		Engine.Frame ();
		Assert.Equal (" ", info.text);
	}

	[Fact]
	public void AnEnemyOpensAClosedDoorAndLeavesAnOpenOneOpen () {
		var enemy = Obj ("Enemy", "Enemy", 0, 0, 3);
		Box (enemy, true);
		Add<EnemyDoorDetected> (enemy);
		var agent = Add<NavMeshAgent> (enemy);
		var door = Door (5);
		agent.SetDestination (new Vector3 (0, 0, 5));
		Engine.Run (0.5f);
		Assert.Equal ("Open", door.GetComponent<Animation> ().playing);

		agent.SetDestination (new Vector3 (0, 0, 2));
		Engine.Run (1.5f);
		agent.SetDestination (new Vector3 (0, 0, 5));
		Engine.Run (1f);
		Assert.Equal ("Open", door.GetComponent<Animation> ().playing);

		GameController.KeyBlue = 1;
		var locked = Door (-5, needKeyBlue: true);
		agent.SetDestination (new Vector3 (0, 0, -5));
		// At the default 3.5 per second the agent covers 10.5 units in 3 s, which is enough for
		// the 10 from z 5 to the locked door at z -5. The key count stays 1 and the door stays
		// locked.
		Engine.Run (3f);
		Assert.Equal ((1, true), (GameController.KeyBlue, locked._needKeyBlue));
	}

	[Fact]
	public void PlayerShotsDamageEnemiesAndDestructiblesAndEndOnAnythingElse () {
		Player (-30);
		var enemy = Enemy (0, 5);
		var crate = Obj ("Crate", "DestrObj", 5, 0, 10);
		Box (crate);
		var crateLife = Add<DestructableObject> (crate, d => d.hitPoints = 10);
		Box (Obj ("Wall", "Untagged", -5, 0, 10));
		(GameController.m_W1Dm, GameController.m_W2Dm) = (3, 5);
		var hitSound = new AudioClip ();
		var shot = Prefab ("Shot", "Shot");
		Box (shot, true, 0.2f);
		Add<Rigidbody> (shot);
		var attack = Add<PlayerProjAttack> (shot, p => { (p._speed, p._hitSound, p.deadReplacement) = (1000, hitSound, Prefab ("Spark", "Effect")); });
		void Fire (int type, float yaw) { attack._tipeAttack = type; Object.Instantiate (shot, new Vector3 (0, 0, 10), Quaternion.Euler (0, yaw, 0)); }

		Engine.Frame ();
		Object.Instantiate (shot, new Vector3 (0, 0, 2), Quaternion.identity);
		// From z 2 the shot meets the enemy at z 5, so 10 hit points become 7, the 3 of m_W1Dm.
		// onAttak is then expected between 1 and 4, and the wound clip plays.
		Engine.Run (0.3f);
		Assert.Equal (7, enemy.GetComponent<DestructableObject> ().hitPoints);
		Assert.InRange (enemy.onAttak, 1, 4);
		Assert.Contains (wound, AudioSource.played);
		// Fired from z 10 at yaw 90, the shot goes along +x into the crate at x 5. Type 1 takes
		// m_W2Dm, so 10 - 5 = 5; it leaves the enemy alone and spawns no spark. At yaw -90 it hits
		// the untagged wall instead.
		Fire (1, 90);
		Engine.Run (0.4f);
		Assert.Equal (5, crateLife.hitPoints);
		Assert.Equal (7, enemy.GetComponent<DestructableObject> ().hitPoints);
		Assert.Equal (0, Count ("Effect"));
		Fire (0, -90);
		Engine.Run (0.4f);
		Assert.Equal (1, Count ("Effect"));
		Assert.Contains (hitSound, AudioSource.played);
		Assert.Equal (0, Count ("Shot"));

		// Along +z from z 10 the shot hits nothing. It is still alive after 4.8 s and gone by 5.1
		// s, so it expires on a timer between the two.
		Fire (0, 0);
		Engine.Run (4.8f);
		Assert.Equal (1, Count ("Shot"));
		Engine.Run (0.3f);
		Assert.Equal (0, Count ("Shot"));
	}

	[Fact]
	public void GrenadesExplodeOnContactOrInTimeAndDamageFallsOffWithDistance () {
		Player (0, -30);
		var boom = new AudioClip ();
		var explosion = Prefab ("Explosion", "Explosion");
		Add<ExplosionAdvanced> (explosion, e => { (e.explosionRadius, e.explosionTimeout) = (5, 2); });
		var grenade = Prefab ("Grenade", "Grenade");
		Box (grenade, size: 0.3f);
		Add<Rigidbody> (grenade);
		Add<ContactExplosion> (grenade, g => { (g._speed, g.m_time, g.dieSound, g.deadReplacement) = (500, 3, boom, explosion); });
		Box (Obj ("Wall", "Untagged", 0, 0, 30));
		Engine.Frame ();
		Object.Instantiate (grenade, new Vector3 (0, 0, 20), Quaternion.identity);
		Object.Instantiate (grenade, new Vector3 (0, 0, -20), Quaternion.Euler (0, 180, 0));
		// Both outcomes fit 10 units per second. The forward grenade meets the wall at z 30 within
		// 1.2 s, and the backward one has gone 30 units to z -50 when m_time's 3 s run out.
		Engine.Run (1.2f);
		Assert.Equal ((1, 1), (Count ("Grenade"), Count ("Explosion")));
		Assert.InRange (GameObject.FindGameObjectWithTag ("Explosion").transform.position.z, 29, 29.5f);
		Assert.Contains (boom, AudioSource.played);
		Engine.Run (2f);
		// Only one explosion exists at 3.2 s, because the first one has passed its 2 s
		// explosionTimeout while the second has just appeared.
		Assert.Equal ((0, 1), (Count ("Grenade"), Count ("Explosion")));
		Assert.InRange (GameObject.FindGameObjectWithTag ("Explosion").transform.position.z, -50.5f, -49.5f);

		Engine.Run (2f);
		var enemy = Enemy (0, 0);
		DestructableObject Crate (string tag, float x) { var c = Obj ("Crate", tag, x); Box (c); return Add<DestructableObject> (c, d => d.hitPoints = 10); }
		var (near, far, plain) = (Crate ("DestrObj", 2.5f), Crate ("DestrObj", 6), Crate ("Untagged", 1));
		Engine.Frame ();
		Object.Instantiate (explosion, Vector3.zero, Quaternion.identity);
		Engine.Run (0.1f);
		// With the explosion at the origin and a radius of 5, the enemy there loses 3 and the
		// DestrObj crate at x 2.5 loses 2. The crate at x 6 loses nothing, and so does the
		// untagged crate at x 1 even though it is nearest.
		Assert.Equal ((7f, 8f, 10f, 10f), (enemy.GetComponent<DestructableObject> ().hitPoints, near.hitPoints, far.hitPoints, plain.hitPoints));
		Assert.InRange (enemy.onAttak, 1, 4);
		Engine.Run (2f);
		Assert.Equal (0, Count ("Explosion"));
	}

	[Fact]
	public void DestructiblesTakeDamageAndBreakOnce () {
		var crate = Obj ("Crate", "DestrObj");
		Add<AudioSource> (crate);
		var life = Add<DestructableObject> (crate, d => {
			d.hitPoints = 10;
			d.projectile_Emitter = Obj ("Emitter", "Untagged", 0, 1, 0, crate);
			(d.attackReplacement, d.deadReplacement) = (Prefab ("Chip", "Chip"), new[] { Prefab ("Debris", "Debris"), Prefab ("Debris", "Debris") });
			(d.attackSound, d.dieSound) = (new AudioClip (), new AudioClip ());
		});
		Engine.Frame ();
		crate.SendMessage ("ApplyDamage", 4f);
		Engine.Frame ();
		Assert.Equal (6, life.hitPoints);
		Assert.Contains (life.attackSound, AudioSource.played);
		Assert.Equal (new Vector3 (0, 1, 0), GameObject.FindGameObjectWithTag ("Chip").transform.position);
		// Two hits of 6 in one frame take the crate past 0. It breaks once, giving just the two
		// Debris of deadReplacement, and is gone after the frame.
		crate.SendMessage ("ApplyDamage", 6f);
		crate.SendMessage ("ApplyDamage", 6f);
		Engine.Frame ();
		Assert.False (crate);
		Assert.Contains (life.dieSound, AudioSource.played);
		Assert.Equal ((2, 2), (Count ("Debris"), Count ("Chip")));
	}

	[Fact]
	public void EnemiesStandChaseAttackAndGiveXpWhenRemoved () {
		var player = Player (20);
		var enemy = Enemy ();
		var animator = enemy._animator;
		Engine.Run (0.5f);
		Assert.Equal ((false, 0f), (animator.GetBool ("Attack"), animator.GetFloat ("WalkSpeed")));
		Assert.Equal (Vector3.zero, enemy.transform.position);
		Assert.DoesNotContain (alarm, AudioSource.played);

		// At z 8 the player is inside 10, so the enemy plays the alarm and chases. At speed 5 it
		// covers at most 1.5 in 0.3 s, hence the range of 0.5 to 2.
		player.transform.position = new Vector3 (0, 0, 8);
		Engine.Run (0.3f);
		Assert.Equal ((false, 1f), (animator.GetBool ("Attack"), animator.GetFloat ("WalkSpeed")));
		Assert.InRange (enemy.transform.position.z, 0.5f, 2f);
		Assert.Contains (alarm, AudioSource.played);
		Engine.Run (1.5f);
		Assert.Equal ((true, 0f), (animator.GetBool ("Attack"), animator.GetFloat ("WalkSpeed")));

		player.transform.position = new Vector3 (0, 0, 40);
		Engine.Run (0.2f);
		Assert.Equal (0f, animator.GetFloat ("WalkSpeed"));
		// OnDamage plays the wound clip at once and sets the enemy walking for less than 0.7 s,
		// although the player is out of range.
		enemy.gameObject.SendMessage ("OnDamage");
		Assert.Contains (wound, AudioSource.played);
		Engine.Run (0.2f);
		Assert.Equal (1f, animator.GetFloat ("WalkSpeed"));
		Engine.Run (0.5f);
		Assert.Equal (0f, animator.GetFloat ("WalkSpeed"));

		Object.Destroy (enemy.gameObject);
		Engine.Frame ();
		Assert.Equal (7, GameController.m_XP);
	}

	[Fact]
	public void EnemyShotsFlyAtTheCameraAndHurtThePlayerThroughTheOverlay () {
		Player (10);
		var overlay = Add<CanvasGroup> (Obj ("Overlay"));
		Add<PlayerDamage> (overlay.gameObject);
		var enemy = Enemy ();
		var attack = enemy._enemyAttack;
		var shot = Prefab ("Fireball", "Shot");
		Box (shot, true, 0.3f);
		Add<Rigidbody> (shot);
		Add<EnemyProjAttack> (shot, p => { (p.projecShell, p._speed) = (true, 500); });
		(attack.enemyDamage, attack.projectile, attack.projectile_Emitter) = (15, shot, Obj ("Emitter", "Untagged", 0, 0, 0.3f, enemy.gameObject));
		(attack.sprStand, attack.sprWalk, attack.sprAttack) = (new Sprite (), new Sprite (), new Sprite ());
		var sprite = Add<SpriteRenderer> (attack.gameObject);
		Engine.Frame ();

		// spriteAttack shows sprAttack. onAttack plays the attack clip and launches the fireball
		// from the emitter, and the fireball must reach the player 10 units away within 1.1 s.
		attack.gameObject.SendMessage ("spriteAttack");
		attack.gameObject.SendMessage ("onAttack");
		Assert.Same (attack.sprAttack, sprite.sprite);
		Assert.Contains (attackSound, AudioSource.played);
		Engine.Run (1.1f);
		// One hit of enemyDamage 15 takes health from 100 to 85 and ends the shot. PlayerDamage's
		// overlay alpha then reads 0.3 to 0.5 and fades to about 0 over the next second.
		Assert.Equal (85, GameController.m_Health);
		Assert.InRange (overlay.alpha, 0.3f, 0.5f);
		Assert.Equal (0, Count ("Shot"));
		Engine.Run (1f);
		Assert.InRange (overlay.alpha, -0.01f, 0f);

		attack.gameObject.SendMessage ("spriteStand");
		Assert.Same (attack.sprStand, sprite.sprite);
		attack.gameObject.SendMessage ("spriteStandWalk");
		Assert.Same (attack.sprStand, sprite.sprite);
		attack.gameObject.SendMessage ("spriteWalk");
		Assert.Same (attack.sprWalk, sprite.sprite);
	}
}
