/*
 * Hides the cursor and counts CurrentTime down from AllTime by TimeSpeed once per frame, so the
 * timing depends on frame rate. Below 100, the Image alpha rises by 0.01 per frame. Below 0, it
 * loads m_levelName.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeToBlack : MonoBehaviour {

	public float AllTime;
	private float CurrentTime;
	public float TimeSpeed;
	public string m_levelName;
	public Image ImageRend;

	// Use this for initialization
	void Start () {
		Cursor.visible = false;
		CurrentTime = AllTime;
	}
	
	// Update is called once per frame
	void Update () {
		if(CurrentTime >= 0){
			CurrentTime -= TimeSpeed;
		}
		
		if(CurrentTime < 100){
			Color tempAlpha;
			tempAlpha = ImageRend.GetComponent<Image>().color;
			tempAlpha.a += 0.01f;
			ImageRend.GetComponent<Image>().color = tempAlpha;
		}
		
		if(CurrentTime < 0){
			Application.LoadLevel(m_levelName);
		}
	}
}
