using UnityEngine;

/// <summary>
/// A missile of WeaponRadialMissile: it leaves along its fire angle, turns to the first waypoint
/// (LockOnTargetStart), then to the second (LockOnTargetEnd), and ends there. The first enemy or
/// boss weak point it meets on the way takes power and the missile explodes.
/// </summary>
public class BulletRadialMissile : MonoBehaviour {
	private Transform thisTransform;
	
	public int power = 1;
	public float speed = 40f;
	public float rotSpeed = 4f;
	public float destoryTime = 3f;
	// A waypoint counts as reached within this distance.
	public float reachDistance = 4f;
	
	public GameObject explosion;
	
	private Vector3 targetPosStart;
	private Vector3 targetPosEnd;
	private bool passStart;
	
	void Awake () {
		thisTransform = gameObject.transform;
	}
	
	void Start () {
		Destroy(this.gameObject, destoryTime);
	}
	
	void LockOnTargetStart(Vector3 _pos) {
		targetPosStart = _pos;
	}
	
	void LockOnTargetEnd(Vector3 _pos) {
		targetPosEnd = _pos;
	}
	
	void Update () {
		Vector3 _direction = (passStart ? targetPosEnd : targetPosStart) - thisTransform.position;
		if(_direction.sqrMagnitude < reachDistance*reachDistance) {
			if(passStart) {
				Destroy(this.gameObject);
				return;
			}
			passStart = true;
			_direction = targetPosEnd - thisTransform.position;
		}
		thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, Quaternion.LookRotation(_direction), Time.deltaTime*rotSpeed);
		thisTransform.Translate(Vector3.forward*speed*Time.deltaTime);
	}
	
	void OnTriggerEnter(Collider Coll) {
		if(Coll.gameObject.GetComponent<EnemyBase>()) {
			Coll.gameObject.GetComponent<EnemyBase>().ApplyDamage(power);
		} else if(Coll.gameObject.GetComponent<BossWeakPoint>()) {
			Coll.gameObject.SendMessage("ApplyDamage", power, SendMessageOptions.RequireReceiver);
		} else {
			return;
		}
		if(explosion != null) {
			Instantiate(explosion, thisTransform.position, Quaternion.identity);
		}
		Destroy(this.gameObject);
	}
}
