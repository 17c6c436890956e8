using UnityEngine;

public class EnemyDoorDetected : MonoBehaviour {

 public EnemyController _controller;		// Script control enemy

	/// <summary>
	/// Door-tagged objects need DoorActivate; only closed doors that need no key are sent UseObject.
	/// </summary>
	void OnTriggerEnter(Collider col)
	{
		// If detected by enemy is a door and door is close and unlocked, open up it!
		DoorActivate door = col.gameObject.GetComponent<DoorActivate>();
		if(col.gameObject.tag == "Door" && door._doorOpen == false && !door._needKeyBlue && !door._needKeyGreen && !door._needKeyRed) {

			// Open door activate in door activate script
			col.GetComponent<Collider>().SendMessageUpwards("UseObject", SendMessageOptions.DontRequireReceiver);	
		}
	}
}
