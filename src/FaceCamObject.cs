/*
 * Each frame copies the main camera's forward direction into this object's rotation, keeping it
 * parallel to the view.
 */
using UnityEngine;

public class FaceCamObject : MonoBehaviour {
	
	private Transform target;
	
	void Start () {
		target = GameObject.FindGameObjectWithTag("MainCamera").transform;
	}
	
	void Update () {
		Vector3 N = target.transform.forward;
		transform.rotation = Quaternion.LookRotation(N);
	}
}
