/*
 * Spins an object about a random axis, with each component's rate chosen from ±100 and scaled by
 * speedRotation, in degrees per second.
 */
using UnityEngine;

public class RotateRandom : MonoBehaviour {
	private Transform thisTransform;
	private Vector3 rotateValue;
	public float speedRotation = 10f;
	
	private void Start () {
		thisTransform = gameObject.transform;
		rotateValue = new Vector3(Random.Range(-100f, 100f), Random.Range(-100f, 100f),  Random.Range(-100f, 100f));
	}
	
	private void Update () {
		thisTransform.Rotate(rotateValue * Time.deltaTime*speedRotation);
	}
}
