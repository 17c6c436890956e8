/*
 * Each frame turns the object about y only, so that its forward axis points away from the main
 * camera's position; zeroing v.y keeps it upright.
 */
using UnityEngine;

public class FaceCameraChar : MonoBehaviour {
	
	private Transform target;
	
	void Start () {
		target = GameObject.FindGameObjectWithTag("MainCamera").transform;
	}
	
	void Update () {
		Vector3 v = target.position - transform.position;
		v.y = 0.0f;
		Quaternion _R = Quaternion.LookRotation(v);
		transform.rotation = Quaternion.Euler (_R.eulerAngles.x, _R.eulerAngles.y + 180.0f, _R.eulerAngles.z);
	}
}
