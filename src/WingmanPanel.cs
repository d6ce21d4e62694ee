/*
 * Forwards the wingman popup actions to the object tagged GameController as messages of the same
 * names.
 */
using UnityEngine;
using UnityEngine.UI;

public class WingmanPanel : MonoBehaviour {

	GameObject gameManager;
	int wingmanNo;

	// Use this for initialization
	void Start () {
		gameManager = GameObject.FindGameObjectWithTag ("GameController");
	}

	void SetWingmanNo(int n){
		wingmanNo = n;
	}

	//messages sent from ui popup
	public void PopupUnlockWingman(){
		// DontRequireReceiver turns an unhandled message into a no-op. gameManager is set only in
		// Start, so a call made before Start fails on a null reference.
		gameManager.SendMessage ("PopupUnlockWingman", SendMessageOptions.DontRequireReceiver);
	}
	public void PopupPurchaseWingman(){
		gameManager.SendMessage ("PopupPurchaseWingman", SendMessageOptions.DontRequireReceiver);
	}
	public void PopupRentWingman(){
		gameManager.SendMessage ("PopupRentWingman", SendMessageOptions.DontRequireReceiver);
	}
	public void PopupLevelUpWingman(){
		gameManager.SendMessage ("PopupLevelUpWingman", SendMessageOptions.DontRequireReceiver); //upgrade
	}
}
