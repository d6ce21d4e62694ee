/*
 * Each LateUpdate, moves the object toward refTransform by at most speed times deltaTime units. It
 * never overshoots, and it does nothing while no reference is set.
 */
using UnityEngine;

public class TrackingPosition : MonoBehaviour {
	private Transform thisTransform;
	public Transform refTransform;
	public float speed = 1f;
	
	private void Awake () {
		thisTransform = transform;
	}
	
	private void LateUpdate () {
		if(refTransform) {
			thisTransform.position = Vector3.MoveTowards(thisTransform.position, refTransform.position, Time.deltaTime*speed);
		}
	}
}
