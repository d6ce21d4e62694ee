/*
 * A laser beam hits each collider entering its trigger with level-scaled power, starts damage over
 * time on it by message and spawns a hit effect. Leaving the trigger cancels that damage over
 * time. Start scales power, beam width and particle size by the fighter level, then destroys the
 * beam after its scaled lifetime.
 */
using UnityEngine; using System.Collections;

public class WeaponUnitedLaser : MonoBehaviour {

	public int power = 100;
	public int powerIncrement;
	public int dotDamagePower = 10;
	public GameObject mesh;
	public GameObject particleObj;
	public float destoryTime = 1f;
	public Object effectHit;

	Transform thisTransform;

	// Use this for initialization
	void Start () {
		thisTransform = gameObject.transform;
		SetWeaponLevel();
		Destroy(gameObject,destoryTime);
	}

	void SetWeaponLevel(){
		int wpnLv = Mathf.Clamp(ProjectData.fighterLevel[ProjectData.fighterSelect-1],1,10);
		int tmpLevel = wpnLv - 1;
		power += powerIncrement*tmpLevel;
		power += (int)(power * ProjectData.addPowerRatioFighter * 0.01f);
		// Damage over time is 1% of final power, truncated, so any power below 100 gives 0.
		dotDamagePower = (int)(power * 0.01f);
		// The factor compares powerIncrement with the already raised power: an increment of 20,
		// power of 200 and level 3 give 1 + 0.1 * 2 = 1.2.
		float ratio = (float)powerIncrement / (float)power;
		ratio = 1f + ratio * tmpLevel;
		destoryTime *= ratio;
		// Only the x scale grows, by the square of the factor; y and z stay as they are.
		mesh.transform.localScale = new Vector3(mesh.transform.localScale.x*ratio*ratio,mesh.transform.localScale.y,mesh.transform.localScale.z);
		particleObj.transform.localScale *= ratio;
	}

	void OnTriggerEnter(Collider Coll){
		if(Coll.gameObject.GetComponent<EnemyBase>()){
			Coll.gameObject.GetComponent<EnemyBase>().ApplyDamage(power);
		}else{
			Coll.gameObject.SendMessage("ApplyDamage", power, SendMessageOptions.DontRequireReceiver);
		}
		Coll.gameObject.SendMessage("StartDotDamage", dotDamagePower, SendMessageOptions.DontRequireReceiver);
		Object obj = Instantiate(effectHit,Coll.transform.position,Quaternion.identity);
	}

	void OnTriggerExit(Collider Coll){
		Coll.gameObject.SendMessage("CancelDotDamage", SendMessageOptions.DontRequireReceiver);
	}
}
