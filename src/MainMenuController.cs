/*
 * Runs the main menu. Awake loads the display and audio options from SaveConfig.dat in the
 * persistent data folder, or writes a default file when none exists. It also enables Continue only
 * when SaveGame.dat is present. Start then applies the loaded flags through the same toggle
 * methods the option buttons call, so the saved state and the button labels match. Closing the
 * options panel writes the settings back, and starting or continuing a game goes through
 * SaveGame.dat before a scene load, with PlayerData as the one serialized shape for both files.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour {

	public Transform mainMenu;
	public Transform optionsMenu;	
	public Transform newGameButton;
	public Slider soundSlider;
	public Slider musicSlider;
	public Button contButton;
	/// <summary>
	/// Map level read from SaveGame.dat by ContinueGame and used as a scene build index.
	/// </summary>
	private int menuMapLevel;
	public GameObject textEffectsObject;
	private Text Effects_text;
	public GameObject textFullscreenObject;
	private Text Fullscreen_text;

	//Efekty
	private int m_fullscreen10 = 1;
	private bool m_fullscreen = true;

	/// <summary>
	/// Saved flags use 1 for on and 0 for off, and the bool beside each flag is the live state that
	/// the toggle methods flip.
	/// </summary>
	private int m_effects10 = 1;
	private bool m_effects = true;
	public GameObject m_musicObject;
	/// <summary>
	/// These are static, so they keep their values after this menu is gone; Awake overwrites them
	/// from the file when it exists.
	/// </summary>
	public static float m_Volume = 0.5f;
	public static float m_Music = 0.5f;

	void Awake()
	{
		if (File.Exists (Application.persistentDataPath + "/SaveConfig.dat")) 
		{
			BinaryFormatter bf = new BinaryFormatter ();
			FileStream file = File.Open (Application.persistentDataPath + "/SaveConfig.dat", FileMode.Open);
			// The cast assumes the file holds a serialized PlayerData.
			PlayerData data = (PlayerData)bf.Deserialize (file);
			file.Close ();

			m_effects10 = data.m_effects10;
			m_fullscreen10 = data.m_fullscreen10;
			m_Volume = data.m_Volume;
			m_Music = data.m_Music;

			// The sliders are set after the statics so their shown position matches the loaded
			// volumes.
			soundSlider.value = m_Volume;
			musicSlider.value = m_Music;
		} else {
			BinaryFormatter bf = new BinaryFormatter ();
			FileStream file = File.Create (Application.persistentDataPath + "/SaveConfig.dat");
			PlayerData data = new PlayerData ();						

			// Both options default to on. The statics are not changed in this branch, so the
			// sliders show their current values, which are 0.5 unless changed earlier in the
			// session.
			data.m_effects10 = 1;
			data.m_fullscreen10 = 1;
			data.m_Volume = 0.5f;
			data.m_Music = 0.5f;

			bf.Serialize (file, data);
			file.Close ();
			soundSlider.value = m_Volume;
			musicSlider.value = m_Music;
		}

		// Continue is only usable when a game save exists, because ContinueGame opens that file
		// without checking.
		if (File.Exists (Application.persistentDataPath + "/SaveGame.dat")) 
		{ 
			contButton.interactable = true;	
		}	
		else{
			contButton.interactable = false;
		}
	}

	void Start ()
	{		
		// Restores normal time, since PauseMenu2 sets it to 0 while paused, and frees the cursor
		// for the menu.
		Time.timeScale = 1;

		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;
		m_musicObject.GetComponent<AudioSource> ().volume = m_Music;

		Effects_text = textEffectsObject.GetComponent<Text> ();
		Fullscreen_text = textFullscreenObject.GetComponent<Text> ();

		// Each flag is set to the opposite of the saved value and then toggled, so the toggle
		// lands on the saved state and also sets the components and label. For example, a saved
		// effects value of 1 sets m_effects false, then Effects() turns the image effects on and
		// shows "Post-Processing: On". This must come after the Text lookups above.
		if (m_effects10 == 1) {
			m_effects = false;
			Effects ();
		} else {
			m_effects = true;
			Effects ();
		}

		if (m_fullscreen10 == 1) {			
			m_fullscreen = false;
			Fullscreen ();
		} else {
			m_fullscreen = true;
			Fullscreen ();
		}
	}
		
	/// <summary>
	/// Loads the scene whose build index is stored in the save.
	/// </summary>
	public void ContinueGame()
	{
		BinaryFormatter bf = new BinaryFormatter ();
		FileStream file = File.Open (Application.persistentDataPath + "/SaveGame.dat", FileMode.Open);
		PlayerData data = (PlayerData)bf.Deserialize (file);
		file.Close ();
		menuMapLevel = data.m_MapLevel;
		Application.LoadLevel (menuMapLevel);
	}

	/// <summary>
	/// With a save present, clicked true shows the newGameButton object in place of the main menu
	/// and false restores the main menu. Without a save, a new game starts at once.
	/// </summary>
	public void NewGameButton(bool clicked)
	{		
		if (File.Exists (Application.persistentDataPath + "/SaveGame.dat")) 
		{
		if (clicked == true) {
			newGameButton.gameObject.SetActive(clicked);
			mainMenu.gameObject.SetActive(false);
				} else {
			newGameButton.gameObject.SetActive(clicked);
			mainMenu.gameObject.SetActive(true);
				}
		}
		else
		{
		NewGame ();
		}
	}

	/// <summary>
	/// Creates or overwrites SaveGame.dat with the starting stats at map level 1, then loads the
	/// "Open" scene by name.
	/// </summary>
	public void NewGame()
	{
		BinaryFormatter bf = new BinaryFormatter ();
		FileStream file = File.Create (Application.persistentDataPath + "/SaveGame.dat");
		PlayerData data = new PlayerData ();
		data.m_MapLevel = 1;
		data.m_Level = 0;
		data.m_Exp = 0;
		data.m_Health = 100;
		data.Magic1 = 25;
		data.Magic2 = 50;
		bf.Serialize (file, data);
		file.Close ();
		Application.LoadLevel ("Open");
	}

	/// <summary>
	/// Listener volume scales all audio, while the music slider only sets the one AudioSource on
	/// m_musicObject.
	/// </summary>
	public void AudioVolume(float new_Volume)
	{
		m_Volume = new_Volume;
		AudioListener.volume = m_Volume;	
	}
	public void MusicVolume(float new_MVolume)
	{
		m_Music = new_MVolume;
		m_musicObject.GetComponent<AudioSource> ().volume = m_Music;
	}

	/// <summary>
	/// Converts the live bools back to 1/0 and rewrites the whole config file; fields not set here
	/// keep PlayerData's defaults.
	/// </summary>
	public void OptionSave()
	{
		//Efekty
		if (m_effects)
		{
			m_effects10 = 1;
		}
		if (!m_effects)
		{
			m_effects10 = 0;
		}
		//Fullscreen
		if (m_fullscreen) 
		{
			m_fullscreen10 = 1;
		}
		if (!m_fullscreen) 
		{
			m_fullscreen10 = 0;
		}
			BinaryFormatter bf = new BinaryFormatter ();
			FileStream file = File.Create (Application.persistentDataPath + "/SaveConfig.dat");
			PlayerData data = new PlayerData ();
			data.m_effects10 = m_effects10;
			data.m_fullscreen10 = m_fullscreen10;
			data.m_Volume = m_Volume;
			data.m_Music = m_Music;

			bf.Serialize (file, data);
			file.Close ();		
	}

	public void ExitGame()
	{
		Application.Quit();
	}

	/// <summary>
	/// Toggle that flips m_effects, enables or disables the four image effects on the main camera
	/// together, and updates the label. It needs all four components on Camera.main.
	/// </summary>
	public void Effects()
	{		
		if (m_effects) {	
			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Antialiasing>().enabled = false;
			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().enabled = false;
			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.DepthOfFieldDeprecated>().enabled = false;
			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.NoiseAndGrain>().enabled = false;
			m_effects = false;
			Effects_text.text="Post-Processing: Off";
		} else {
			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Antialiasing>().enabled = true;
			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().enabled = true;
			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.DepthOfFieldDeprecated>().enabled = true;
			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.NoiseAndGrain>().enabled = true;
			m_effects = true;
			Effects_text.text="Post-Processing: On";
		}
	}

	/// <summary>
	/// Toggle. Turning fullscreen off also switches to a 1280 by 720 window, while turning it on
	/// only sets fullscreen and keeps the current resolution.
	/// </summary>
	public void Fullscreen()
	{		
		if (m_fullscreen) {
			m_fullscreen = false;
			Screen.SetResolution (1280, 720, false);
			Fullscreen_text.text="Fullscreen: Off";
		} else {
			m_fullscreen = true;
			Screen.fullScreen = true;
			Fullscreen_text.text="Fullscreen: On";
		}
	}

	/// <summary>
	/// Closing the options panel is the point where settings are saved.
	/// </summary>
	public void OptionsMenu(bool clicked)
	{		
		if (clicked == true) {
			optionsMenu.gameObject.SetActive (clicked);
			mainMenu.gameObject.SetActive (false);
		} else {
			optionsMenu.gameObject.SetActive (clicked);
			mainMenu.gameObject.SetActive (true);
			OptionSave ();
			}
		}

	/// <summary>
	/// The arguments are indices into the project's quality level list, where 0 is the first entry.
	/// </summary>
	public void HighQuality()
	{
		QualitySettings.SetQualityLevel(5);
	}

	public void MediumQuality()
	{
		QualitySettings.SetQualityLevel(3);
	}

	public void LowQuality()
	{
		QualitySettings.SetQualityLevel(0);
	}
}

/// <summary>
/// Marked serializable so BinaryFormatter can write it. SaveGame.dat fills the progress fields and
/// SaveConfig.dat fills the option fields; any field a writer leaves unset keeps its initializer
/// value.
/// </summary>
[Serializable]
class PlayerData
{	
	public int m_Level;
	public int m_Exp;
	public float m_Volume = 0.5f;
	public float m_Music = 0.5f;
	public int m_effects10 = 1;
	public int m_fullscreen10 = 1;
	public int m_MapLevel = 1;
	public int m_Health = 100;
	public int Magic1 = 25;
	public int Magic2 = 50;
}
