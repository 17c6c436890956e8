using UnityEngine;

public class EnemyDoorDetected : MonoBehaviour {

 public EnemyController _controller;		// Script control enemy

	/// <summary>
	/// Door-tagged objects need DoorActivate; only closed doors are sent UseObject.
	/// </summary>
	void OnTriggerEnter(Collider col)
	{
		// If detected by enemy is a door and door is close, open up it!
		if(col.gameObject.tag == "Door" && col.gameObject.GetComponent<DoorActivate>()._doorOpen == false) {

			// Open door activate in door activate script
			col.GetComponent<Collider>().SendMessageUpwards("UseObject", SendMessageOptions.DontRequireReceiver);	
		}
	}
}
