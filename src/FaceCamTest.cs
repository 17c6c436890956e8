/*
 * Uses the same billboard turn as FaceCamObject2, but only while the renderer is visible to some
 * camera, tracked through the visibility callbacks. Each rotated object adds one to a shared
 * static counter, which FaceCamTestCounter prints and resets in its own Update.
 */
using UnityEngine;

public class FaceCamTest : MonoBehaviour {
	
	private Transform target;
	private bool m_enabled;
	
	void Start () {
		target = GameObject.FindGameObjectWithTag("MainCamera").transform;
	}

	void OnBecameInvisible(){
		m_enabled = false;
	}
	
	void OnBecameVisible(){
		m_enabled = true;
	}
	
	void Update () {
		
		if (m_enabled) {
			Vector3 N = target.transform.forward;
			N.y /= 4;
			Quaternion _N = Quaternion.LookRotation (N);
			Vector3 v = target.position - transform.position;
			v.y = 0.0f;
			Quaternion _R = Quaternion.LookRotation(v);
			transform.rotation = Quaternion.Euler (_N.eulerAngles.x, _R.eulerAngles.y + 180.0f, _R.eulerAngles.z);
			FaceCamTestCounter.m_Counter += 1;
		}
	}
}

/// <summary>
/// Its Update prints and then zeroes the count, so each printed value covers the increments made
/// since its previous run.
/// </summary>
public class FaceCamTestCounter : MonoBehaviour {
	public static int m_Counter;
	
	void Update () {
		print(m_Counter);
		m_Counter = 0;
	}
}
