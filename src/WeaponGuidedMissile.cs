/*
 * Launcher that splits its level-scaled power across BulletGuidedMissile shots: 0.1 s after Start
 * it fans amoutBullet of them at spread-out target points, and each EnemyBase or BossWeakPoint
 * entering its trigger draws one more from the same stock, locked onto it.
 */
using UnityEngine;

public class WeaponGuidedMissile : MonoBehaviour {
	private Transform thisTransform;
	public int powerIncrement;
	
	public int power = 10;
	public float destoryTime = 3f;
	
	Vector3 playerPos;
	public int amoutBullet = 10;
	float fireAngle;
	
	public GameObject bullet;
	
	bool targetOn;
	Transform targetTransform;
	public GameObject tragetNull;
	
	void SetPlayerPos(Vector3 _pos) {
		playerPos = _pos;
	}
	void Start () {
		thisTransform = gameObject.transform;
		Destroy (this.gameObject, destoryTime);
		// The count uses the unclamped level: 2*level + 2 with a floor of 4, so levels 0 and 1
		// give 4 and level 5 gives 12, which fireAngle spaces 30 degrees apart.
		amoutBullet = (ProjectData.fighterLevel[ProjectData.fighterSelect-1] * 2) + 2;
		if(amoutBullet<4) {
			amoutBullet = 4;
		}
		
		fireAngle = 360f/amoutBullet;
		
		int _fighterLevel = Mathf.Clamp(ProjectData.fighterLevel[ProjectData.fighterSelect-1],1,10);
		int _levelForPlus = _fighterLevel-1;
		
		power += powerIncrement * _levelForPlus;
		power = power + (int)(power * ProjectData.addPowerRatioFighter * 0.01f);
		
		
		// Integer division: power 10, powerIncrement 5 and level 5 give 30, which over 12 shots
		// leaves 2 each.
		power /= amoutBullet;
		string _damage = bullet.GetComponent<BulletGuidedMissile>().power.ToString();

		Invoke("JustFire", 0.1f);
	}

	void Fire() {
		if(targetOn) {
			float _addAngle = fireAngle*amoutBullet + 90;
			Quaternion _toRotation2 = Quaternion.Euler(0,_addAngle,0);

			GameObject _bulletS = Instantiate(bullet, thisTransform.position, _toRotation2);
			_bulletS.GetComponent<BulletGuidedMissile>().power = power;
			
			_bulletS.SendMessage("LockOnTarget", targetTransform, SendMessageOptions.RequireReceiver);
		}
	}
	
	void JustFire() {
		float _changeXDirection = -1f;
		for(int i = 0; i<amoutBullet;i++) {
			float _addAngle = fireAngle*i + 90;
			Quaternion _toRotation2 = Quaternion.Euler(0,_addAngle,0);
			
			GameObject _bulletS = Instantiate(bullet, thisTransform.position, _toRotation2);
			_bulletS.GetComponent<BulletGuidedMissile>().power = power;
			
			// The sign flips on each pass, so target x runs 0, -3, 6, -9 and so on at z 65; the
			// markers are removed after 1 s.
			_changeXDirection *=-1;
			Vector3 _tragePos = new Vector3(i*_changeXDirection*3f, 0,65f);
			GameObject _trageNull = Instantiate( tragetNull , _tragePos, Quaternion.identity);
			
			_bulletS.SendMessage("LockOnTarget", _trageNull.transform, SendMessageOptions.RequireReceiver);
			
			Destroy(_trageNull, 1f);
		}
	}
	
	void OnTriggerEnter(Collider Coll) {
		if(Coll.gameObject.GetComponent<EnemyBase>()) {
			targetOn = true;
			// Contacts during the first 0.1 s also lower the count that JustFire spreads.
			if(amoutBullet > 0) {
				amoutBullet--;
				targetTransform = Coll.transform;
				Fire();
			}
		} else if(Coll.gameObject.GetComponent<BossWeakPoint>()) {
			targetOn = true;
			if(amoutBullet > 0) {
				amoutBullet--;
				targetTransform = Coll.transform;
				Fire();
			}
		}
	}
}
