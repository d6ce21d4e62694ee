/*
 * Relays fighter-panel button presses to the object tagged GameController as named messages; with
 * DontRequireReceiver a press is dropped if nothing there handles that name.
 */
using UnityEngine;

public class FighterPanel : MonoBehaviour
{
	private GameObject gameManager;
    private int fighterNo;
	void Start ()
	{
		gameManager = GameObject.FindGameObjectWithTag("GameController");
	}
    /// <summary>
    /// Stores the number from a SetFighterNo message; the popup relays below send no argument with
    /// their messages.
    /// </summary>
    void SetFighterNo(int n)
    {
        fighterNo = n;
    }

	public void PopupUnlockFighter()
	{
		gameManager.SendMessage("PopupUnlockFighter", SendMessageOptions.DontRequireReceiver);
	}
	public void PopupPurchaseFighter()
	{
		gameManager.SendMessage("PopupPurchaseFighter", SendMessageOptions.DontRequireReceiver);
	}
	public void PopupRentFighter()
	{
		gameManager.SendMessage("PopupRentFighter", SendMessageOptions.DontRequireReceiver);
	}
	public void PopupUpgradeFighter()
	{
		gameManager.SendMessage("PopupUpgradeFighter", SendMessageOptions.DontRequireReceiver);
	}
}
