/*
 * Moves the object along its own forward axis at speed units per second.
 */
using UnityEngine;

public class TranslateForward : MonoBehaviour {
	private Transform thisTransform;
	public float speed = 1f;
	
	private void Start () {
		thisTransform = gameObject.transform;
	}
	
	private void Update () {
		thisTransform.Translate(Vector3.forward*speed*Time.deltaTime);
	}
}
