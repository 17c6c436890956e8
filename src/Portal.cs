/*
 * Level exit. When the player enters the trigger, the progress stats from GameController are
 * written to SaveGame.dat with the next map level, and that scene is loaded by build index. For
 * example, leaving map level 2 stores 3 and loads scene 3.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class Portal : MonoBehaviour {

	private int _mapLevel;

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Player") 
		{
			_mapLevel = GameController.m_MapLevel + 1;
			loadScene();
		}
	}

	public void loadScene()
	{
		BinaryFormatter bf = new BinaryFormatter ();
		FileStream file = File.Create (Application.persistentDataPath + "/SaveGame.dat");
		PlayerData data = new PlayerData ();
		data.m_MapLevel = _mapLevel;
		data.m_Level = GameController.m_Level;
		data.m_Exp = GameController.m_Exp;
		data.m_Health = GameController.m_Health;
		data.Magic1 = GameController.Magic1;
		data.Magic2 = GameController.Magic2;
		bf.Serialize (file, data);
		file.Close ();
		Application.LoadLevel (_mapLevel);
	}

}
