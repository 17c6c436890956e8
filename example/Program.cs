// The host's part, as the engine would play it: registers the scenes, built in code from the
// scripts with blank placeholder art, then plays one session as a player would and prints what the
// scripts compute.
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

static class Program {
	static MainMenuController menu;
	static GameController hud;
	static GameObject player, enemy;
	static DoorActivate door;
	static Text info, pauseText;
	static PauseMenu2 pause;
	static GameObject shot;

	/// <summary>
	/// Places the object at (x, 0, z) in world coordinates. The position is set after parenting,
	/// and the stub's position setter turns it into an offset from the parent, so a child given its
	/// parent's x and z sits exactly on the parent.
	/// </summary>
	static GameObject Obj (string name, string tag = "Untagged", float x = 0, float z = 0, GameObject parent = null) {
		var go = new GameObject (name) { tag = tag };
		go.transform.SetParent (parent?.transform);
		go.transform.position = new Vector3 (x, 0, z);
		return go;
	}

	/// <summary>
	/// The set callback fills the script's fields right after the component is added. The stub
	/// engine calls Awake and Start only in the next frame, so these values are in place before
	/// either runs.
	/// </summary>
	static T Add<T> (GameObject go, Action<T> set = null) where T : Component, new () {
		var c = go.AddComponent<T> ();
		set?.Invoke (c);
		return c;
	}

	/// <summary>
	/// Vector3.one * size gives an equal edge on all three axes: size 0.3 makes a 0.3 by 0.3 by 0.3
	/// box.
	/// </summary>
	static Collider Box (GameObject go, bool trigger = false, float size = 1) {
		return Add<Collider> (go, c => { c.isTrigger = trigger; c.size = Vector3.one * size; });
	}

	static GameObject Label () { return Add<Text> (Obj ("Text")).gameObject; }

	/// <summary>
	/// The MainCamera tag lets Level find this camera again with FindGameObjectWithTag when it
	/// hangs the weapon emitter under it.
	/// </summary>
	static void Camera (GameObject parent = null) {
		var go = Obj ("Main Camera", "MainCamera", 0, 0, parent);
		Add<Camera> (go); Add<Antialiasing> (go); Add<VignetteAndChromaticAberration> (go); Add<DepthOfFieldDeprecated> (go); Add<NoiseAndGrain> (go);
	}

	static void MainMenu () {
		Camera ();
		menu = Add<MainMenuController> (Obj ("Menu"), m => {
			(m.mainMenu, m.optionsMenu, m.newGameButton) = (Obj ("Main").transform, Obj ("Options").transform, Obj ("Confirm").transform);
			(m.soundSlider, m.musicSlider, m.contButton) = (Add<Slider> (Obj ("Sound")), Add<Slider> (Obj ("Music")), Add<Button> (Obj ("Continue")));
			(m.textEffectsObject, m.textFullscreenObject) = (Label (), Label ());
			m.m_musicObject = Add<AudioSource> (Obj ("Music")).gameObject;
		});
	}

	static void Intro () {
		Add<FadeToBlack> (Obj ("Intro"), f => {
			(f.AllTime, f.TimeSpeed, f.m_levelName) = (150, 1, "Level1");
			// The black image starts with alpha 0; Main prints its alpha after 1.5 s of the intro.
			f.ImageRend = Add<Image> (Obj ("Black"), i => i.color = new Color (0, 0, 0, 0));
		});
	}

