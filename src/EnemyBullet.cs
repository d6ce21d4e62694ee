/*
 * An enemy projectile that moves forward every physics step. When trackingPlayer is set, it eases
 * its rotation toward where the player was 0.2 s after spawn.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
	private Transform thisTransform;
	private Quaternion 	toRotation;
	private Vector3 		direction = new Vector3(0,0,-1);
	
	public int		damage = 10;
	public float 	speed = 1f;
	public float 	rotSpeed = 1f;
	public bool		trackingPlayer = false;
	public GameObject	explosion;
	
	void Awake () {
		thisTransform = gameObject.transform;
		// Invoke runs once, so the bullet aims only once and does not re-track.
		if(trackingPlayer) Invoke("TrackingPlayer",0.2f);
	}

	void FixedUpdate () {
		if(trackingPlayer) thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation,toRotation,Time.deltaTime*rotSpeed);
		// speed is the distance moved per FixedUpdate, not per second.
		thisTransform.Translate(Vector3.forward * speed);	
	}
		
	 void TrackingPlayer () {
		GameObject player = GameObject.FindWithTag("Player");
		if(player) {
			direction = player.transform.localPosition-thisTransform.localPosition;
			toRotation = Quaternion.LookRotation(direction);
		} else {
			CancelInvoke("TrackingPlayer");
		}
	}
	
	void ApplyDamageBomb () {
		var explosionTemp = Instantiate(explosion,thisTransform.position,thisTransform.rotation);
		Destroy(gameObject);
	}
}
