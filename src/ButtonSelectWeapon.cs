/*
 * Holds a weapon number, 1 until a SetWeaponNo message changes it, and sends it to the
 * GameController-tagged object on SelectWeapon.
 */
using UnityEngine;

public class ButtonSelectWeapon : MonoBehaviour
{
	private GameObject gameManager;
	private int takenWeaponNo = 1;
	void Start ()
	{
		gameManager = GameObject.FindGameObjectWithTag("GameController");
	}
	void SetWeaponNo (int i)
	{
		takenWeaponNo = i;
	}
	
	public void SelectWeapon()
	{
		gameManager.SendMessage("SelectWeaponNo", takenWeaponNo);
	}
}