	/// <summary>
	/// Every map gets the player, camera, HUD, damage overlay and pause menu. Only map 1 gets past
	/// the check below to add the key, door, enemy, shots and portal.
	/// </summary>
	static void Level (int map) {
		player = Obj ("Player", "Player");
		Box (player);
		Add<Rigidbody> (player);
		Camera (player);
		// The camera found by tag is the one just added under the player, because loading removes
		// the old scene's objects before build runs. The emitter lands 0.8 ahead on z and, as a
		// grandchild of the player, turns with it; Main relies on this when it aims the shot.
		Obj ("Weapon emitter", "Untagged", 0, 0.8f, GameObject.FindGameObjectWithTag ("MainCamera"));
		info = Add<Text> (Obj ("Info"));
		Add<PlayerRaycast> (player, r => r.textinfoObject = info.gameObject);
		Add<PlayerWeaponSelect> (player, w => {
			(w._W1, w._W2, w._W3, w.spriteRenderer) = (Obj ("W1"), Obj ("W2"), Obj ("W3"), Add<Image> (Obj ("Weapon icon")));
			(w.spriteW1, w.spriteW2, w.spriteW3) = (new Sprite { name = "W1" }, new Sprite { name = "W2" }, new Sprite { name = "W3" });
		});
		hud = Add<GameController> (Obj ("Game"), g => {
			(g.audioSlider, g.healthBar, g.xpBar) = (Add<Slider> (Obj ("Volume")), Add<Slider> (Obj ("Health")), Add<Slider> (Obj ("XP")));
			(g.textHPObject, g.textW1Object, g.textW2Object, g.textLevelObject, g.textLevelUpObject) = (Label (), Label (), Label (), Label (), Label ());
			(g._spriteKeyBlue, g._spriteKeyGreen, g._spriteKeyRed) = (Add<Image> (Obj ("Blue")), Add<Image> (Obj ("Green")), Add<Image> (Obj ("Red")));
			(g.spriteKeyBlue0, g.spriteKeyBlue1) = (new Sprite { name = "no blue key" }, new Sprite { name = "blue key" });
			(g.spriteKeyGreen0, g.spriteKeyGreen1, g.spriteKeyRed0, g.spriteKeyRed1) = (new Sprite (), new Sprite (), new Sprite (), new Sprite ());
		});
		Add<PlayerDamage> (Add<CanvasGroup> (Obj ("Damage overlay")).gameObject);
		pauseText = Add<Text> (Obj ("Effects text"));
		pause = Add<PauseMenu2> (Obj ("Pause"), p => (p.mainMenu, p.textEffectsObject) = (Obj ("Pause menu").transform, pauseText.gameObject));
		if (map != 1) return;

		// The key is a trigger box 3 units ahead of the player's start on z; m_tipe 3 is passed as
		// it stands.
		Box (Add<PlayerPickupObject> (Obj ("Blue key", "Untagged", 0, 3), k => k.m_tipe = 3).gameObject, true);
		var doorObject = Obj ("Door", "Door", 0, 8);
		// The door stands at z 8 with a box of edge 2.
		Box (doorObject, size: 2);
		Add<Renderer> (doorObject);
		Add<Animation> (doorObject);
		Add<AudioSource> (doorObject);
		door = Add<DoorActivate> (doorObject, d => {
			(d._needKeyBlue, d._text, d._animOpenName, d._animCloseName) = (true, "Door", "DoorOpen", "DoorClose");
			(d._doorMat, d._blueMat) = (new Material { name = "door" }, new Material { name = "blue door" });
		});

		var fireball = Obj ("Fireball", "Untagged");
		// As a prefab, the fireball stays out of the scene: inScene is false for it, so it gets no
		// frames and Find never returns it. Copies from Instantiate don't carry the flag, so only
		// they take part.
		fireball.isPrefab = true;
		Box (fireball, true, 0.3f);
		Add<Rigidbody> (fireball);
		Add<EnemyProjAttack> (fireball, p => (p.projecShell, p._speed) = (true, 300));
		// Seen from the player's start at the origin, the enemy at (6, 0, 5) is sqrt (61), about
		// 7.8 units away; from (0, 0, 6) it would be sqrt (37), about 6.1.
		enemy = Obj ("Skeleton", "Enemy", 6, 5);
		Box (enemy, true);
		Add<NavMeshAgent> (enemy).speed = 0.5f;
		Add<DestructableObject> (enemy, d => (d.hitPoints, d.deadReplacement) = (2, new GameObject[0]));
		Add<EnemyDoorDetected> (enemy);
		var sprite = Obj ("Sprite", "Untagged", 6, 5, enemy);
		Add<SpriteRenderer> (sprite);
		Add<AudioSource> (sprite);
		// The attack script sits on the sprite child, which also gets the Animator below, so
		// Play's messages reach this script.
		var attack = Add<EnemyAttack> (sprite, a => {
			(a.enemyDamage, a.projectile, a.enemyController) = (12, fireball, enemy);
			a.projectile_Emitter = Obj ("Emitter", "Untagged", 6, 5, enemy);
		});
		Add<EnemyController> (enemy, e => {
			(e._enemyAttack, e._animator, e.refreshAiRate) = (attack, Add<Animator> (sprite), 0.25f);
			(e.detectPlayerDis, e.attackDis, e._alarmDamage, e._xpPlayer) = (7, 4, 4, 15);
		});

		// Main instantiates this prefab itself at the weapon emitter, instead of using a player
		// weapon script.
		shot = Obj ("Player shot", "Untagged");
		shot.isPrefab = true;
		Box (shot, true, 0.2f);
		Add<Rigidbody> (shot);
		Add<PlayerProjAttack> (shot, p => p._speed = 1000);
		// The portal is a trigger at z 12; Main's last walk keeps going until the scene changes.
		Box (Add<Portal> (Obj ("Portal", "Untagged", 0, 12)).gameObject, true);
	}

