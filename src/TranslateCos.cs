/*
 * Makes an object oscillate sideways along its local x axis. Integrating cos(tick) gives a
 * sine-shaped offset with an amplitude of moveValue divided by frequencyV.
 */
using UnityEngine;

public class TranslateCos : MonoBehaviour {
	private Transform thisTransform;
	
	private float tick;
	
	public float moveValue = 1f;
	public float frequencyV = 1f;
	public bool random = true;
	
	private void Start () {
		thisTransform = gameObject.transform;
	}
	
	private void OnEnable () {
		// Resetting tick restarts the swing from its centre each time the object is enabled.
		tick = 0f;
		
		if(random) {
			if(Random.Range(0,2)>0){
				moveValue *= 1f;
			} else {
				// The sign flip multiplies the current value, so each enable may reverse the
				// direction left by the previous one.
				moveValue *= -1f;
			}
		}
		
	}
	
	private void Update () {
		tick += frequencyV* Time.deltaTime;
		float cosValue = Mathf.Cos(tick)*moveValue *Time.deltaTime;
		thisTransform.Translate(Vector3.left*cosValue);
	}
}
