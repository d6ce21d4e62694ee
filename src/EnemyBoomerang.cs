/*
 * Moves a spinning enemy forward and turns it once, after startTracking seconds, toward a player
 * set through SetPlayer. If no player is set, it keeps heading down negative z. Speed grows as the
 * object's z falls below 65. The same speed drives how fast it turns and how fast the mesh spins.
 */
using UnityEngine;

[AddComponentMenu("OBJECT/Enemy/EnemBoomerang")]
public class EnemyBoomerang : MonoBehaviour {
	private Transform thisTransform;
	private GameObject target;
	public GameObject meshObject;
	private Vector3 direction = new Vector3(0,0,-1);
	private Quaternion toRotation;
	public float startTracking = 1f;
	public float colStart = 1f;
	public float speed = 1f;
	private float _speed = 1f;
	public float speedChangeRatio = 1f;
	public float rotRatio = 0.5f;
	
	private void Awake () {
		thisTransform = transform;
	}
	
	private void SetPlayer (GameObject _obj){
		target =  _obj;
	}
	
	private void Start () {
		gameObject.GetComponent<SphereCollider>().enabled = false;
		
		toRotation = Quaternion.LookRotation(direction);
		
		// Scales each instance's acceleration by a random factor from 0.8 to 1.2.
		speedChangeRatio *= Random.Range(0.8f, 1.2f);
		
		Invoke("CollStart",colStart);
		Invoke("TrackingPlayer",startTracking);
	}
	
	private void CollStart () {
		gameObject.GetComponent<SphereCollider>().enabled = true;
	}
	
	private void TrackingPlayer () {
		if (target) {
			direction = target.transform.position - thisTransform.position ;
		} else {
			direction = new Vector3(0,0,-1);
		}
		
		toRotation = Quaternion.LookRotation(direction);  	
	}
	
	private void SpeedDown (float _ratio){
		speed *= _ratio;
		_speed *= _ratio;
		// _speed is recomputed every frame, so only speed and speedChangeRatio carry the slowdown
		// forward.
		speedChangeRatio *= _ratio;
		
		if(_ratio==0) {
			Destroy(gameObject,30);			
		}
	}
	
	private void Update () {
		// Example: speed 1 and ratio 1 give 1 at z 65 and 21 at z 45. Above z 65 the extra term is
		// negative.
		_speed = speed+ (65-thisTransform.position.z)*speedChangeRatio;
		thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, toRotation , Time.deltaTime* _speed * rotRatio);
		thisTransform.Translate(new Vector3(0,0,1)*_speed*Time.deltaTime);
		
		// The mesh spins about y at twelve times the movement speed, in degrees per second.
		meshObject.transform.Rotate(0,Time.deltaTime*_speed*12,0);
	}
}