	/// <summary>Runs frames; while an enemy's Animator plays "Attack", its animation events fire each second.</summary>
	static void Play (float seconds) {
		// Each pass runs one 0.02 s frame, so Play (0.02f) runs one frame and Play (0.04f) runs
		// two.
		for (float t = 0; t < seconds; t += 0.02f) {
			// Time.time is scaled game time. Past 120 s, every waiting loop in Main ends with this
			// exception instead of spinning forever.
			if (Time.time > 120) throw new TimeoutException ("the session did not reach its next step");
			Engine.Frame ();
			// A destroyed enemy reads as false, so after the player's shot no component lookup is
			// tried.
			var animator = enemy ? enemy.GetComponent<EnemyController> ()._animator : null;
			// Time.time * 50 counts 0.02 s steps, so the check is true once per whole second. At
			// 3.00 s it gives 150, and 150 % 50 is 0; at 3.02 s it gives 151, which fails.
			if (animator && animator.GetBool ("Attack") && Math.Round (Time.time * 50) % 50 == 0) {
				// The receiver is the sprite object. Under the default RequireReceiver, the stub
				// logs an error if no script there has the method.
				animator.gameObject.SendMessage ("spriteAttack");
				animator.gameObject.SendMessage ("onAttack");
			}
		}
	}

