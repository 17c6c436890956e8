/*
 * Exercises the main menu controller, the intro fade and the pause menu by loading the scenes
 * registered in the constructor and then checking save files, engine settings and UI state. A
 * scene change asked for by a call shows up only after an Engine.Frame, so every check on the
 * loaded level follows at least one frame. Save and config files are read back with the Read and
 * Write helpers from SceneTest.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1, 2, 3 and 6: the main menu, its options, the intro fade and the pause menu.</summary>
public class MenuTests : SceneTest {
	MainMenuController menu;

	/// <summary>
	/// Builds the objects that MainMenuController expects and wires each of its fields, so the menu
	/// can run with no scene file.
	/// </summary>
	void BuildMenu () {
		MainCamera ();
		menu = Add<MainMenuController> (Obj ("Menu"), m => {
			m.mainMenu = Obj ("Main").transform;
			m.optionsMenu = Obj ("Options").transform;
			m.newGameButton = Obj ("Confirm").transform;
			m.soundSlider = Add<Slider> (Obj ("Sound"));
			m.musicSlider = Add<Slider> (Obj ("Music"));
			m.contButton = Add<Button> (Obj ("Continue"));
			m.textEffectsObject = Label ().gameObject;
			m.textFullscreenObject = Label ().gameObject;
			m.m_musicObject = Add<AudioSource> (Obj ("Music source")).gameObject;
		});
	}

	/// <summary>
	/// Loads level 0 through the scene builder registered below, then steps two frames before any
	/// assertion looks at the menu.
	/// </summary>
	void StartMenu () {
		Application.LoadLevel ("MainMenu");
		Engine.Frame ();
		Engine.Frame ();
	}

	/// <summary>
	/// Maps level indices to names and builders; index 3 ("Open") is where a new game lands and
	/// index 2 is what the Continue test expects.
	/// </summary>
	public MenuTests () {
		Engine.Register (0, "MainMenu", BuildMenu);
		Engine.Register (1, "Level1", () => { });
		Engine.Register (2, "Level2", () => { });
		Engine.Register (3, "Open", () => { });
	}

	[Fact]
	public void NewGameWritesTheSaveAndContinueLoadsItsLevel () {
		StartMenu ();
		// With no save on disk yet, Continue starts out disabled.
		Assert.False (menu.contButton.interactable);
		menu.NewGameButton (true);
		Engine.Frame ();
		Assert.Equal ("Open", Application.loadedLevelName);
		var save = Read ("SaveGame.dat");
		// The first new game writes these starting values: map level 1, level 0, no experience,
		// health 100, magic 25 and 50.
		Assert.Equal ((1, 0, 0, 100, 25, 50), (save.m_MapLevel, save.m_Level, save.m_Exp, save.m_Health, save.Magic1, save.Magic2));

		StartMenu ();
		Assert.True (menu.contButton.interactable);
		// Now that a save exists, New Game opens the confirm panel and does not load a level.
		menu.NewGameButton (true);
		Assert.True (menu.newGameButton.gameObject.activeSelf);
		Assert.False (menu.mainMenu.gameObject.activeSelf);
		menu.NewGameButton (false);
		Assert.False (menu.newGameButton.gameObject.activeSelf);
		Assert.True (menu.mainMenu.gameObject.activeSelf);
		// Declining leaves the menu in place, so a frame later the loaded level is still MainMenu.
		Engine.Frame ();
		Assert.Equal ("MainMenu", Application.loadedLevelName);

		// Continue should load the level stored in the save, here index 2.
		Write ("SaveGame.dat", new PlayerData { m_MapLevel = 2 });
		menu.ContinueGame ();
		Engine.Frame ();
		Assert.Equal (2, Application.loadedLevel);
		menu.ExitGame ();
		Assert.True (Application.quitRequested);
	}

	[Fact]
	public void OptionsAreAppliedSavedOnCloseAndReadOnTheNextStart () {
		StartMenu ();
		var config = Read ("SaveConfig.dat");
		// The first start writes default options: effects and fullscreen on, both volumes 0.5.
		Assert.Equal ((1, 1, 0.5f, 0.5f), (config.m_effects10, config.m_fullscreen10, config.m_Volume, config.m_Music));
		Assert.True (EffectsOn ());
		Assert.Equal ("Post-Processing: On", menu.textEffectsObject.GetComponent<Text> ().text);
		Assert.Equal ("Fullscreen: On", menu.textFullscreenObject.GetComponent<Text> ().text);

		menu.OptionsMenu (true);
		Assert.True (menu.optionsMenu.gameObject.activeSelf);
		Assert.False (menu.mainMenu.gameObject.activeSelf);
		menu.AudioVolume (0.3f);
		menu.MusicVolume (0.2f);
		menu.Effects ();
		menu.Fullscreen ();
		Assert.Equal (0.3f, AudioListener.volume);
		Assert.Equal (0.2f, menu.m_musicObject.GetComponent<AudioSource> ().volume);
		Assert.False (EffectsOn ());
		Assert.False (Screen.fullScreen);
		menu.OptionsMenu (false);
		Assert.False (menu.optionsMenu.gameObject.activeSelf);
		config = Read ("SaveConfig.dat");
		// The config is written when options close, so toggling effects and fullscreen off stores
		// 0 for both flags.
		Assert.Equal ((0, 0, 0.3f, 0.2f), (config.m_effects10, config.m_fullscreen10, config.m_Volume, config.m_Music));

		StartMenu ();
		Assert.Equal (0.3f, menu.soundSlider.value);
		Assert.Equal (0.2f, menu.musicSlider.value);
		Assert.False (EffectsOn ());
		Assert.Equal ("Post-Processing: Off", menu.textEffectsObject.GetComponent<Text> ().text);
		Assert.Equal ("Fullscreen: Off", menu.textFullscreenObject.GetComponent<Text> ().text);

		// Each quality button sets a fixed level: high 5, medium 3, low 0.
		menu.HighQuality ();
		Assert.Equal (5, QualitySettings.GetQualityLevel ());
		menu.MediumQuality ();
		Assert.Equal (3, QualitySettings.GetQualityLevel ());
		menu.LowQuality ();
		Assert.Equal (0, QualitySettings.GetQualityLevel ());
	}

	[Fact]
	public void IntroFadeDarkensThenLoadsTheLevel () {
		var image = Add<Image> (Obj ("Fade"), i => i.color = new Color (0, 0, 0, 0));
		// A fade with AllTime 120 and TimeSpeed 1 that should load Level1 once it has fully
		// darkened.
		Add<FadeToBlack> (Obj ("Intro"), f => { f.AllTime = 120; f.TimeSpeed = 1; f.m_levelName = "Level1"; f.ImageRend = image; });
		Engine.Run (0.4f);
		Assert.Equal (0f, image.color.a);
		Engine.Run (0.8f);
		// At 0.8 s the alpha is about 0.4, and no level has loaded yet.
		Assert.InRange (image.color.a, 0.39f, 0.41f);
		Assert.Equal (-1, Application.loadedLevel);
		Engine.Run (1.22f);
		Assert.Equal ("Level1", Application.loadedLevelName);
	}

	[Fact]
	public void EscapePausesAndResumesAndTheMenuSavesReloadsAndQuits () {
		// Turns the effects flag on before the pause menu starts, so the camera effects begin
		// enabled.
		GameController.m_effects10 = 1;
		MainCamera ();
		var pause = Add<PauseMenu2> (Obj ("Pause"), p => { p.mainMenu = Obj ("Menu").transform; p.textEffectsObject = Label ().gameObject; });
		Engine.Frame ();
		Assert.True (EffectsOn ());

		Input.PressKey (KeyCode.Escape);
		Engine.Frame ();
		// The time is taken after the pausing frame; with timeScale at 0, the next frame must not
		// advance it.
		float time = Time.time;
		Engine.Frame ();
		Assert.Equal ((0f, true, CursorLockMode.None, true), (Time.timeScale, pause.mainMenu.gameObject.activeSelf, Cursor.lockState, Cursor.visible));
		Assert.Equal (time, Time.time);

		pause.Effects ();
		Assert.False (EffectsOn ());
		// The pause menu's label wraps with a newline, unlike the main menu's.
		Assert.Equal ("Post-\nProcessing: Off", pause.textEffectsObject.GetComponent<Text> ().text);
		Input.PressKey (KeyCode.Escape);
		Engine.Frame ();
		Assert.Equal ((1f, false, CursorLockMode.Locked, false), (Time.timeScale, pause.mainMenu.gameObject.activeSelf, Cursor.lockState, Cursor.visible));
		// Resuming writes the config, so the effects change made while paused is saved.
		Assert.Equal (0, Read ("SaveConfig.dat").m_effects10);

		pause.MainMenu ("MainMenu");
		Engine.Frame ();
		Assert.Equal ("MainMenu", Application.loadedLevelName);
		// A fresh pause menu is built in the reloaded MainMenu scene so that restart and quit can
		// be tested there.
		var again = Add<PauseMenu2> (Obj ("Pause"), p => { p.mainMenu = Obj ("Menu").transform; p.textEffectsObject = Label ().gameObject; });
		Engine.Frame ();
		again.restartScene ();
		Engine.Frame ();
		Assert.Equal (0, Application.loadedLevel);
		// Restarting reloads level 0, and the old Pause object is gone.
		Assert.Null (GameObject.Find ("Pause"));
		again.ExitGame ();
		Assert.True (Application.quitRequested);
	}
}
