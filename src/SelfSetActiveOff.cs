/*
 * Deactivates the object once offTime runs out, then restores offTime so a later reactivation
 * restarts the countdown.
 */
using UnityEngine;

public class SelfSetActiveOff : MonoBehaviour {
	
	public float offTime;
	private float tempTime;
	
	void Start () {
		tempTime = offTime;
	}

	void Update () {
		if(( offTime -= Time.deltaTime ) < 0 ) {
			ActiveOff();
		}
	}
	
	void ActiveOff () {
		offTime = tempTime;
		gameObject.SetActive(false);
	}
}
