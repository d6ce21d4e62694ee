/*
 * Bolt that moves forward, scales its power, size and particle sizes with the fighter level, and
 * damages each object it touches, spawning an explosion there, until destoryTime ends it.
 */
using UnityEngine;

public class WeaponThunder : MonoBehaviour {
	private Transform thisTransform;
	public int powerIncrement;
	
	public int power = 1000;
	public float speed = 1f;
	public float destoryTime = 1f;
	
	public GameObject effectExplosion;
	public ParticleSystem[] particleObj = new ParticleSystem[1];
	
	void Start () {
		thisTransform = gameObject.transform;
		Destroy (this.gameObject, destoryTime);
		
		SetWeaponLevel();
	}
	
	void SetWeaponLevel() {
		int _fighterLevel = Mathf.Clamp(ProjectData.fighterLevel[ProjectData.fighterSelect-1],1,10);
		int _levelForPlus = _fighterLevel -1;
		power += powerIncrement * _levelForPlus;
		power = power + (int)(power * ProjectData.addPowerRatioFighter * 0.01f);
		
		// Example: power 1000, powerIncrement 100 and level 5 give 1400, so the scale is
		// 100/1400*4 + 1, about 1.29, for both the transform and the particles.
		float _scalePlus = ( ( (float)powerIncrement/(float)power ) * _levelForPlus)+1;
		thisTransform.localScale *= _scalePlus;
		for(int i = 0; i < particleObj.Length; i++) {
			particleObj[i].startSize *= _scalePlus;
		}
	}
	void Update () {
		thisTransform.Translate(Vector3.forward*speed*Time.deltaTime);
	}
	
	void OnTriggerEnter(Collider Coll) {
		if(Coll.gameObject.GetComponent<EnemyBase>()) {
			Coll.gameObject.GetComponent<EnemyBase>().ApplyDamage(power);
		} else {
			Coll.gameObject.SendMessage("ApplyDamage", power, SendMessageOptions.RequireReceiver);
		}
		// The bolt is not destroyed on contact and can hit several objects.
		GameObject _explosion = Instantiate(effectExplosion, Coll.gameObject.transform.position, Quaternion.identity);
	}
}
