/*
 * Drives an enemy forward along its local z axis while it turns smoothly toward a chosen facing.
 * The facing starts as negative z and switches once, after startTracking seconds, to point at
 * targetPos. The collider stays off for colStart seconds. With random set, a repeating timer
 * re-rolls the speed target and Update eases toward it. SpeedDown scales every speed value.
 */
using UnityEngine;

[AddComponentMenu("OBJECT/Enemy/Enemy1")]
public class Enemy : MonoBehaviour {
	private Transform thisTransform;
	private Vector3 targetPos;
	private Vector3 direction;
	private Quaternion toRotation;
	public float startTracking = 1f;
	public float colStart = 1f;
	public float speed = 2f;
	private float _speed;
	private float rotateSpeed = 1f;
	public bool random = false;
	private float fromSpeed = 1f;
	public float randomSpeed = 1f;
	public float rangeX = 0;
	
	private void Awake () {
		thisTransform = transform;
	}
	
	private void SetTargetPosX (float posX){
		// The target x is posX plus a random offset within ±rangeX, with y and z at zero; for
		// example, posX 3 and rangeX 2 give x between 1 and 5.
		float _posX = Random.Range(-rangeX, rangeX)+posX;
		targetPos = new Vector3(_posX, 0, 0);
	}
	
	private void Start () {
		gameObject.GetComponent<SphereCollider>().enabled = false;
		
		direction = new Vector3(0,0,-1);
		toRotation = Quaternion.LookRotation(direction);
		
		Invoke("CollStart",colStart);
		
		// Jitters the tracking delay: the default 1 becomes a value from 0.4 to 1.7 seconds.
		startTracking += Random.Range(-0.6f, 0.7f);
		Invoke("TrackingPlayer",startTracking);
		
		
		if(random) {
			fromSpeed = speed;
			InvokeRepeating("ChangeSpeed",Random.Range(0.1f, 0.3f), Random.Range(0.1f, 0.3f));
		} else {
			_speed = speed;
		}
	}
	
	private void ChangeSpeed () {
		// For example, fromSpeed 2 and randomSpeed 1 give a speed from 1 to 3 and a turn rate from
		// 0.5 to 1.5.
		speed = fromSpeed + Random.Range(-randomSpeed, randomSpeed);
		rotateSpeed = speed*0.5f;
	}
	
	private void CollStart () {
		gameObject.GetComponent<SphereCollider>().enabled = true;
	}
	
	private void TrackingPlayer () {

		direction = targetPos - thisTransform.position ;
		toRotation = Quaternion.LookRotation(direction);  	
	}
	
	private void SpeedDown (float _ratio){
		speed *= _ratio;
		_speed *= _ratio;
		
		fromSpeed*= _ratio;
		randomSpeed *= _ratio;
		rotateSpeed *= _ratio;
		
		// After a zero ratio the repeating re-roll still runs, but fromSpeed and randomSpeed are
		// both zero, so speed stays at zero.
		if(_ratio==0) {
			Destroy(gameObject,30);			
		}
	}
	
	private void Update () {
		thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation , toRotation , Time.deltaTime*rotateSpeed);
		if(random) {
			// In random mode _speed starts at zero and eases in, rather than being copied from
			// speed in Start.
			_speed = Mathf.Lerp(_speed, speed, Time.deltaTime*20);
		}
		thisTransform.Translate(new Vector3(0,0,1)*_speed*Time.deltaTime);
	}
}
