using UnityEngine;

public class FollowCam : MonoBehaviour {
	
	// The target we are following
	public Transform targetPlayer;
	public Transform targetMap;

	// Update is called once per frame
	void LateUpdate () {
		// Sits halfway between player and map target. LateUpdate reads both after this frame's
		// movement.
		transform.position = Vector3.Lerp(targetPlayer.transform.position, targetMap.transform.position, 0.5f);
	}
}
