/*
 * A black hole projectile flies forward and, after a randomised delay, eases to a halt, turns on
 * its trigger and grows by a level-scaled TweenScale. After destoryTime it shrinks to zero and is
 * destroyed. Any enemy or enemy bullet it touches gets a WeaponBlackhole component aimed at its
 * position, and enemies also get its power as damage. Start caches the transform and ratioLevel,
 * and both timers read them.
 */
using UnityEngine; using System.Collections;

public class WeaponUnitedBlackhole : MonoBehaviour {

	public int power = 10;
	public float speed = 1f;
	public float stopTime = 1f;
	public float destoryTime = 1f;
	public GameObject explosion;

	Transform thisTransform;
	bool stopMove = false;
	public float ratioLevel = 0.2f;

	// Use this for initialization
	void Start () {
		thisTransform = gameObject.transform;
		SetWeaponLevel();
		Invoke("StopMove",stopTime + Random.Range(-0.4f,0.2f));

		// The trigger stays off while travelling, so nothing is caught until StopMove turns it
		// back on.
		thisTransform.GetComponent<SphereCollider>().enabled = false;
		Invoke("DestoryStart",destoryTime);
	}

	void SetWeaponLevel(){
		int wpnLv = Mathf.Clamp(ProjectData.fighterLevel[ProjectData.fighterSelect-1],1,10);
		// ratioLevel starts as the step per level and becomes the scale factor: a step of 0.2 at
		// level 3 gives 1 + 2 * 0.2 = 1.4.
		ratioLevel = 1+((wpnLv-1) * ratioLevel);
	}

	void StopMove(){
		stopMove = true;
		thisTransform.GetComponent<SphereCollider>().enabled = true;
		thisTransform.GetComponent<TweenScale>().to *= ratioLevel;
		thisTransform.GetComponent<TweenScale>().enabled = true;
	}

	void DestoryStart(){
		// The shrink starts from the current target scale, which is already multiplied by
		// ratioLevel if StopMove has run.
		thisTransform.GetComponent<TweenScale>().from = thisTransform.GetComponent<TweenScale>().to;
		thisTransform.GetComponent<TweenScale>().to = Vector3.zero;
		thisTransform.GetComponent<TweenScale>().duration = 1f;
		thisTransform.GetComponent<TweenScale>().ResetToBeginning();
		thisTransform.GetComponent<TweenScale>().PlayForward();
		Destroy(gameObject,1.1f);
	}
	
	void Update () {
		if(stopMove){
			// Lerping 3% per frame moves speed toward zero without ever reaching it, and the rate
			// of decay depends on frame rate.
			speed = Mathf.Lerp(speed,0,0.03f);
		}
		thisTransform.Translate(Vector3.forward * speed * Time.deltaTime);
	}

	void OnTriggerEnter(Collider Coll){
		if(Coll.gameObject.GetComponent<EnemyBase>()){
			Coll.gameObject.GetComponent<EnemyBase>().glowPlane = null;
			GameObject obj = Instantiate(explosion,Coll.gameObject.transform.position, Quaternion.identity);
			Coll.gameObject.AddComponent<WeaponBlackhole>();
			Coll.gameObject.GetComponent<WeaponBlackhole>().posBlackhole = thisTransform.position;
			Coll.gameObject.GetComponent<WeaponBlackhole>().damage = power;
		}else if(Coll.gameObject.GetComponent<EnemyBullet>()){
			GameObject obj = Instantiate(explosion,Coll.gameObject.transform.position, Quaternion.identity);
			Coll.gameObject.AddComponent<WeaponBlackhole>();
			Coll.gameObject.GetComponent<WeaponBlackhole>().posBlackhole = thisTransform.position;
		}
	}
}
