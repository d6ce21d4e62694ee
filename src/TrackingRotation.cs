/*
 * Each frame turns this object toward refTransform's rotation by at most speed degrees per second,
 * so it trails smoothly.
 */
using UnityEngine;

public class TrackingRotation : MonoBehaviour
{
	private Transform thisTransform;
	public	Transform refTransform;
	public	float speed = 1;		
	
	void Awake () {
		thisTransform = transform;
	}
	void LateUpdate () {
		thisTransform.rotation = Quaternion.RotateTowards(thisTransform.rotation,refTransform.rotation,Time.deltaTime*speed);
	}
}
