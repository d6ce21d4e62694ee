/*
 * Spawns power-up pickups at z 65 across a random x lane. Each type has its own Invoke chain that
 * reschedules itself. The first delay depends on currentConstellation, and later gaps depend on
 * currentStatus and, for weapons, the constellation. Start sets up all the chains once, and a
 * reward-ad flag adds a one-time burst of three random items. Wingman and life spawns also check
 * ProjectData flags and the fighter's life count.
 */
using UnityEngine;

/// <summary>
/// Schedules each power-up on its own randomized repeating timer, with longer gaps when
/// the game is in infinity mode.
/// </summary>
public class ItemManager : MonoBehaviour {
	public GameObject itemLife;
	public GameObject itemWingman;
	public GameObject itemWeapon;
	public GameObject itemShield;
	public GameObject itemInvincible;
	public GameObject itemChargeBomb;
	public GameObject itemStopEnemy;
	
	public float createRangeX = 25;
	bool wingmanCreate = true;
	
	void Start () 
	{
		// When currentStatus equals 3, no chain is started and the reward-ad burst is skipped too.
		if(ProjectData.currentStatus != 3)
		{
			// Above constellation 4 every first spawn comes later, e.g. weapons after 18 to 25 s
			// instead of 6 to 12 s.
			if(ProjectData.currentConstellation > 4)
			{
				Invoke("CreateWeapon" , Random.Range(18f,25f));
				Invoke("CreateShield" , Random.Range(13f,70f));
				Invoke("CreateInvincible" , Random.Range(24f, 70f));
				Invoke("CreateChargeBomb" , Random.Range(30f, 60f));
				Invoke("CreateStopEnemy" , Random.Range(20f, 80f));
				Invoke("CreateWingman" , Random.Range(23f, 90f));
				Invoke("CreateLife" , Random.Range(70f, 120f));
			}
			else
			{
				Invoke("CreateWeapon" , Random.Range(6f,12f));
				Invoke("CreateShield" , Random.Range(9f,40f));
				Invoke("CreateInvincible" , Random.Range(12f, 45f));
				Invoke("CreateChargeBomb" , Random.Range(20f, 50f));
				Invoke("CreateStopEnemy" , Random.Range(16f, 38f));
				Invoke("CreateWingman" , Random.Range(10f, 60f));
				Invoke("CreateLife" , Random.Range(35f, 80f));
			}
			
			CheckRewardAd();
		}
	}
	
	void CheckRewardAd()
	{
		if(ProjectData.rewardAdGameStart)
		{
			Invoke ("CreateRandom", 2f);
			Invoke ("CreateRandom", 2.5f);
			Invoke ("CreateRandom", 3f);
			// Clearing the flag makes the burst happen only once each time the flag is set.
			ProjectData.rewardAdGameStart = false;
		}
	}
	
	void CreateRandom()
	{
		Vector3 createPos = new Vector3(Random.Range(-15f,15f), 0, 65);
		
		// The int overload excludes 5, so each of the five cases has an equal chance; life and
		// wingman items never come from this burst.
		switch (Random.Range(0,5)) 
		{
		    case 0:
				GameObject obj = Instantiate (itemWeapon, createPos, Quaternion.identity);
				break;
		    case 1:
				obj = Instantiate (itemShield, createPos, Quaternion.identity);
				break;
			case 2:
				obj = Instantiate (itemInvincible, createPos, Quaternion.identity);
				break;
			case 3:
				obj = Instantiate (itemChargeBomb, createPos, Quaternion.identity);
				break;
			case 4:
				obj = Instantiate (itemStopEnemy, createPos, Quaternion.identity);
				break;
		}
	}
	
	void CreateWeapon () 
	{
		Vector3 createPos = new Vector3(Random.Range(-createRangeX,createRangeX), 0, 65);
		GameObject obj = Instantiate (itemWeapon, createPos, Quaternion.identity);
		
		if(ProjectData.currentStatus == (int)GAME_STATUS.ENDLELSS)
		{
			Invoke("CreateWeapon" , Random.Range(30f,80f));
		}
		else
		{
			// Outside ENDLELSS, from constellation 3 on, weapons come every 25 to 40 s; earlier
			// constellations get them every 8 to 12 s.
			if(ProjectData.currentConstellation > 2)
			{
				Invoke("CreateWeapon" , Random.Range(25f, 40f));
			
			}
			else
			{
				Invoke("CreateWeapon" , Random.Range(8f,12f));
			}
		}
	}
	