	static void Walk (float speed, float seconds) {
		// Velocity is set along world +z only. It is reset afterwards so the player doesn't keep
		// drifting through later Play calls.
		player.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, speed);
		Play (seconds);
		player.GetComponent<Rigidbody> ().velocity = Vector3.zero;
	}

	static void Press (KeyCode key) {
		// The stub keeps the key down only through the next frame, which clears input at its end;
		// Play (0.02f) runs exactly that frame.
		Input.PressKey (key);
		Play (0.02f);
	}

	static string Hud () {
		string Text (GameObject o) => o.GetComponent<Text> ().text;
		// Replacing newlines keeps each HUD report on one console line.
		return "HP " + Text (hud.textHPObject) + ", " + Text (hud.textLevelObject) + ", ammo " + Text (hud.textW1Object) + "/" + Text (hud.textW2Object)
			+ ", blue key: " + hud._spriteKeyBlue.sprite.name + ", level-up text: '" + Text (hud.textLevelUpObject).Replace ("\n", " ") + "'";
	}

	static string Save () {
		// File.OpenRead throws FileNotFoundException when no save exists, so call this only after
		// a step that should have written one.
		using var file = File.OpenRead (Application.persistentDataPath + "/SaveGame.dat");
		var data = (PlayerData)new BinaryFormatter ().Deserialize (file);
		return "map " + data.m_MapLevel + ", level " + data.m_Level + ", exp " + data.m_Exp + ", health " + data.m_Health + ", magic " + data.Magic1 + "/" + data.Magic2;
	}

	static void Main () {
		// Each scene is registered under both its index and its name, so LoadLevel works with
		// either; scene 4 builds nothing.
		Engine.Register (0, "MainMenu", MainMenu);
		Engine.Register (1, "Level1", () => Level (1));
		Engine.Register (2, "Level2", () => Level (2));
		Engine.Register (3, "Open", Intro);
		Engine.Register (4, "xEnd", () => { });
		Console.WriteLine ("persistentDataPath: " + Application.persistentDataPath);
		// The session starts with no save. File.Delete ignores a missing file, and the
		// persistentDataPath getter creates the folder first.
		File.Delete (Application.persistentDataPath + "/SaveGame.dat");

		// LoadLevel only queues the scene: the next frame builds it at its end, and the frame
		// after runs its Awake and Start, hence two frames.
		Application.LoadLevel (0);
		Play (0.04f);
		Console.WriteLine ("[" + Application.loadedLevelName + "] Continue interactable: " + menu.contButton.interactable + "; " + menu.textEffectsObject.GetComponent<Text> ().text);
		menu.NewGameButton (true);
		Play (0.02f);
		Console.WriteLine ("New Game -> scene '" + Application.loadedLevelName + "', save: " + Save ());
		// Find returns the first live object named Black, and only Intro builds one.
		var black = GameObject.Find ("Black").GetComponent<Image> ();
		Play (1.5f);
		Console.WriteLine ("[" + Application.loadedLevelName + "] fade alpha " + black.color.a.ToString ("F2"));
		while (Application.loadedLevel != 1) Play (0.02f);
		// The loop above ends right after the frame that built level 1, so these two frames run
		// its scripts' Awake, Start and first updates.
		Play (0.04f);
		Console.WriteLine ("[" + Application.loadedLevelName + "] " + Hud ());

		// If the velocity carries over unchanged, 5 units/s for 0.8 s covers 4 units, past the key
		// at z 3; the next 0.4 s adds 2 more, up to z 6, just short of the door.
		Walk (5, 0.8f);
		Console.WriteLine ("Walked onto the key: keys blue " + GameController.KeyBlue + "; " + Hud ());
		Walk (5, 0.4f);
		Console.WriteLine ("Looking at the door: '" + info.text + "'");
		Press (KeyCode.E);
		Play (0.04f);
		Console.WriteLine ("E: '" + info.text + "', keys blue " + GameController.KeyBlue + ", door material " + door.GetComponent<Renderer> ().sharedMaterial.name);
		Press (KeyCode.E);
		Console.WriteLine ("E: door animation " + door.GetComponent<Animation> ().playing);

		var animator = enemy.GetComponent<EnemyController> ()._animator;
		Play (0.6f);
		Console.WriteLine ("Enemy detects the player: WalkSpeed " + animator.GetFloat ("WalkSpeed") + ", at " + enemy.transform.position);
		while (!animator.GetBool ("Attack")) Play (0.02f);
		Console.WriteLine ("Enemy attacks: Attack " + animator.GetBool ("Attack") + ", at " + enemy.transform.position);
		while (GameController.m_Health == 100) Play (0.02f);
		Console.WriteLine ("Enemy shot hit: health " + GameController.m_Health + ", overlay alpha " + PlayerDamage.alfaFade.ToString ("F2") + "; " + Hud ());

		var emitter = GameObject.Find ("Weapon emitter").transform;
		// Turning the player also turns the camera and its emitter, so the shot below starts aimed
		// at the enemy.
		player.transform.rotation = Quaternion.LookRotation (enemy.transform.position - player.transform.position);
		// The copy is made without the prefab flag, so it joins the scene and starts moving from
		// the next frame.
		UnityEngine.Object.Instantiate (shot, emitter.position, emitter.rotation);
		Play (0.2f);
		// !enemy is true once the skeleton has been destroyed.
		Console.WriteLine ("Player's shot: enemy removed " + !enemy + ", player level " + GameController.m_Level + "; " + Hud ());

		Press (KeyCode.Escape);
		Console.WriteLine ("Escape: timeScale " + Time.timeScale + ", pause menu shown " + pause.mainMenu.gameObject.activeSelf + ", cursor " + Cursor.lockState);
		Press (KeyCode.Escape);
		Console.WriteLine ("Escape: timeScale " + Time.timeScale + ", pause menu shown " + pause.mainMenu.gameObject.activeSelf + ", cursor " + Cursor.lockState);

		// The player faces +z again before the loop below walks it in 0.1 s steps towards the
		// portal at z 12. The loop runs until the loaded scene is no longer 1, or until Play's 120
		// s limit throws.
		player.transform.rotation = Quaternion.identity;
		while (Application.loadedLevel == 1) Walk (5, 0.1f);
		Console.WriteLine ("Portal: save " + Save ());
		Play (0.04f);
		Console.WriteLine ("[" + Application.loadedLevelName + "] map level " + GameController.m_MapLevel + "; " + Hud ());
	}
}
