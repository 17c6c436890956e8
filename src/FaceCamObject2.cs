/*
 * Within 30 units of the main camera, the object turns about y so that its forward axis points
 * away from the camera, and it tilts on x by a softened share of the camera's pitch.
 */
using UnityEngine;

public class FaceCamObject2 : MonoBehaviour {
	
	private Transform target;
	
	void Start () {
		target = GameObject.FindGameObjectWithTag("MainCamera").transform;
	}
	
	void Update () {
		if(Vector3.Distance(transform.position, target.transform.position) < 30){
			Vector3 N = target.transform.forward;
			// Quartering the y of the camera's forward vector flattens it, so the pitch read from
			// _N is gentler than the camera's own.
			N.y /= 4;
			Quaternion _N = Quaternion.LookRotation (N);
			Vector3 v = target.position - transform.position;
			v.y = 0.0f;
			Quaternion _R = Quaternion.LookRotation(v);
			transform.rotation = Quaternion.Euler (_N.eulerAngles.x, _R.eulerAngles.y + 180.0f, _R.eulerAngles.z);
		}
	}
}
