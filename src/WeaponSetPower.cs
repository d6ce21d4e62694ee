/*
 * Splits the level-scaled power evenly across the weapon objects through SetPower; for example, 30
 * over 4 gives 7 each after integer division.
 */
using UnityEngine;

public class WeaponSetPower : MonoBehaviour {
	public int power = 10;
	public int powerIncrement;
	public int powerAddition;
	
	public GameObject[] weapon;
	
	void Start () {
		int _fighterLevel = Mathf.Clamp(ProjectData.fighterLevel[ProjectData.fighterSelect-1],1,10);
		int _levelForPlus = _fighterLevel-1;
		
		power += powerIncrement * _levelForPlus;
		power = power + (int)(power * ProjectData.addPowerRatioFighter * 0.01f);
		
		int amoutBullet = weapon.Length;
		
		power /= amoutBullet;
		
		for(int i = 0 ; i < amoutBullet ; i++) {
			weapon[i].SendMessage("SetPower", power, SendMessageOptions.RequireReceiver);
		}
	}
}
