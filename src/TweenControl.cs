/*
 * Selects one of four tween components by tweenType and plays it forward, plays it in reverse, or
 * resets it. It remembers the last direction in toForward so CompleteTween can deactivate the
 * object only after a reverse run.
 */
using UnityEngine;

public class TweenControl : MonoBehaviour {
	/// <summary>
	/// Any value outside 0 to 3 makes the tween methods change only the direction flag.
	/// </summary>
	public int tweenType = 0; //0-pos, 1-rot, 2-scale, 3-alpha
	
	private bool toForward =true;
	
	private void ReplayTween () {
		// ResetTween also sets the flag back to forward, so a completion after a reset does not
		// deactivate the object.
		toForward=true;
		switch (tweenType) {
		case 0:
			GetComponent<TweenPosition>().PlayForward();
			break;
		case 1:
			GetComponent<TweenRotation>().PlayForward();
			break;
		case 2:
			GetComponent<TweenScale>().PlayForward();
			break;
		case 3:
			GetComponent<TweenAlpha>().PlayForward();
			break;		
		};
	}
	
	private void ReverseTween () {
		toForward=false;
		switch (tweenType) {
		case 0:
			GetComponent<TweenPosition>().PlayReverse();
			break;
		case 1:
			GetComponent<TweenRotation>().PlayReverse();
			break;
		case 2:
			GetComponent<TweenScale>().PlayReverse();
			break;
		case 3:
			GetComponent<TweenAlpha>().PlayReverse();
			break;		
		};
	}
	
	private void ResetTween () {
		toForward=true;
		switch (tweenType) {
		case 0:
			GetComponent<TweenPosition>().ResetToBeginning();
			break;
		case 1:
			GetComponent<TweenRotation>().ResetToBeginning();
			break;
		case 2:
			GetComponent<TweenScale>().ResetToBeginning();
			break;
		case 3:
			GetComponent<TweenAlpha>().ResetToBeginning();
			break;		
		};
	}
	
	/// <summary>
	/// Deactivates the object only if the last command was ReverseTween, so a reverse run ends with
	/// the object hidden.
	/// </summary>
	public void CompleteTween () {
		if(toForward==false){
		gameObject.SetActive(false);
		}
	}
}
