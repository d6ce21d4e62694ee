/*
 * Projectile that scales its power and size with the fighter level and steers toward the
 * Player-tagged object for a while. Tracking refreshes the target rotation every 0.1 s from 0.7 s
 * until cancelTrackingTime, and Update turns toward it while slowing down.
 */
using UnityEngine;

public class WeaponBoomerang : MonoBehaviour {
	private Transform thisTransform;
	private GameObject player;
	
	public int powerIncrement;
	
	public int power = 10;
	public float destoryTime = 1f;
	public float speed = 8f;
	public float rotSpeed = 1f;
	public float cancelTrackingTime = 2f;
	
	Vector3 direction;
	Quaternion toRotation;
	
	public GameObject explosion;
	
	public float explosionSize = 1f;
	
	void Start () {
		thisTransform = gameObject.transform;
		player = GameObject.FindGameObjectWithTag("Player");
		
		SetWeaponLevel();
		
		InvokeRepeating("TrackingPlayer", 0.7f, 0.1f);
		
		Invoke("CancelTracking", cancelTrackingTime);
		
		Destroy (this.gameObject, destoryTime);
	}
	
	void SetWeaponLevel() {
		// fighterSelect is 1-based and the level is clamped to 1–10. Example: power 10,
		// powerIncrement 2, level 4 gives 10 + 2*3 = 16; addPowerRatioFighter 50 makes it 16 + 8 =
		// 24, and the scale is 2/24*3 + 1 = 1.25.
		int _fighterLevel = Mathf.Clamp(ProjectData.fighterLevel[ProjectData.fighterSelect-1],1,10);
		int _levelForPlus = _fighterLevel -1;
		
		power += powerIncrement * _levelForPlus;

		power = power + (int)(power * ProjectData.addPowerRatioFighter * 0.01f);
		
		float _scalePlus = ( ( (float)powerIncrement/(float)power ) * _levelForPlus)+1;
		thisTransform.localScale *= _scalePlus;
	}
	
	void TrackingPlayer() {
		if(player)
		{
			direction = player.transform.localPosition - thisTransform.localPosition;
			toRotation = Quaternion.LookRotation(direction);
		} else {
			CancelInvoke("TrackingPlayer");
		}
		
	}
	
	void CancelTracking() {
		CancelInvoke("TrackingPlayer");
		
	}
	void Update () {
		
		// rotSpeed rises 5 per second so turning tightens, while speed falls 5 per second: from 8
		// it reaches zero at 1.6 s, after which the negative speed moves it backward.
		rotSpeed += Time.deltaTime *5f;
		thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, toRotation, Time.deltaTime*rotSpeed);
		
		speed -= Time.deltaTime*5f;
		thisTransform.Translate(Vector3.forward*(speed*Time.deltaTime));
	}
	
	void OnTriggerEnter(Collider Coll) {
		if(Coll.gameObject.GetComponent<EnemyBase>()) {
			Coll.gameObject.GetComponent<EnemyBase>().ApplyDamage(power);
		} else if(Coll.gameObject.GetComponent<EnemyBullet>()) {
			Coll.gameObject.SendMessage("ApplyDamageBomb", SendMessageOptions.RequireReceiver);
		} else {
			Coll.gameObject.SendMessage("ApplyDamage", power, SendMessageOptions.RequireReceiver);
		}
		// The boomerang is not destroyed on hit, so each contact spawns another explosion.
		GameObject _explosion = Instantiate(explosion, thisTransform.position, Quaternion.identity);
		_explosion.transform.localScale *= explosionSize;
		
	}
}
