/*
 * Handles the in-game pause menu through the static flags on GameController. Each frame, Update
 * toggles m_paused on Escape and then either stops time and shows the menu, or calls Returntogame,
 * which resumes play, locks the cursor and writes SaveConfig.dat. Start clears the pause and
 * game-over state and applies the saved post-processing flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class PauseMenu2 : MonoBehaviour {

	public Transform mainMenu;	
	public GameObject textEffectsObject;
	private Text Effects_text;

	public void MainMenu(string name)
	{		
		Application.LoadLevel (name);
	}

	public void restartScene()
	{			
		GameController.m_paused = false;	
		Time.timeScale = 1;
		mainMenu.gameObject.SetActive(false);
		// Reloads the current scene by build index after clearing the pause, so the new scene
		// starts running.
		Application.LoadLevel(Application.loadedLevel);          
	}

	void Start () {
		Time.timeScale = 1;
		GameController.m_paused = false;
		GameController.m_gameOver = false;

		Effects_text = textEffectsObject.GetComponent<Text> ();
		// Same pattern as the main menu: the flag is set to its opposite and then toggled, so
		// Effects lands on the saved value and writes the label.
		if (GameController.m_effects10 == 1) {
			GameController.m_effects = false;
			Effects ();
		} else {
			GameController.m_effects = true;
			Effects ();
		}
	}

	void Update(){
		CheckForInput ();
		CheckForPause();
	}

	void CheckForInput(){
		if (Input.GetKeyDown (KeyCode.Escape)) {
			GameController.m_paused = !GameController.m_paused;
		} 
	}

	void CheckForPause(){
		// During game over the else branch runs, so the menu stays hidden and the cursor locked
		// even if Escape was pressed.
		if (!GameController.m_gameOver && GameController.m_paused) {
			Time.timeScale = 0;
			mainMenu.gameObject.SetActive(true);	
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;

		} else {Returntogame();}
	}

	/// <summary>
	/// CheckForPause calls this on every unpaused frame, so the config file is rewritten and the
	/// cursor relocked each such frame; menu buttons call it too.
	/// </summary>
	public void Returntogame()
	{			
		GameController.m_paused = false;	
		Time.timeScale = 1;
		mainMenu.gameObject.SetActive(false);	
		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;
		// save
		//Efekty
		if (GameController.m_effects)
		{
			GameController.m_effects10 = 1;
		}
		if (!GameController.m_effects)
		{
			GameController.m_effects10 = 0;
		}			
		BinaryFormatter bf = new BinaryFormatter ();
		FileStream file = File.Create (Application.persistentDataPath + "/SaveConfig.dat");
		PlayerData data = new PlayerData ();
		data.m_effects10 = GameController.m_effects10;
		data.m_fullscreen10 = GameController.m_fullscreen10;
		data.m_Volume = GameController.m_Volume;
		data.m_Music = GameController.m_Music;

		bf.Serialize (file, data);
		file.Close ();	
	}

	public void Effects()
	{		
		if (GameController.m_effects) {	
			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Antialiasing>().enabled = false;
			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().enabled = false;
			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.DepthOfFieldDeprecated>().enabled = false;
			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.NoiseAndGrain>().enabled = false;
			GameController.m_effects = false;
			// Here the label splits "Post-Processing" across two lines.
			Effects_text.text="Post-\nProcessing: Off";
		} else {
			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Antialiasing>().enabled = true;
			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().enabled = true;
			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.DepthOfFieldDeprecated>().enabled = true;
			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.NoiseAndGrain>().enabled = true;
			GameController.m_effects = true;
			Effects_text.text="Post-\nProcessing: On";
		}
	}

	public void ExitGame()
	{
		// Saves the settings before quitting.
		Returntogame ();
		Application.Quit();
	}

}
