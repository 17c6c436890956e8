/*
 * Each frame, casts a ray from the main camera through the mouse position, up to _maxRayDist. When
 * it hits a Door-tagged collider, the door's text is shown and E sends UseObject unless the game
 * is paused; otherwise the label is set to a single space.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerRaycast : MonoBehaviour {

	public GameObject textinfoObject;
	private Text info_text;
	private Camera viewCamera;
	public float _maxRayDist = 25;

	void Start ()
	{
		viewCamera = Camera.main;
		info_text = textinfoObject.GetComponent<Text> ();
	}

	void Update()
	{
		Ray ray = viewCamera.ScreenPointToRay(Input.mousePosition);

		Debug.DrawRay (ray.origin, ray.direction * _maxRayDist, Color.red);

		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, _maxRayDist))
		{
			Debug.DrawLine (hit.point, hit.point + Vector3.up * 1f, Color.green);

			if(Input.GetKeyDown (KeyCode.E) && !GameController.m_paused && hit.collider.tag == "Door"){				
				hit.collider.SendMessageUpwards ("UseObject", SendMessageOptions.DontRequireReceiver);			
			}
			
			if (hit.collider.tag == "Door") {
				// This assumes every Door-tagged collider carries DoorActivate.
				DoorActivate door = hit.collider.GetComponent<DoorActivate> ();
				info_text.text = door._text;							
			} else {
				info_text.text = " ";			
			}
		} else {
			info_text.text = " ";
		}
	}
}
