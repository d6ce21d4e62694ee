/*
 * EMP burst that lives destoryTime seconds, slows and starts damage over time on the enemies it
 * touches, and hits other colliders once with ten times the dot power.
 */
using UnityEngine;

public class WeaponEmp : MonoBehaviour {
	public int powerIncrement;
	
	public int dotPower = 1;
	public float destoryTime = 0.5f;
	
	public float enemySpeedDownRatio = 0.2f;
	
	public GameObject effectForEnemy;
	
	void Start () {
		SetWeaponLevel();
		
		Destroy(this.gameObject, destoryTime);
	}

	void SetWeaponLevel() {
		int _fighterLevel = Mathf.Clamp(ProjectData.fighterLevel[ProjectData.fighterSelect-1],1,10);
		int _levelForPlus = _fighterLevel -1;
		
		// Example: dotPower 1, powerIncrement 1 and level 3 give 3; addPowerRatioFighter 50 adds 1
		// (1.5 truncated), for 4.
		dotPower += powerIncrement * _levelForPlus;
		dotPower = dotPower + (int)(dotPower * ProjectData.addPowerRatioFighter * 0.01f);

	}
	
	void OnTriggerEnter(Collider Coll) {
		if(Coll.gameObject.GetComponent<EnemyBase>()) {
			Coll.gameObject.SendMessage("SpeedDown", enemySpeedDownRatio, SendMessageOptions.RequireReceiver);
			Coll.gameObject.SendMessage("StartDotDamage", dotPower, SendMessageOptions.RequireReceiver);
			
			GameObject _effect = Instantiate(effectForEnemy);
			float _randomDirection = Random.Range(0f,360f);
			// The same random angle is used on all three axes; the effect is then parented to the
			// enemy and centred on it.
			_effect.transform.rotation = Quaternion.Euler(_randomDirection, _randomDirection, _randomDirection);
			
			_effect.transform.parent = Coll.gameObject.transform;
			_effect.transform.localPosition = Vector3.zero;
		} else {
			Coll.gameObject.SendMessage("ApplyDamage", dotPower*10, SendMessageOptions.RequireReceiver);
		}
	}
}
