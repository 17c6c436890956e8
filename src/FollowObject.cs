using UnityEngine;

public class FollowObject : MonoBehaviour {
	
	private Transform targetPlayer;

	void Start () {
		targetPlayer = GameObject.FindGameObjectWithTag("MainCamera").transform;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// LateUpdate reads the camera position after this frame's movement.
		transform.position = targetPlayer.transform.position;
	}
}
