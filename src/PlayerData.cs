/*
 * Inspector-filled arrays of fighter prefabs, starting bomb values, weaponUnited and wingman
 * entries and per-level interval ratios; data only.
 */
using UnityEngine;

public class PlayerData : MonoBehaviour
{

	public GameObject[] fighter = new GameObject[1];
	public float[] bombStartValue = new float[1];

	public weaponUnited[] weaponUnited = new weaponUnited[1];
	
	public wingman[] wingman = new wingman[1];
	
	public float[] intervalRatioForLevel = new float[1];

	public PlayerData ()
	{
	}
}
