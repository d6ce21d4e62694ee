/*
 * A bomb projectile flies forward and eases to a stop after a randomised delay. On its timer or on
 * its first trigger contact it damages what it touched, spawns a WeaponBomb prefab carrying its
 * power and destroys itself. Before the timers start, Start scales power, fuse time and size by
 * the fighter's clamped level.
 */
using UnityEngine; using System.Collections;

public class WeaponUnitedBomb : MonoBehaviour {

	public int power = 10;
	public int powerIncrement;
	public float speed = 1f;
	public float stopTime = 1f;
	public float destoryTime = 1f;
	public float bombRange = 5f;
	public GameObject bomb;
	
	Transform thisTransform;
	bool stopMove = false;
	bool detonated = false;
	public float ratioLevel = 0.2f;

	// Use this for initialization
	void Start () {
		thisTransform = gameObject.transform;
		SetWeaponLevel();
		Invoke("StopMove",stopTime + Random.Range(-0.4f,0.2f));
		Invoke("DestroyWeapon",destoryTime);
	}

	void SetWeaponLevel(){
		int wpnLv = Mathf.Clamp(ProjectData.fighterLevel[ProjectData.fighterSelect - 1],1,10);
		// The level becomes 0 to 9, so level 1 adds no increment and keeps a scale of 1.
		wpnLv--;
		power += powerIncrement*wpnLv;
		// addPowerRatioFighter acts as a percentage, truncated: power 30 with a ratio of 20 gains
		// 6.
		power += (int)(power * ProjectData.addPowerRatioFighter * 0.01f);
		ratioLevel = 1+(wpnLv * ratioLevel);
		// This runs before Start schedules DestroyWeapon, so the longer fuse takes effect.
		destoryTime *= ratioLevel;
		thisTransform.localScale *= ratioLevel;
	}

	void StopMove(){
		stopMove = true;
	}

	void DestroyWeapon(){
		detonated = true;
		GameObject obj = Instantiate(bomb,thisTransform.position,thisTransform.rotation);
		obj.GetComponent<WeaponBomb>().power = power;
		Destroy(gameObject);
	}

	void Update () {
		if(stopMove){
			speed = Mathf.Lerp(speed,0,0.03f);
		}
		thisTransform.Translate(Vector3.forward * speed * Time.deltaTime);
	}

	void OnTriggerEnter(Collider Coll){
		// Destroy waits for the frame's end: a second contact before then finds it detonated.
		if(detonated) return;
		if(Coll.gameObject.GetComponent<EnemyBase>()){
			Coll.gameObject.GetComponent<EnemyBase>().ApplyDamage(power);
		}else{
			Coll.gameObject.SendMessage("ApplyDamage", power, SendMessageOptions.DontRequireReceiver);
		}
		// Cancels the pending fuse because this contact detonates right away.
		CancelInvoke("DestroyWeapon");
		DestroyWeapon();
	}
}
