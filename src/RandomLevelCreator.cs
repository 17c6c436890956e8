/*
 * Works like RandomCreator but with four adjacent ranges: 0 to 1 give _object1, 2 to 4 give
 * _object2, 5 to 7 give _object3 and 8 to 9 give _object4. The draw runs from 0 to _randomRangeMax
 * minus 1, so a max of 10 covers every draw and a larger max leaves some draws empty. The object
 * then destroys itself.
 */
using UnityEngine;

public class RandomLevelCreator : MonoBehaviour {

	public int _randomRangeMax;
	private int _randomNumber;
	public GameObject _object1;
	public GameObject _object2;
	public GameObject _object3;
	public GameObject _object4;

	void Start () {
				
		_randomNumber = Random.Range (0, _randomRangeMax);
		
		if ((_randomNumber == 0 || _randomNumber == 1) && _object1) {
			Instantiate (_object1, transform.position, transform.rotation);
		}
		if ((_randomNumber == 2 || _randomNumber == 3 || _randomNumber == 4) && _object2) {
			Instantiate (_object2, transform.position, transform.rotation);
		}
		if ((_randomNumber == 5 || _randomNumber == 6 || _randomNumber == 7) && _object3) {
			Instantiate (_object3, transform.position, transform.rotation);
		}
		if ((_randomNumber == 8  || _randomNumber == 9) && _object4) {
			Instantiate (_object4, transform.position, transform.rotation);
		}
		
		Destroy (gameObject);
	}
}
