using UnityEngine;

/// <summary>
/// A missile of WeaponGuidedMissile: power is set right after Instantiate and LockOnTarget gives
/// it the transform to home on. It turns toward the target while flying forward and keeps its
/// heading once the target is gone; the first enemy or boss weak point it meets takes power and the
/// missile explodes.
/// </summary>
public class BulletGuidedMissile : MonoBehaviour {
	private Transform thisTransform;
	private Transform target;
	
	public int power = 1;
	public float speed = 40f;
	public float rotSpeed = 4f;
	public float destoryTime = 3f;
	
	public GameObject explosion;
	
	void Awake () {
		thisTransform = gameObject.transform;
	}
	
	void Start () {
		Destroy(this.gameObject, destoryTime);
	}
	
	void LockOnTarget(Transform _target) {
		target = _target;
	}
	
	void Update () {
		if(target) {
			Vector3 _direction = target.position - thisTransform.position;
			if(_direction.sqrMagnitude > 0.01f) {
				thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, Quaternion.LookRotation(_direction), Time.deltaTime*rotSpeed);
			}
		}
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
