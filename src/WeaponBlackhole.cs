/*
 * Moves its object along the offset pointing away from posBlackhole at rising speed and, after a
 * random 0.1–0.4 s delay, damages its own EnemyBase or destroys it if it carries EnemyBullet.
 */
using UnityEngine;

public class WeaponBlackhole : MonoBehaviour {
	private Transform thisTransform;
	
	public int damage = 9999999;
	
	public Vector3 posBlackhole;
	private float towSpeed = 3;

	void Start () {
		thisTransform = this.gameObject.transform;
		
		float _waitTime = Random.Range(0.1f, 0.4f);
		// Each instance gets a speed factor of 1–1.3, so the starting towSpeed of 3 becomes 3–3.9.
		float randomRatioSpeed = Random.Range(1f,1.3f);
 		towSpeed *= randomRatioSpeed;
 		
		Invoke("DestroyEnemy", _waitTime);
	}

	void Update () {
		Vector3 _diff = thisTransform.position - posBlackhole;
		_diff = _diff.normalized;
		
		// Speed grows by 2 every frame, so its rise follows frame count rather than time.
		towSpeed += 2;
		thisTransform.Translate( _diff * Time.deltaTime * towSpeed);
		
	}
	
	void DestroyEnemy() {
		if(thisTransform.gameObject.GetComponent<EnemyBase>()) {
			thisTransform.GetComponent<EnemyBase>().ApplyDamage(damage);
		} else if(thisTransform.gameObject.GetComponent<EnemyBullet>()) {
			Destroy(thisTransform.gameObject);
		}
	}
}
