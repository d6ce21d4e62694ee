/*
 * A wingman fires bullets from a pool on a repeating timer and is lost on contact unless
 * invincible. Its private setters must supply the player controller, bullet prefab and interval
 * before CreateBullet builds the pool and StartFire schedules Fire. LevelUpBullet and
 * DestroyOldBullet also need that pool. On enable its collider stays off for one second. When
 * damaged it deactivates itself and reports its wingmanType to the player controller, which also
 * receives forwarded item pickups.
 */
using UnityEngine;
using System.Collections.Generic;

public class Wingman : MonoBehaviour {

	[HideInInspector]
	public int wingmanType;
	int wingmanNo;
	int bulletLevel;
	/// <summary>
	/// Pool size: CreateBullet overwrites it, and Fire, ChangeBullet and DestroyOldBullet index
	/// _bullet up to this count.
	/// </summary>
	int amountBullet = 10;
	GameObject bullet;
	int countBullet;

	float _interval;

	Transform thisTransform;
	GameObject playerController;
	List<GameObject> _bullet;
	public bool differentBulletColor;
	public GameObject CreateEffect;
	public GameObject damageEffect;
	public bool nullBulletEffect;
	public bool invincible;

	void OnEnable () {
		thisTransform = gameObject.transform;
		// With the collider off, a newly enabled wingman neither takes nor deals contact hits
		// during its first second.
		ColliderOff();
		Invoke("ColliderOn",1f);

		GameObject obj = Instantiate(CreateEffect,thisTransform.position,thisTransform.rotation);
		obj.transform.parent = thisTransform;
	}

	void ColliderOn(){
		thisTransform.GetComponent<SphereCollider>().enabled = true;
	}

	void ColliderOff(){
		thisTransform.GetComponent<SphereCollider>().enabled = false;
	}

	void SetWingmanType(int n){
		wingmanType = n;
	}

	void SetWingmanNo(int n){
		wingmanNo = n;
	}

	void SetPlayerControler(GameObject obj){
		playerController = obj;
	}
	void ApplyBulletType(GameObject obj){
		bullet = obj;
	}

	void ApplyIntervalBullet(float f){
		_interval = f;
	}

	void Fire(){
		// Reuses the first inactive pooled bullet at the wingman's local pose; if every bullet is
		// active, this tick fires nothing.
		for(int i = 0; i < amountBullet; i++){
			if(!_bullet[i].activeInHierarchy){
				_bullet[i].transform.localPosition = thisTransform.localPosition;
				_bullet[i].transform.localRotation = thisTransform.localRotation;
				_bullet[i].SetActive(true);
				break;
			}
		}
	}

	void StartFire(){
		// Cancelling first keeps repeated StartFire calls from stacking timers.
		CancelInvoke("Fire");
		InvokeRepeating("Fire",_interval,_interval);
	}

	void StopFire(){
		CancelInvoke("Fire");
	}

	void GetItem(int i){
		playerController.SendMessage ("GetItem",i,SendMessageOptions.DontRequireReceiver);
	}

	void ApplyDamage(int x){
		if(invincible){
			return;
		}
		StopFire();
		Object obj = Instantiate(damageEffect,thisTransform.position,thisTransform.rotation);
		gameObject.SetActive(false);
		playerController.SendMessage("HitWingman",wingmanType,SendMessageOptions.DontRequireReceiver);
	}

	void OnTriggerEnter(Collider Coll){
		if(invincible){
			// While invincible, anything touched takes bomb damage and the wingman takes none.
			if(Coll.gameObject.GetComponent<EnemyBase>()){
				Coll.gameObject.GetComponent<EnemyBase>().destoried = false;
				Coll.gameObject.GetComponent<EnemyBase>().ApplyDamageBomb();
			}else{
				Coll.gameObject.SendMessage ("ApplyDamageBomb",SendMessageOptions.DontRequireReceiver);
			}
		}else{
			if(Coll.gameObject.GetComponent<EnemyBase>()){
				if(Coll.gameObject.GetComponent<EnemyBase>().explosion != null){
					GameObject bm = Instantiate(Coll.gameObject.GetComponent<EnemyBase>().explosion,Coll.gameObject.transform.position,Coll.gameObject.transform.rotation);
				}
				// Enemy contact costs the wingman and removes the enemy object; enemy bullets get
				// bomb damage by message rather than being destroyed here.
				ApplyDamage(Coll.gameObject.GetComponent<EnemyBase>().damage);
				Destroy(Coll.gameObject);
			}else if(Coll.gameObject.GetComponent<EnemyBullet>()){
				ApplyDamage(Coll.gameObject.GetComponent<EnemyBullet>().damage);
				Coll.gameObject.SendMessage("ApplyDamageBomb",SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void CreateBullet(int n){
		if(bullet){
			// The pool is rebuilt only when a bullet prefab has been supplied; otherwise the old
			// pool and count stay.
			amountBullet = n;
			_bullet = new List<GameObject>();
			for(int i = 0; i < amountBullet; i++) {
				GameObject tmpObj = Instantiate(bullet);
				// With nullBulletEffect set, the prefab must carry BulletObjectFull.
				if(nullBulletEffect)tmpObj.GetComponent<BulletObjectFull>().explosion = null;
				if(differentBulletColor){
					tmpObj.SendMessage("AssignDiffrentBulletColor",wingmanNo,SendMessageOptions.DontRequireReceiver);
				}
				tmpObj.SetActive(false);
				_bullet.Add(tmpObj);
			}
		}
	}

	public void LevelUpBullet(int lv){
		bulletLevel = lv;
		countBullet = 0;
		ChangeBullet();
	}

	void ChangeBullet(){
		for(int i = 0; i < amountBullet; i++){
			// BulletObjectFull bullets get the level and a levelUp flag; other bullets get a
			// LevelUpBullet message with no level.
			if(_bullet[i].GetComponent<BulletObjectFull>()){
				_bullet[i].GetComponent<BulletObjectFull>().level = bulletLevel;
				_bullet[i].GetComponent<BulletObjectFull>().levelUp = true;
			}else{
				_bullet[i].SendMessage("LevelUpBullet",SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void DestroyOldBullet(){
		CancelInvoke("Fire");
		for(int i = 0; i < amountBullet; i++){
			// Unity's bool check skips entries that are already destroyed.
			if(_bullet[i]){
				// Every pooled bullet is reactivated; one without BulletObjectFull is destroyed directly.
				_bullet[i].SetActive(true);
				if(_bullet[i].GetComponent<BulletObjectFull>()){
					_bullet[i].GetComponent<BulletObjectFull>().DestroyBullet();
				}else{
					Destroy(_bullet[i]);
				}
			}
		}
	}
}
