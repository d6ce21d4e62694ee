/*
 * Moves an enemy forward with a speed that eases from speedFirst toward speedSecond. After
 * finishTime seconds it eases toward speedFinal instead. The collider stays off for colStart
 * seconds.
 */
using UnityEngine;

[AddComponentMenu("OBJECT/Enemy/EnemyChangeSpeed")]

public class EnemyChangeSpeed : MonoBehaviour {
	private Transform thisTransform;
	public float colStart = 1f;
	private Vector3 direction;
	public float speedFirst = 10f;
	public float speedSecond = 10f;
	public float speedFinal = 10f;
	private float speed = 1f;
	public float ratioSpeedChange = 1f;
	private float toSpeed =1f;
	public float finishTime = 6f;
	
	
	private void Awake () {
		thisTransform = transform;
	}
	
	private void Start () {
		speed = speedFirst;
		toSpeed = speedSecond;
		direction = new Vector3(0,0,1);
		
		gameObject.GetComponent<SphereCollider>().enabled = false;
		
		Invoke("ChangeSpeed", finishTime);
		Invoke("CollStart",colStart);
	}
	
	private void SpeedDown (float _ratio){
		speed *= _ratio;
		toSpeed*= _ratio;
		// All three are scaled so the later switch to speedFinal stays slowed. With a zero ratio
		// the object never moves again.
		speedFinal *= _ratio;
		
		if(_ratio==0) {
			Destroy(gameObject,30);			
		}
	}
	
	private void Update () {
		// This is frame-rate-weighted easing: each frame closes a fraction deltaTime times
		// ratioSpeedChange of the remaining gap.
		speed = Mathf.Lerp(speed, toSpeed, Time.deltaTime* ratioSpeedChange);
		
		thisTransform.Translate(direction*speed*Time.deltaTime );
	}
	
	private void ChangeSpeed () {
		toSpeed = speedFinal; 
		direction = new Vector3(0,0,1); 
	}
	
	private void CollStart () {
		gameObject.GetComponent<SphereCollider>().enabled = true;
	}
}
