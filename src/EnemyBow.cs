/*
 * Spawns a bow enemy at a random spot and keeps re-aiming it at the player every half to one
 * second. Before it fires it only rotates in place. After fireTime seconds the Fire coroutine
 * spawns effectFire, stretches the objectArc child and sets fire, from then on Update only moves
 * it forward. SpeedDown cancels a launch that is still pending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyBow : MonoBehaviour {
	private Transform thisTransform;
	private GameObject target;
	private Vector3 direction = new Vector3(0,0,-1);
	private Quaternion toRotation;
	public float startTracking = 1f;
	public float colStart = 1f;
	public GameObject effectFire;
	private bool fire = false;
	public float speed = 20f;
	public float rotSpeed = 10f;
	public float fireTime = 5f;
	
	private void Awake () {
		thisTransform=transform;
	}
	
	
	
	private void SetPlayer (GameObject _obj){
		target = _obj;
	}
	
	private void Start () {
		float x = Random.Range(-25f, 26f);
		float z = Random.Range(15f, 55f);
		thisTransform.position = new Vector3(x, 0, z);
		// Spawns farther away move faster; for example, z 40 turns the default speed of 20 into
		// 60.
		speed += z;
		
		toRotation = Quaternion.LookRotation(direction);
		gameObject.GetComponent<SphereCollider>().enabled = false;
		Invoke("CollStart",colStart);
		
		Invoke("TrackingPlayer",startTracking);
		
		// The default 5 seconds becomes a value from 4 to 6.5 seconds.
		fireTime += Random.Range(-fireTime*0.2f, fireTime*0.3f);
		
		StartCoroutine("Fire");
	}
	
	private IEnumerator Fire () {
		yield return new WaitForSeconds(fireTime);
		
		Object _eff = Instantiate(effectFire, thisTransform.position, thisTransform.rotation);
		yield return new WaitForSeconds(0.1f);
		// The short pause lets the effect appear before the bow starts moving.
		fire = true;
		thisTransform.Find("objectArc").gameObject.transform.localScale = new Vector3(0.3f, 1, 2);
	}
	
	private void CollStart () {
		gameObject.GetComponent<SphereCollider>().enabled = true;
	}
	
	private void TrackingPlayer () {
		if (target) {
		direction = target.transform.position - thisTransform.position ;
		}
		toRotation = Quaternion.LookRotation(direction);  
		// Reschedules itself, so re-aiming keeps going for the object's whole life.
		Invoke("TrackingPlayer",Random.Range(0.5f,1f));	
	}
	
	private void SpeedDown (float _ratio){
		speed *= _ratio;	
		rotSpeed *= _ratio;
			
		// Stopping by name works because the coroutine was started by name. A bow that was slowed
		// before its timer ran out never launches.
		StopCoroutine("Fire");
		
		if(_ratio==0) {
			Destroy(gameObject,30);			
		}
	}
	
	private void Update () {
		if(fire) {
			thisTransform.Translate(new Vector3(0,0,1)*speed*Time.deltaTime );
		} else {
			// Turning happens only before launch; once fire is set, the heading is fixed.
			thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation , toRotation , Time.deltaTime* rotSpeed);
		}
	}
	
}
