/*
 * Checks the HUD and the level flow through save files and static GameController fields. Hud
 * builds a GameController wired to sliders, labels, key images and effect prefabs. Each test
 * writes or sets the saved state, steps frames or runs time, then reads the statics, the UI and
 * the files written back. Scene loads are checked through the indexes given to Engine.Register.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 4, 5, 10 and 18: the HUD and progression, game over, weapon select and level exits.</summary>
public class GameTests : SceneTest {
	static string Text (GameObject o) { return o.GetComponent<Text> ().text; }

	static GameController Hud () {
		return Add<GameController> (Obj ("Game"), g => {
			g.audioSlider = Add<Slider> (Obj ("Volume"));
			g.healthBar = Add<Slider> (Obj ("Health"));
			g.xpBar = Add<Slider> (Obj ("XP"));
			g.textHPObject = Label ().gameObject;
			g.textW1Object = Label ().gameObject;
			g.textW2Object = Label ().gameObject;
			g.textLevelObject = Label ().gameObject;
			g.textLevelUpObject = Label ().gameObject;
			g._spriteKeyBlue = Add<Image> (Obj ("Blue"));
			g._spriteKeyGreen = Add<Image> (Obj ("Green"));
			g._spriteKeyRed = Add<Image> (Obj ("Red"));
			g.spriteKeyBlue0 = new Sprite (); g.spriteKeyBlue1 = new Sprite ();
			g.spriteKeyGreen0 = new Sprite (); g.spriteKeyGreen1 = new Sprite ();
			g.spriteKeyRed0 = new Sprite (); g.spriteKeyRed1 = new Sprite ();
			g.levelUpObject = Prefab ("Level up", "Effect");
			g.GameOverObject = Prefab ("Game over", "Effect");
		});
	}

	[Fact]
	public void HudReadsTheSavesAndLevelsUpFromPendingXp () {
		Write ("SaveConfig.dat", new PlayerData { m_Volume = 0.7f });
		Write ("SaveGame.dat", new PlayerData { m_MapLevel = 2, m_Level = 2, m_Exp = 7, m_Health = 150, Magic1 = 30, Magic2 = 60 });
		var hud = Hud ();
		Engine.Frame ();
		// The saved health of 150 is cut to the level-2 maximum of 120.
		Assert.Equal ((2, 70, 120, 120), (GameController.m_MapLevel, GameController.m_ExpMax, GameController.m_HealthMax, GameController.m_Health));
		Assert.Equal ((2f, 2f, 4f), (GameController.m_W1Dm, GameController.m_W2Dm, GameController.m_W3Dm));
		Assert.Equal (0.7f, hud.audioSlider.value);
		Assert.Equal (("120/120", "Level 2", "30", "60"), (Text (hud.textHPObject), Text (hud.textLevelObject), Text (hud.textW1Object), Text (hud.textW2Object)));
		// The bars are percentages: 120 of 120 gives 100, and Exp 7 of ExpMax 70 gives 10.
		Assert.Equal ((100f, 10f), (hud.healthBar.value, hud.xpBar.value));
		Assert.Same (hud.spriteKeyBlue0, hud._spriteKeyBlue.sprite);

		GameController.KeyBlue = 1;
		GameController.m_Health = 50;
		GameController.m_XP = 100;
		Engine.Frame ();
		Assert.Same (hud.spriteKeyBlue1, hud._spriteKeyBlue.sprite);
		// Exp 7 plus the pending 100 XP makes 107. Passing ExpMax 70 gives level 3 with 37 left in
		// m_XP, raises the maximums to 100 XP and 130 health, and refills health from 50 to 130.
		Assert.Equal ((3, 0, 37, 100, 130), (GameController.m_Level, GameController.m_Exp, GameController.m_XP, GameController.m_ExpMax, GameController.m_Health));
		Assert.Equal ("Level Up!\n You reached Level 3", Text (hud.textLevelUpObject));
		Assert.Equal (1, Count ("Effect"));
		Engine.Frame ();
		// The 37 moves from m_XP into m_Exp one frame later.
		Assert.Equal ((37, 0), (GameController.m_Exp, GameController.m_XP));
		Engine.Run (3.2f);
		Assert.Equal (" ", Text (hud.textLevelUpObject));

		hud.AudioVolume (0.4f);
		Assert.Equal (0.4f, AudioListener.volume);
	}

	[Fact]
	public void HudRefusesASaveHoldingAnotherType () {
		using (var file = System.IO.File.Create (Application.persistentDataPath + "/SaveGame.dat"))
			new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter ().Serialize (file, new System.Collections.ArrayList ());
		Hud ();
		// Adding the component does not throw; the load, and with it the exception, comes on the
		// first frame.
		Assert.Throws<System.Runtime.Serialization.SerializationException> (() => Engine.Frame ());
	}

	[Fact]
	public void GameOverWritesARestartSaveAndReturnsToTheMenu () {
		// Index 0 is named MainMenu so that the return to the menu can be checked by name.
		Engine.Register (0, "MainMenu", () => { });
		var hud = Hud ();
		GameController.m_Level = 4;
		GameController.m_HealthMax = 140;
		GameController.m_Exp = 9;
		GameController.Magic1 = 3;
		GameController.Magic2 = 80;
		Engine.Frame ();
		GameController.m_Health = -5;
		Engine.Frame ();
		var text = hud.textLevelUpObject.GetComponent<Text> ();
		Assert.Equal (("\n\n\n\nGAME OVER", 24), (text.text, text.fontSize));
		Assert.Equal (Color.red, text.color);
		Assert.Equal ((0, 1f), (GameController.m_Health, PlayerDamage.alfaFade));
		var save = Read ("SaveGame.dat");
		// The restart save resets the map to 1 and Exp to 0, keeps level 4, health at the maximum
		// of 140 and Magic2, and lifts Magic1 from 3 to 25.
		Assert.Equal ((1, 4, 0, 140, 25, 80), (save.m_MapLevel, save.m_Level, save.m_Exp, save.m_Health, save.Magic1, save.Magic2));
		// No level is loaded by 2.9 s, and MainMenu is loaded by 3.1 s.
		Engine.Run (2.9f);
		Assert.Equal (-1, Application.loadedLevel);
		Engine.Run (0.2f);
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void KeysAndTheWheelSwitchWeaponsWithinOneToThree () {
		var select = Add<PlayerWeaponSelect> (Obj ("Weapons"), w => {
			w._W1 = Obj ("W1"); w._W2 = Obj ("W2"); w._W3 = Obj ("W3");
			w.spriteW1 = new Sprite (); w.spriteW2 = new Sprite (); w.spriteW3 = new Sprite ();
			w.spriteRenderer = Add<Image> (Obj ("Weapon icon"));
		});
		void Step (System.Action input) { input (); Engine.Frame (); Engine.Frame (); }
		Engine.Frame ();
		Assert.Equal ((true, false, false), (select._W1.activeSelf, select._W2.activeSelf, select._W3.activeSelf));
		Assert.Same (select.spriteW1, select.spriteRenderer.sprite);
		Step (() => Input.PressKey (KeyCode.Alpha3));
		Assert.Equal ((false, false, true), (select._W1.activeSelf, select._W2.activeSelf, select._W3.activeSelf));
		Assert.Same (select.spriteW3, select.spriteRenderer.sprite);
		// A negative wheel step at weapon 3 keeps 3, the top of the range, and a positive step
		// goes down to 2.
		Step (() => Input.SetAxis ("Mouse ScrollWheel", -1));
		Assert.Equal (3, GameController.weaponActive);
		Step (() => Input.SetAxis ("Mouse ScrollWheel", 1));
		Assert.Equal (2, GameController.weaponActive);
		Assert.True (select._W2.activeSelf);
		Assert.Same (select.spriteW2, select.spriteRenderer.sprite);

		// Alpha1 is ignored both while paused and at game over, so weapon 2 stays active.
		GameController.m_paused = true;
		Step (() => Input.PressKey (KeyCode.Alpha1));
		GameController.m_paused = false;
		GameController.m_gameOver = true;
		Step (() => Input.PressKey (KeyCode.Alpha1));
		Assert.Equal (2, GameController.weaponActive);
		Assert.True (select._W2.activeSelf);
	}

	[Fact]
	public void PortalsSaveProgressAndLoadTheNextLevel () {
		Engine.Register (2, "Level2", () => { });
		Engine.Register (9, "xEnd", () => { });
		(GameController.m_MapLevel, GameController.m_Level, GameController.m_Exp, GameController.m_Health) = (1, 3, 7, 90);
		(GameController.Magic1, GameController.Magic2) = (11, 22);
		var player = Obj ("Player", "Player", 0, 0, -3);
		Box (player);
		Add<Rigidbody> (player).velocity = new Vector3 (0, 0, 5);
		Box (Add<Portal> (Obj ("Portal")).gameObject, true);
		// Moving along +z at 5 per second from z -3, the player reaches the portal trigger within
		// 0.5 s. The save gets map 2 and keeps the statics set above.
		Engine.Run (0.5f);
		Assert.Equal (2, Application.loadedLevel);
		var save = Read ("SaveGame.dat");
		Assert.Equal ((2, 3, 7, 90, 11, 22), (save.m_MapLevel, save.m_Level, save.m_Exp, save.m_Health, save.Magic1, save.Magic2));

		Box (Obj ("Player", "Player"));
		Box (Add<PortalEnd> (Obj ("Portal end")).gameObject, true);
		// The end portal loads xEnd by name and saves map level 1 while keeping level 3.
		Engine.Run (0.1f);
		Assert.Equal ("xEnd", Application.loadedLevelName);
		Assert.Equal ((1, 3), (Read ("SaveGame.dat").m_MapLevel, Read ("SaveGame.dat").m_Level));
	}
}
