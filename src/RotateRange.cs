/*
 * Sways an object's local rotation between rotationMin and rotationMax. Starting after
 * startRotation seconds, it picks a new target side and easing speed every 0.3 to 1.3 seconds.
 */
using UnityEngine;

public class RotateRange : MonoBehaviour {
	private Transform thisTransform;
	private Vector3 _rot;
	public float startRotation = 1f;
	public float speedRotation = 1f;
	private float _speedRotation;
	public bool randomSpeed = false;
	public Vector3 rotationMin;
	public Vector3 rotationMax;
	
	private bool directionR = true;
	
	private void Start () {
		thisTransform = gameObject.transform;
		_rot = thisTransform.localRotation.eulerAngles;
		Invoke("ChangeDirection",startRotation);
	}
	
	private void ChangeDirection () {
		if(!randomSpeed) {
			_speedRotation = speedRotation;
		} else {
			// With randomSpeed set, the rate varies between 0.2 and 1.8 times speedRotation.
			_speedRotation = speedRotation + Random.Range(-speedRotation*0.8f, speedRotation*0.8f);
		}
		
		
		// The integer range 0 to 9 makes values 6 to 9 pass, so rotationMin is chosen 40% of the
		// time.
		if(Random.Range(0,10)>5){
			directionR = true;
		}else {
			directionR = false;
		}
		
		Invoke("ChangeDirection",Random.Range(0.3f, 1.3f));
	}
	
	private void Update () {
		if(directionR) {
			// Until the first ChangeDirection call, _speedRotation is zero and the rotation does
			// not move. The Euler angles are blended one component at a time.
			_rot = Vector3.Lerp(_rot, rotationMin, _speedRotation*Time.deltaTime);
		} else {
			_rot = Vector3.Lerp(_rot, rotationMax, _speedRotation*Time.deltaTime);
		}
		
		thisTransform.localRotation = Quaternion.Euler(_rot);
	}
}
