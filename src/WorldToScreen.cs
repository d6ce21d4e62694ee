using UnityEngine;

public class WorldToScreen : MonoBehaviour {
	
	private Transform thisTransform;
	public float	 scHeight = 1280f;	// capture height you want to see
	public Transform targetTransform;
	private float  	 screenH;			// screen vertical per capture size
	private float 	 ratioWH;
	private float	 shiftW;			// Shifting one screen coordinates
	private float	 shiftH;			// Shifting one screen coordinates
	
	void Awake () {
		thisTransform = transform;
	}
	
	void Start () {

		float widthR  = Screen.width;
		float heightR = Screen.height;

	  // This reduces to scHeight/heightR, so both axes share one scale; e.g. 1280 over a 640-pixel
	  // screen gives 2.
	  ratioWH = scHeight*widthR/heightR/widthR;			 //	Adjust the ratios	
	  screenH = scHeight/heightR;
		shiftW 	= widthR/2.0f;											 //	Shifting camera center (left bottom)
		shiftH  = heightR/2.0f;
	
	}
	
	void LateUpdate() {
		if(targetTransform != null) {
			Vector3 camP=Camera.main.WorldToScreenPoint(targetTransform.position);
		
			// Offsets are taken from the screen centre, so the target at mid-screen maps to the
			// local origin.
			thisTransform.localPosition = new Vector3((camP.x - shiftW) * ratioWH,
																								(camP.y - shiftH) * screenH,
																								0      );
		} else {
			// Once hidden, LateUpdate stops, so showing it again needs a target set first.
			gameObject.SetActive(false);
		}
	}
	
	void GetTargetTransform (Transform _target) {
		targetTransform = _target;
	}
}
