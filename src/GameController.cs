/*
 * Keeps the player's progress in static fields that other scripts read and change directly:
 * health, experience, level, magic counts, weapon damage and keys. Awake loads settings and a save
 * through BinaryFormatter and works out the level-based stats. Update moves pending XP into the
 * bar, handles level-ups and death, and refreshes the HUD. On death, GameOver rewrites the save
 * and returns to MainMenu.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {
	
	public static bool m_paused;
	public static int m_MapLevel;
	
	public static int m_Level;
	/// <summary>
	/// Starts at -1 so that the first Update blanks the level-up text. A level-up sets it to 301,
	/// and it drops by 2 per frame, which shows the message for about 151 frames.
	/// </summary>
	private int levelUpTextShowtime = -1;

	/// <summary>
	/// m_XP holds experience not yet counted; m_Exp is the progress toward m_ExpMax that the bar
	/// shows.
	/// </summary>
	public static int m_XP;
	public static int m_Exp;

	public static int Artifacts;

	public Slider audioSlider;
	public static float m_Volume = 1.0f;
	public static float m_Music = 1.0f;
	public static int m_effects10 = 1;
	public static bool m_effects = true;

	public static int m_fullscreen10 = 1;

	public static int m_ExpMax = 10;
	public static int m_Health = 100;
	public static int m_HealthMax = 100;
	public static float m_W1Dm = 2;
	public static float m_W2Dm = 2;
	public static float m_W3Dm = 3;

	public Slider healthBar;
	public Slider xpBar;

	public GameObject textHPObject;
	public GameObject textW1Object;
	public GameObject textW2Object;
	public GameObject textLevelObject;
	public GameObject textLevelUpObject;
	
	public static int Magic1 = 25;
	public static int Magic2 = 50;

	public static int weaponActive = 1;

	public static int KeyBlue;
	public static int KeyGreen;
	public static int KeyRed;
	public Sprite spriteKeyBlue0;
	public Sprite spriteKeyBlue1;
	public Sprite spriteKeyGreen0;
	public Sprite spriteKeyGreen1;
	public Sprite spriteKeyRed0;
	public Sprite spriteKeyRed1;
	public Image _spriteKeyBlue;
	public Image _spriteKeyGreen;
	public Image _spriteKeyRed;
	private bool _KeyBlueBool;
	private bool _KeyGreenBool;
	private bool _KeyRedBool;

	private Text HP_text;
	private Text W1_text;
	private Text W2_text;
	private Text L_text;
	private Text LevelUp_text;

	public GameObject levelUpObject;

	public GameObject GameOverObject;
	public static bool m_gameOver;

	/// <summary>
	/// Resolves type names only inside PlayerData's assembly. Any other name throws
	/// SerializationException, so Deserialize fails on such a file.
	/// </summary>
	class SaveDataBinder : SerializationBinder {
		public override System.Type BindToType (string assemblyName, string typeName) {
			System.Type type = typeof(PlayerData).Assembly.GetType (typeName);
			if (type == null) {
				throw new SerializationException ("Unexpected type in save file: " + typeName);
			}
			return type;
		}
	}

	/// <summary>
	/// Maximum experience, maximum health and weapon damage are not read from the save but worked
	/// out from the saved level. At level 4: ExpMax 10 + 120 = 130, HealthMax 140, W1Dm 2 + 4/3 = 3
	/// by integer division, W3Dm 3 + 2 = 5. Pending m_XP is reset to 0.
	/// </summary>
	void Awake () {
		if (File.Exists (Application.persistentDataPath
		               + "/SaveConfig.dat")) {
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new SaveDataBinder ();
			FileStream file = File.Open (Application.persistentDataPath
			                            + "/SaveConfig.dat", FileMode.Open);
			PlayerData data = (PlayerData)bf.Deserialize (file);
			file.Close ();
			m_Volume = data.m_Volume;
			audioSlider.value = m_Volume;
			m_Music = data.m_Music;
			m_effects10 = data.m_effects10;
			m_fullscreen10 = data.m_fullscreen10;
		}
		
		if (File.Exists (Application.persistentDataPath
		                 + "/SaveGame.dat")) {
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new SaveDataBinder ();
			FileStream file = File.Open (Application.persistentDataPath
			                         + "/SaveGame.dat", FileMode.Open);
			PlayerData data = (PlayerData)bf.Deserialize (file);
			file.Close ();
			m_MapLevel = data.m_MapLevel;
			m_Level = data.m_Level;
			m_ExpMax = 10 + 10 * m_Level * 3;
			m_XP = 0;
			m_Exp = data.m_Exp;
			m_HealthMax = 100 + m_Level * 10;
			m_Health = data.m_Health;
			Magic1 = data.Magic1;
			Magic2 = data.Magic2;
			m_W1Dm = 2 + Mathf.Floor (m_Level/3);
			m_W2Dm = 2 + Mathf.Floor (m_Level/3);
			m_W3Dm = 3 + Mathf.Floor (m_Level/2);
		}
		
		HP_text = textHPObject.GetComponent<Text>();
		W1_text = textW1Object.GetComponent<Text>();
		W2_text = textW2Object.GetComponent<Text>();
		L_text = textLevelObject.GetComponent<Text>();
		LevelUp_text = textLevelUpObject.GetComponent<Text>();
	}
	
	void Update () {
		// Pending XP moves into the bar up to what fills it each frame, and the rest carries over.
		// ExpMax 10, Exp 3 and XP 25 give Exp 10 and XP 18 left for later frames.
		if (m_XP > 0) {
			if (m_XP <= m_ExpMax - m_Exp){
				m_Exp += m_XP;
				m_XP = 0;
			} else {
				m_XP = m_XP - (m_ExpMax - m_Exp);
				m_Exp = m_ExpMax;
			}
		}
		
		// Clamps health before the death check, so healing can never go past the maximum.
		if (m_Health > m_HealthMax) {
			m_Health = m_HealthMax;
		}

		// m_gameOver makes the coroutine start only once; health is then held at 0 and the damage
		// overlay is held fully opaque.
		if (m_Health <= 0) {
			if(!m_gameOver){
				m_gameOver = true;
				StartCoroutine(GameOver ());
			}
			m_Health = 0;
			PlayerDamage.alfaFade = 1f;
		}
		
		// At most one level per frame. XP left in m_XP fills the new bar on later frames. Each
		// level-up restores full health.
		if (m_Exp >= m_ExpMax) {
			m_Exp = 0;
			m_Level += 1;
			m_ExpMax = 10 + 10 * m_Level * 3;
			m_HealthMax = 100 + m_Level * 10;
			m_Health = m_HealthMax;
			m_W1Dm = 2 + Mathf.Floor (m_Level/3);
			m_W2Dm = 2 + Mathf.Floor (m_Level/3);
			m_W3Dm = 3 + Mathf.Floor (m_Level/2);
			levelUpTextShowtime = 301;
			if (levelUpObject) {
				Instantiate(levelUpObject, transform.position, transform.rotation);
			}
		}
		
		// Both sliders take a percentage from 0 to 100, so the float cast keeps integer division
		// from giving 0.
		healthBar.value = ((float)m_Health / m_HealthMax) * 100;
		xpBar.value = ((float)m_Exp / m_ExpMax) * 100;

		HP_text.text = "" + m_Health + "/"  + m_HealthMax;
		L_text.text = "Level " + m_Level;
		W1_text.text = "" + Magic1;
		W2_text.text = "" + Magic2;

		// While the game is over, the level-up message is not rewritten, so GameOver's text stays
		// on screen.
		if (!m_gameOver && levelUpTextShowtime > 0) {
			LevelUp_text.text = "Level Up!\n You reached Level " + m_Level;
			levelUpTextShowtime -= 2;
		}
		
		// Catches the starting -1, blanks the text once, and leaves the timer at 0.
		if (levelUpTextShowtime < 0) {
			LevelUp_text.text = " ";
			levelUpTextShowtime = 0;
		}

		//----- KEYS ------

		if (KeyBlue == 0 && !_KeyBlueBool) {
			// The bool remembers which sprite is shown, so the Image is changed only when the
			// count changes; counts other than 0 and 1 keep the current sprite.
			_spriteKeyBlue.GetComponent<Image> ().sprite = spriteKeyBlue0;
			_KeyBlueBool = true;
		}
		if (KeyBlue == 1 && _KeyBlueBool) {
			_spriteKeyBlue.GetComponent<Image> ().sprite = spriteKeyBlue1;
			_KeyBlueBool = false;
		}
	
		if (KeyGreen == 0 && !_KeyGreenBool) {
			_spriteKeyGreen.GetComponent<Image> ().sprite = spriteKeyGreen0;
			_KeyGreenBool = true;
		}
		if (KeyGreen == 1 && _KeyGreenBool) {
			_spriteKeyGreen.GetComponent<Image> ().sprite = spriteKeyGreen1;
			_KeyGreenBool = false;
		}
		
		if (KeyRed == 0 && !_KeyRedBool) {
			_spriteKeyRed.GetComponent<Image> ().sprite = spriteKeyRed0;
			_KeyRedBool = true;
		}
		if (KeyRed == 1 && _KeyRedBool) {
			_spriteKeyRed.GetComponent<Image> ().sprite = spriteKeyRed1;
			_KeyRedBool = false;
		}
	}
	
	/// <summary>
	/// Writes a new SaveGame.dat: map level 1, the current level, no experience, full health, and
	/// magic counts raised to at least 25 and 50. SaveConfig.dat is left as it is. After 3 seconds
	/// it frees the cursor and loads MainMenu.
	/// </summary>
	IEnumerator GameOver () {
		// A large positive value keeps the blanking branch in Update from clearing the game-over
		// text.
		levelUpTextShowtime = 3000;
		LevelUp_text.color = Color.red;
		LevelUp_text.fontSize = 24;
		LevelUp_text.text = "\n\n\n\nGAME OVER";
		if (GameOverObject) {
			Instantiate(GameOverObject, transform.position, transform.rotation);
		}
		BinaryFormatter bf = new BinaryFormatter ();
		FileStream file = File.Create (Application.persistentDataPath
		                               + "/SaveGame.dat");
		PlayerData data = new PlayerData ();
		data.m_MapLevel = 1;
		data.m_Level = m_Level;
		data.m_Exp = 0;
		data.m_Health = m_HealthMax;
		if (Magic1 >= 25) {
			data.Magic1 = Magic1;
		} else {
			data.Magic1 = 25;
		}
		if (Magic2 >= 50) {
			data.Magic2 = Magic2;
		} else {
			data.Magic2 = 50;
		}
		bf.Serialize (file, data);
		file.Close ();

		yield return new WaitForSeconds (3);
		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;
		Application.LoadLevel ("MainMenu");
	}

	/// <summary>
	/// Stores the new volume in the static m_Volume, which Awake also fills from the config, and
	/// applies it to the global AudioListener.
	/// </summary>
	public void AudioVolume (float new_Volume) {
		m_Volume = new_Volume;
		AudioListener.volume = m_Volume;
	}
}
