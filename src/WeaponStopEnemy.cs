/*
 * Freezes everything entering its trigger by sending SpeedDown with 0, which needs a receiver on
 * every collider, and attaches a randomly rotated stop effect only to EnemyBase objects whose
 * getPoint is above 0.
 */
using UnityEngine;

public class WeaponStopEnemy : MonoBehaviour {
	
	public GameObject effectStopEnemy;
	
	void OnTriggerEnter(Collider Coll) {
			Coll.gameObject.SendMessage("SpeedDown", 0f, SendMessageOptions.RequireReceiver);
				if(Coll.GetComponent<EnemyBase>() &&Coll.GetComponent<EnemyBase>().getPoint > 0) {
				GameObject _effect = Instantiate(effectStopEnemy);
				float _randomDirection = Random.Range(0f,360f);
				_effect.transform.rotation = Quaternion.Euler(_randomDirection, _randomDirection, _randomDirection);
			
				_effect.transform.parent = Coll.gameObject.transform;
				_effect.transform.localPosition = Vector3.zero;
			}
		
	}
}
