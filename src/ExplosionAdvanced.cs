/*
 * Deals area damage once, when spawned: damage falls linearly from GameController.m_W3Dm at the
 * center to zero at explosionRadius, measured to the nearest point of each collider's bounds.
 * Enemy and DestrObj hits receive ApplyDamage, enemies also receive AlarmDamge via OnDamage, and
 * the object is removed after explosionTimeout.
 */
using UnityEngine;

public class ExplosionAdvanced : MonoBehaviour {
	
	public float explosionRadius = 5.0f;
	private float explosionDamage;
	
	public int AlarmDamge;
	
	public float explosionPower = 10.0f;
	public float explosionTimeout = 2.0f;
	
	void Start () {
		explosionDamage = GameController.m_W3Dm;
		Vector3 explosionPosition = transform.position;
		Collider[] colliders = Physics.OverlapSphere(explosionPosition, explosionRadius);
		foreach (Collider hit in colliders){
			Vector3 closestPoint = hit.ClosestPointOnBounds(explosionPosition);
			float distance = Vector3.Distance(closestPoint, explosionPosition);
			// With radius 5, damage 3 and bounds 1 unit away: 1 - 0.2 = 0.8, times 3 gives 2.4,
			// which is sent rounded as 2.
			double hitPoints = 1.0 - Mathf.Clamp01(distance / explosionRadius);
			hitPoints *= explosionDamage;
			float damage = (float)hitPoints;
			if (hit.gameObject.tag == "Enemy" || hit.gameObject.tag == "DestrObj"){
				hit.SendMessageUpwards("ApplyDamage", Mathf.Round(damage), SendMessageOptions.DontRequireReceiver);
			}
			if (hit.gameObject.tag == "Enemy"){
				hit.SendMessageUpwards("OnDamage", AlarmDamge, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		Destroy(gameObject, explosionTimeout);
	}
}
