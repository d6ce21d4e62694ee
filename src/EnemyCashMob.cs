/*
 * Moves an object steadily along its local positive z at a speed randomised by ±0.5, keeping its
 * collider off for colStart seconds. When the component is disabled, including when it is
 * destroyed, it sets ProjectData.statusCashMob to -1.
 */
using UnityEngine;

[AddComponentMenu("OBJECT/Enemy/EnemyBomb")]

public class EnemyCashMob : MonoBehaviour {
	private Transform thisTransform;
	public float colStart = 1f;
	private Vector3 direction;
	public float speed = 2f;
	
	private void Awake () {
		thisTransform = transform;
	}
	
	private void Start () {
		gameObject.GetComponent<SphereCollider>().enabled = false;
		
		direction = new Vector3(0,0,1);
		
		speed += Random.Range(-0.5f, 0.5f);
		
		Invoke("CollStart",colStart);
	}
	
	
	private void CollStart () {
		gameObject.GetComponent<SphereCollider>().enabled = true;
	}
	
	private void SpeedDown (float _ratio){
		speed *= _ratio;
		
		if(_ratio==0) {
			// A zero ratio stops the object, and the object is then removed 30 seconds later.
			Destroy(gameObject,30);			
		}
	}
	
	private void OnDisable () {
		ProjectData.statusCashMob = -1;
	}
	
	private void Update () {
		thisTransform.Translate(direction*speed*Time.deltaTime);
	}
}
