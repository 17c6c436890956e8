/*
 * A placeholder spawner that, after m_time seconds, swaps itself for one random prefab from the
 * rare, usual or frequent list, chosen by a number rolled in Start, and parents that prefab under
 * _parentObject. If it touched a LevelCube before then, it destroys itself without spawning
 * anything.
 */
using UnityEngine;

public class LevelCreator : MonoBehaviour {

	public GameObject[] _rareObject;
	public GameObject[] _usualObject;
	public GameObject[] _frequentObject;
	public int _rare_min = 1;
	public int _rare_max = 3;
	public int _usual_min = 4;
	public int _usual_max = 10;
	public int _frequent_min = 11;
	public int _frequent_max = 30;
	private int _Number;
	public GameObject _parentObject;
	public float m_time = 0.5f;

	private bool used;

	// Use this for initialization
	void Start () {
		Invoke ("CreateObject", m_time);
		// The integer Random.Range excludes its max, so the defaults roll 1 to 29: 3 rolls give
		// rare, 7 give usual and 19 give frequent, and 30 itself is never rolled.
		_Number = Random.Range(_rare_min, _frequent_max);
	}
	
	void OnTriggerEnter (Collider col) {
		// Setting used here makes CreateObject destroy this spawner without creating anything.
		if (col.gameObject.tag == "LevelCube" && !used){
			used = true;
		}
	}

	void CreateObject () {
		// Destroy only takes effect at the end of the frame, so the later range checks still run.
		// Only the ranges, which do not overlap by default, keep more than one list from being
		// used.
		if (_Number >= _rare_min && _Number <= _rare_max) {
			if (!used) {
				used = true;
				GameObject _newOject = (GameObject)Instantiate(_rareObject[Random.Range(0, _rareObject.Length)], transform.position, transform.rotation);
				_newOject.transform.SetParent(_parentObject.transform);
				Destroy(gameObject);
			} else {
				Destroy(gameObject);
			}
		}
		
		if (_Number >= _usual_min && _Number <= _usual_max) {
			if (!used) {
				used = true;
				GameObject _newOject = (GameObject)Instantiate(_usualObject[Random.Range(0, _usualObject.Length)], transform.position, transform.rotation);
				_newOject.transform.SetParent(_parentObject.transform);
				Destroy(gameObject);
			} else {
				Destroy(gameObject);
			}
		}
		
		if (_Number >= _frequent_min && _Number <= _frequent_max) {
			if (!used) {
				used = true;
				GameObject _newOject = (GameObject)Instantiate(_frequentObject[Random.Range(0, _frequentObject.Length)], transform.position, transform.rotation);
				_newOject.transform.SetParent(_parentObject.transform);
				Destroy(gameObject);
			} else {
				Destroy(gameObject);
			}
		}
	}
}