	void CreateShield () 
	{
		Vector3 createPos = new Vector3(Random.Range(-createRangeX,createRangeX), 0, 65);
		GameObject obj = Instantiate (itemShield, createPos, Quaternion.identity);
		
		if(ProjectData.currentStatus == (int)GAME_STATUS.ENDLELSS)
		{
			Invoke("CreateShield" , Random.Range(40f,100f));
		}
		else
		{
			Invoke("CreateShield" , Random.Range(35f, 80f));
		}
	}
	
	void CreateWingman () 
	{
		// Cancelling first means a call that arrives while another is pending leaves only the
		// chain scheduled below.
		CancelInvoke("CreateWingman");
		
		// A wingman only appears if ProjectData.createWingmanItem is set and 10 s have passed
		// since the last call. Both are cleared below either way, so each setting of the flag
		// gives at most one chance.
		if(ProjectData.createWingmanItem && wingmanCreate)
		{
			Vector3 createPos = new Vector3(Random.Range(-createRangeX,createRangeX), 0, 65);
			GameObject obj = Instantiate (itemWingman, createPos, Quaternion.identity);
		}
		
		if(ProjectData.currentStatus == (int)GAME_STATUS.ENDLELSS)
		{
			Invoke("CreateWingman" , Random.Range(60f,150f));
		}
		else
		{
			Invoke("CreateWingman" , Random.Range(30f, 90f));
		}
		
		ProjectData.createWingmanItem = false;
		wingmanCreate = false;
		Invoke("OnCreateWingman", 10f);
	}
	
	void OnCreateWingman()
	{
		wingmanCreate = true;
	}
	
	void CreateInvincible () 
	{
		Vector3 createPos = new Vector3(Random.Range(-createRangeX,createRangeX), 0, 65);
		GameObject obj = Instantiate (itemInvincible, createPos, Quaternion.identity);
		
		if(ProjectData.currentStatus == (int)GAME_STATUS.ENDLELSS)
		{
			Invoke("CreateInvincible" , Random.Range(60f,180f));
		}
		else
		{
			Invoke("CreateInvincible" , Random.Range(40f, 90f));
		}
	}
	
	void CreateChargeBomb () 
	{
		Vector3 createPos = new Vector3(Random.Range(-createRangeX,createRangeX), 0, 65);
		GameObject obj = Instantiate (itemChargeBomb, createPos, Quaternion.identity);
		
		if(ProjectData.currentStatus == (int)GAME_STATUS.ENDLELSS)
		{
			Invoke("CreateChargeBomb" , Random.Range(90f,200f));
		}
		else
		{
			Invoke("CreateChargeBomb" , Random.Range(60f, 90f));
		}
	}
	
	void CreateStopEnemy () 
	{
		Vector3 createPos = new Vector3(Random.Range(-createRangeX,createRangeX), 0, 65);
		GameObject obj = Instantiate (itemStopEnemy, createPos, Quaternion.identity);
		
		if(ProjectData.currentStatus == (int)GAME_STATUS.ENDLELSS)
		{
			Invoke("CreateStopEnemy" , Random.Range(80f,180f));
		}
		else
		{
			Invoke("CreateStopEnemy" , Random.Range(30f, 80f));
		}
	}
	
	void CreateLife () 
	{
		if(ProjectData._fighterLife < 3)
		{
			Vector3 createPos = new Vector3(Random.Range(-createRangeX,createRangeX), 0, 65);
			GameObject obj = Instantiate (itemLife, createPos, Quaternion.identity);
		}
		else
		{
			// At three or more lives a weapon replaces the life item. The pending weapon call is
			// cancelled because CreateWeapon schedules its own next call, which would otherwise
			// leave two weapon chains running.
			CancelInvoke("CreateWeapon");
			CreateWeapon();
		}
		
		if(ProjectData.currentStatus == (int)GAME_STATUS.ENDLELSS)
		{
			Invoke("CreateLife" , Random.Range(100f,300f));
		}
		else
		{
			Invoke("CreateLife" , Random.Range(60f, 90f));
		}
	}
}
