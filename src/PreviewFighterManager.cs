/*
 * Builds and animates a preview of the selected fighter, its wingmen and its special weapon.
 * SelectFighter and SelectWingman, reached by message, tear down the current objects and rebuild
 * them: CreateWingman reads a formation table and spawns wingmen, SetFighter respawns the fighter
 * and starts its bullets, and DisplayProgress adds the special-weapon mark. Update swings
 * playrSubRatioPos between 0.05 and 1.0, and LateUpdate uses it to blend each wingman between a
 * point behind the player and its formation slot. Selections live in ProjectData's static arrays,
 * indexed by the 1-based fighter or wingman number minus one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PreviewFighterManager : MonoBehaviour
{
	public GameObject gameManager;
	public Transform playerTransform;
	public Transform playerTrackingTransform;
	/// <summary>
	/// Formation slots read from the wingman table; CreateWingman resizes this to amountWingman
	/// entries.
	/// </summary>
	private Vector3[] wingmanPosition = new Vector3[2];
	private Vector3 wingmanFromPosition;
	private int wingmanNo = 0;
	public float trackingSpeed = 10.0f;
	public float speedTrackingWingman = 6.0f;
	public float speedWingman = 1.0f;
	public GameObject fighterMain;
	public GameObject playerData;
	private GameObject currentFighter;
	/// <summary>
	/// Starts as one empty slot so DestroyWingman can loop before any wingman has been created.
	/// </summary>
	private GameObject[] currentWingman = new GameObject[1];
	/// <summary>
	/// Blend factor: 0 puts a wingman at wingmanFromPosition, 1 puts it in its slot; it also scales
	/// the tracking wingmen's x offsets.
	/// </summary>
	private float playrSubRatioPos = 0.5f;
	private bool statusUnite = false;
	private GameObject _unitedMark;
	/// <summary>
	/// Holds only the most recent instance spawned by FireUnitedWeapon.
	/// </summary>
	private Object _uniteWeapon;
	/// <summary>
	/// Formation wingmen, at most 4; any count from the level table above 4 becomes tracking
	/// wingmen.
	/// </summary>
	private int amountWingman = 0;
	private int amountTrackingWingman = 0;
	private int maxWingman = 0;
	private int sumWingman = 0;
	private GameObject[] currentTrackingWingman = new GameObject[1];
	private Vector3[] trackingWingmanPos = new Vector3[1];
	private float[] rotateWingman;
	public GameObject defensiveShieldPrefab;
	private GameObject defensiveShield;
	public GameObject trackingTarget;
	public float spaceTrackingWingman;
	/// <summary>
	/// Signed rate per second for playrSubRatioPos, either speedWingman or its negative.
	/// </summary>
	private float toward = 1.0f;
	/// <summary>
	/// True while playrSubRatioPos moves; false during the pause before a scheduled TowardAdd or
	/// TowardSub.
	/// </summary>
	private bool once = true;
	private int bulletLevel = 1;
	private float bulletInterval = 1.0f;
	/// <summary>
	/// False until the first SelectWingman, so that first call sends no DestroyOldBullet.
	/// </summary>
	private bool sceneLoaded = false;
    public GameObject displayFormation;

    public UISlider bombValueSlider;

    public UILabel bombValue;
	private GameObject _bullet;
    
    private bool noWaitDisplay = false;   // 비행기 선택창에서 "Select" , "Unlock" , "Purchase" , "Rent" 버튼을 누를때  딜레이를 줄 것인지 확인
    // * noWaitDisplay = true이면 딜레이 없음. 바로 화면에 출력, 기본값 false

    void Start ()
	{
		toward = speedWingman;
	}
	
  /// <summary>
  /// Example with speedWingman 1: after a selection the ratio starts at 0.9, passes 1.0 in about
  /// 0.1 s, is clamped and held for 1.5 s, then falls to 0.05, holds 0.8 s and rises again.
  /// </summary>
  void Update ()
	{
		// Bounds are checked before the step, so the ratio can overshoot by one frame's step; the
		// next frame clamps it and stops movement until the invoke fires.
		if(playrSubRatioPos < 0.05f && once == true)
		{
			playrSubRatioPos = 0.05f;	// value fixed
			once = false;
			Invoke("TowardAdd", 0.8f);
		}
		else if(playrSubRatioPos > 1.0f && once ==true)
		{
			playrSubRatioPos = 1.0f;	// value fixed
			once = false;
			Invoke("TowardSub", 1.5f);
		}
		if(once == true)
		{
			playrSubRatioPos += Time.deltaTime * toward;
		}
	}
	void TowardAdd()
	{
		once = true;
		toward = speedWingman;
	}
	void TowardSub()
	{
		once = true;
		toward = -speedWingman;
	}
	
	
	
	/// <summary>
	/// Runs after Update has moved the ratio, so every wingman uses this frame's value.
	/// </summary>
	void LateUpdate ()
	{
		// Each frame closes a fraction of the gap, e.g. 10 × 0.016 = 16% at 60 fps, giving a
		// trailing follow.
		playerTrackingTransform.position = Vector3.Lerp(playerTrackingTransform.position,playerTransform.position, Time.deltaTime * trackingSpeed);
		for(int i = 0;i < amountWingman;i++)
		{
			// Entries can be destroyed objects during the delay between DestroyWingman and
			// CreateWingman replacing the array.
			if(currentWingman[i])
			{
                // Position and yaw blend together: at ratio 0 the wingman sits 5.6 units behind
                // with yaw 0, at 1 it is in its slot at its table rotation.
                currentWingman[i].transform.localPosition = playerTrackingTransform.position + Vector3.Lerp(wingmanFromPosition, wingmanPosition[i], playrSubRatioPos);

                float rotateValue = Mathf.Lerp(0.0f, rotateWingman[i], playrSubRatioPos);
				currentWingman[i].transform.rotation = Quaternion.Euler(0,rotateValue,0);
			}
		}
		for(int j = 0;j < amountTrackingWingman;j++)
		{
			if(currentTrackingWingman[j])
			{
                // Only x is scaled by the ratio, so tracking wingmen spread and close sideways at
                // fixed depth, then ease toward that point at speedTrackingWingman.
                Vector3 desPosition = new Vector3(trackingWingmanPos[j].x * playrSubRatioPos, trackingWingmanPos[j].y, trackingWingmanPos[j].z);
				Vector3 posOffset = playerTrackingTransform.position + desPosition;
				currentTrackingWingman[j].transform.position = Vector3.Lerp(currentTrackingWingman[j].transform.position, posOffset, Time.deltaTime * speedTrackingWingman);
			}
		}
	}
	/// <summary>
	/// Clamps the stored level to 1..10 and scales the wingman's base interval by that level's
	/// ratio; e.g. stored 0 becomes 1 and uses intervalRatioForLevel[0]. The wingman is taken from
	/// ProjectData.wingmanSelect, not from wingmanNo.
	/// </summary>
	void SetBulletLevel()
	{
		bulletLevel = ProjectData.wingmanBulletPower[ProjectData.wingmanSelect-1];  // 현재 선택된 윙맨의 눈후레 레벨 읽기   0이면 레벨 1
		if(bulletLevel < 1)
		{
			bulletLevel = 1;
		}
		else if(bulletLevel > 10)
		{
			bulletLevel = 10;
		}
		bulletInterval = playerData.GetComponent<PlayerData>().wingman[ProjectData.wingmanSelect-1].intervalBullet * playerData.GetComponent<PlayerData>().intervalRatioForLevel[bulletLevel-1];
	}
	
	void SelectWingman(int n)
	{
		// Input is 1-based, e.g. 3 becomes index 2.
		n--;	
		wingmanNo = n;
        // The first call has no earlier bullets to clear, so DestroyOldBullet goes out only from
        // the second call on.
        if (sceneLoaded == true)
        {
            fighterMain.SendMessage("DestroyOldBullet", SendMessageOptions.DontRequireReceiver);
        }
		sceneLoaded = true;
		DestroyWingman();
		if(_unitedMark)
		{
			Destroy(_unitedMark);
		}
		
		SetBulletLevel();  // 레벨에 따른 눈후레 레벨과 발사속도 설정
		
		// Dropping pending direction switches and resetting to 0.9 restarts the swing near the
		// formation for the new wingmen.
		CancelInvoke("FireUnitedWeapon");
		CancelInvoke("TowardAdd");
		CancelInvoke("TowardSub");
		playrSubRatioPos = 0.9f;
		toward = speedWingman;
		once = true;
		
		// Cancelling pending builds first means rapid selections produce a single build, for the
		// last choice.
		CancelInvoke("CreateWingman");
		CancelInvoke("SetFighter");

		// NoWaitDisplay(true) builds at once, which also runs CreateWingman before SetFighter;
		// otherwise both run 0.4 s later.
		if(noWaitDisplay == true)
		{
			CreateWingman();
			SetFighter();
		}
		else
		{
			Invoke("CreateWingman", 0.4f);
			Invoke("SetFighter", 0.4f);
		}

		// Stops a pending mark from an earlier fighter selection; the mark is not recreated here.
		StopCoroutine("DisplayProgress");
	}

    void NoWaitDisplay(bool b)
    {
        noWaitDisplay = b;
    }

    /// <summary>
    /// Reapplies level and interval to the fighter and each live wingman, stopping fire before the
    /// new interval is applied and starting it after.
    /// </summary>
    void LeveUpWingmanBullet()
	{
		// 눈후레 탄 발사 간격 설정
		SetBulletLevel();   // wingman 눈후레 레벨 변경에 따른 발사 속도 설정

        fighterMain.SendMessage("LevelUpBullet", bulletLevel, SendMessageOptions.DontRequireReceiver);
		fighterMain.SendMessage("StopFire", bulletInterval, SendMessageOptions.DontRequireReceiver);
		fighterMain.SendMessage("ApplyIntervalBullet", bulletInterval, SendMessageOptions.DontRequireReceiver);
		fighterMain.SendMessage("StartFire", bulletInterval, SendMessageOptions.DontRequireReceiver);
		for(int i = 0;i< amountWingman;i++)
		{
			// Wingmen being rebuilt are gone until CreateWingman makes them again.
			if(!currentWingman[i]) continue;
			currentWingman[i].SendMessage("LevelUpBullet", bulletLevel, SendMessageOptions.DontRequireReceiver);
			currentWingman[i].SendMessage("StopFire", bulletInterval, SendMessageOptions.DontRequireReceiver);
			currentWingman[i].SendMessage("ApplyIntervalBullet", bulletInterval, SendMessageOptions.DontRequireReceiver);
			currentWingman[i].SendMessage("StartFire", bulletInterval, SendMessageOptions.DontRequireReceiver);
		}
		for(int i = 0;i< amountTrackingWingman;i++)
		{
			if(!currentTrackingWingman[i]) continue;
			currentTrackingWingman[i].SendMessage("LevelUpBullet", bulletLevel, SendMessageOptions.DontRequireReceiver);
			currentTrackingWingman[i].SendMessage("StopFire", bulletInterval, SendMessageOptions.DontRequireReceiver);
			currentTrackingWingman[i].SendMessage("ApplyIntervalBullet", bulletInterval, SendMessageOptions.DontRequireReceiver);
			currentTrackingWingman[i].SendMessage("StartFire", bulletInterval, SendMessageOptions.DontRequireReceiver);
		}
	}
	/// <summary>
	/// Clears old bullets and destroys both groups; the arrays and counts stay as they were until
	/// CreateWingman replaces them.
	/// </summary>
	void DestroyWingman()
	{
		for(int i = 0;i< currentWingman.Length;i++)
		{
			if(currentWingman[i])
			{
				currentWingman[i].SendMessage("DestroyOldBullet", SendMessageOptions.DontRequireReceiver);
				Destroy(currentWingman[i]);
			}
		}
		for(int i = 0; i< currentTrackingWingman.Length;i++)
		{
			if(currentTrackingWingman[i])
			{
				currentTrackingWingman[i].SendMessage("DestroyOldBullet", SendMessageOptions.DontRequireReceiver);
				Destroy(currentTrackingWingman[i]);
			}
		}
	}
	/// <summary>
	/// Takes a 1-based fighter number, stores it as the selection and rebuilds at once, without
	/// SelectWingman's 0.4 s delay.
	/// </summary>
	void SelectFighter (int n)
	{
		ProjectData.fighterSelect = n;
		DestroyWingman();

        if(currentFighter)
		{
			fighterMain.SendMessage("DestroyOldBullet", SendMessageOptions.DontRequireReceiver);
            Destroy(currentFighter);
		}

        // Spawned with the prefab's own rotation and parented under fighterMain so it follows it.
        currentFighter = Instantiate(playerData.GetComponent<PlayerData>().fighter[ProjectData.fighterSelect - 1], fighterMain.transform.position, playerData.GetComponent<PlayerData>().fighter[ProjectData.fighterSelect - 1].transform.rotation);
        
        currentFighter.transform.parent = fighterMain.transform;

        float bombStart = playerData.GetComponent<PlayerData>().bombStartValue[ProjectData.fighterSelect-1];
		bombValueSlider.value = bombStart;
		// Shown as a whole percent, e.g. 0.35 displays 35.
		bombValue.text = ((int)(bombStart * 100)).ToString();

        Object.Destroy(_uniteWeapon);
		if(_unitedMark)
		{
			Destroy(_unitedMark);
		}
		if(defensiveShield)
		{
			Destroy(defensiveShield);
		}
		// A shield is added only when the fighter's defensive level is above 0.
		if(ProjectData.fighterDefensive[ProjectData.fighterSelect-1] > 0)
		{
			AddDefensiveShield();
		}
        
        // Stopping by name first leaves at most one mark sequence running; a string stop only
        // affects coroutines started by name.
        StopCoroutine("DisplayProgress");
		StartCoroutine("DisplayProgress");
		
		CancelInvoke("FireUnitedWeapon");
        
        // A stored level of 0 or less uses ratio index 0; otherwise level k uses index k-1, e.g.
        // level 3 reads intervalRatioForLevel[2].
        int level = 0;
        if (ProjectData.fighterLevel[n - 1] < 1)
        {
            level = 0;
        }
        else 
        {
            level = ProjectData.fighterLevel[n - 1] - 1;
        }
        float ratio = playerData.GetComponent<PlayerData>().intervalRatioForLevel[level];
        // Repeat period is the weapon interval times the level ratio, e.g. 2 s × 0.5 fires every 1
        // s.
        float time = playerData.GetComponent<PlayerData>().weaponUnited[n - 1].interval * ratio;
	
		SoundManager.instanceSoundManager.SendMessage("SetWeaponSound", playerData.GetComponent<PlayerData>().weaponUnited[ProjectData.fighterSelect-1].soundNo, SendMessageOptions.DontRequireReceiver);
		// First shot 0.5 s after selection, then every time seconds until cancelled.
		InvokeRepeating("FireUnitedWeapon", 0.5f, time);
	}

	/// <summary>
	/// Same period rule as SelectFighter for fighter n after a level change; the repeat restarts
	/// with its first shot after 0.4 s.
	/// </summary>
	void UpgradeFighterWeapon(int n)
	{		
		Object.Destroy(_uniteWeapon);	
		CancelInvoke("FireUnitedWeapon");		
        int level = 0;
        if (ProjectData.fighterLevel[n - 1] < 1)
        {
            level = 0;
        }
        else
        {
            level = ProjectData.fighterLevel[n - 1] - 1;
        }
        float ratio = playerData.GetComponent<PlayerData>().intervalRatioForLevel[level];
        float time = playerData.GetComponent<PlayerData>().weaponUnited[n - 1].interval * ratio;
        InvokeRepeating("FireUnitedWeapon", 0.4f, time);
	}

	/// <summary>
	/// Rebuilds the shield for the current selection and replays the mark sequence, as a new
	/// fighter selection does.
	/// </summary>
	void UpgradeFighterDefensive(int n)
	{		
        if (_unitedMark)
		{
			Destroy(_unitedMark);
		}
		if(defensiveShield)
		{
			Destroy(defensiveShield);
		}
        
        if(ProjectData.fighterDefensive[ProjectData.fighterSelect-1] > 0)
		{
			AddDefensiveShield();
		}
		// The special-weapon mark comes back as it does for a newly selected fighter.
		StopCoroutine("DisplayProgress");
		StartCoroutine("DisplayProgress");
	}

	/// <summary>
	/// Respawns the fighter and arms it with the selected wingman's bullet: type, pool size from
	/// CreateWingman's amountBullet, level, interval, then start.
	/// </summary>
	void SetFighter()		// Point without delay
	{
		if(currentFighter)
		{
			Destroy(currentFighter);
		}
		if(defensiveShield)
		{
			Destroy(defensiveShield);
		}
        currentFighter = Instantiate(playerData.GetComponent<PlayerData>().fighter[ProjectData.fighterSelect - 1], fighterMain.transform.position, playerData.GetComponent<PlayerData>().fighter[ProjectData.fighterSelect - 1].transform.rotation);
		
		currentFighter.transform.parent = fighterMain.transform;
		fighterMain.GetComponent<FighterMain>().nullBulletEffect = true;
		fighterMain.SendMessage("ApplyBulletType", playerData.GetComponent<PlayerData>().wingman[wingmanNo].bulletObject, SendMessageOptions.DontRequireReceiver);
		fighterMain.SendMessage("CreateBullet", playerData.GetComponent<PlayerData>().wingman[wingmanNo].amountBullet, SendMessageOptions.DontRequireReceiver);
		fighterMain.SendMessage("LevelUpBullet", bulletLevel, SendMessageOptions.DontRequireReceiver);
		fighterMain.SendMessage("ApplyIntervalBullet", bulletInterval, SendMessageOptions.DontRequireReceiver);
		fighterMain.SendMessage("StartFire", bulletInterval, SendMessageOptions.DontRequireReceiver);
		SoundManager.instanceSoundManager.SendMessage("SetBulletSound", playerData.GetComponent<PlayerData>().wingman[wingmanNo].soundNo, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// After 0.1 s the fighter plays its animation, after another 0.4 s the mark spawns under the
	/// player; currentFighter must exist when it resumes.
	/// </summary>
	IEnumerator DisplayProgress()
	{		
        yield return new WaitForSeconds(0.1f);

        currentFighter.SendMessage("PlayAnimation", SendMessageOptions.DontRequireReceiver);

        yield return new WaitForSeconds(0.4f); 
               
        _unitedMark = Instantiate(playerData.GetComponent<PlayerData>().weaponUnited[ProjectData.fighterSelect - 1].markObject, playerTransform.position, playerTransform.rotation);
        _unitedMark.transform.parent = playerTransform;
    }
	
	
	/// <summary>
	/// One shot per repeat; the weapon sound plays only when the sound option is 1.
	/// </summary>
	void FireUnitedWeapon()
	{
        _uniteWeapon = Object.Instantiate(playerData.GetComponent<PlayerData>().weaponUnited[ProjectData.fighterSelect - 1].weaponObject, playerTransform.position, playerTransform.rotation);

        if (ProjectData.optionSound == 1)
        {
            SoundManager.instanceSoundManager.weaponAudio.Play();
        }
    }
	/// <summary>
	/// Centres the shield on fighterMain and sends level × 10, e.g. level 3 sends 30.
	/// </summary>
	void AddDefensiveShield()
	{
		defensiveShield = Instantiate(defensiveShieldPrefab, fighterMain.transform.position, Quaternion.identity);
        defensiveShield.transform.parent = fighterMain.transform;
        defensiveShield.transform.localPosition = Vector3.zero;
        defensiveShield.SendMessage("SetValue", ProjectData.fighterDefensive[ProjectData.fighterSelect-1] * 10, SendMessageOptions.DontRequireReceiver);
	}
	
	void CreateWingman()
	{
		// Clamped to 0..10, so 12 becomes 10; a negative stored level becomes 1, e.g. -2 gives 1,
		// while 0 stays 0.
		int level = Mathf.Clamp(ProjectData.wingmanLevel[wingmanNo], 0, 10);
		if(ProjectData.wingmanLevel[wingmanNo] < 0)
		{
			level = 1;
		}
		// The table name uses the 1-based number, e.g. index 2 reads DataTable/wingman3.
		string filePath = "DataTable/wingman" + (wingmanNo+1).ToString();     //wingman 순서대로 가져옴
		List<Dictionary<string,object>> data = CSVReader.Read(filePath);    
		
		// The count for this level decides how many wingmen fly and is reported to the game
		// manager.
		maxWingman = ProjectData.amountWingmanByLevel[level];
		sumWingman = ProjectData.amountWingmanByLevel[level];
		gameManager.SendMessage("CheckAmountWingman", sumWingman, SendMessageOptions.DontRequireReceiver);
		// Bulet amount settting
		float bulletCount = (1.0f / (playerData.GetComponent<PlayerData>().wingman[wingmanNo].intervalBullet * 0.6f)) * playerData.GetComponent<PlayerData>().wingman[wingmanNo].bulletObject.GetComponent<BulletObjectFull>().offTime;
		playerData.GetComponent<PlayerData>().wingman[wingmanNo].amountBullet = (int)bulletCount + 1;
		
		// Example: a count of 6 gives 4 formation wingmen and 2 tracking wingmen.
		if(maxWingman <= 4)
		{
			amountWingman = sumWingman;
			amountTrackingWingman = 0;
		}
		else
		{
			amountWingman = 4;
			amountTrackingWingman = (sumWingman - 4);
		}
		wingmanPosition = new Vector3[amountWingman];
		rotateWingman = new float[amountWingman];
		
		for(int i=0;i<amountWingman;i++)
		{
			// The casts unbox, so the CSV reader must have stored these values as float; the table
			// needs at least amountWingman rows.
			float x = (float)data[i]["posX"];
			float z = (float)data[i]["posZ"];
			float rot = (float)data[i]["rotation"];
			wingmanPosition[i] = new Vector3(x, 0, z);
			rotateWingman[i] = rot;
		}
		// Row 0's distX sets the gap between tracking wingmen used by ArignTrackWingman.
		spaceTrackingWingman = (float)data[0]["distX"];
		wingmanFromPosition = new Vector3(0,0,-5.6f);
		
		// Both transforms go back to the origin so the new formation starts centred.
		playerTransform.position = new Vector3(0,0,0);
		playerTrackingTransform.position = new Vector3(0,0,0);

		currentWingman = new GameObject[amountWingman];
		for(int i = 0;i < amountWingman;i++)
		{
			currentWingman[i] = Instantiate(playerData.GetComponent<PlayerData>().wingman[wingmanNo].wingmanObject, wingmanPosition[i], playerTransform.rotation);
			currentWingman[i].SendMessage("SetWingmanNo", i, SendMessageOptions.DontRequireReceiver);// wingman numbering
			currentWingman[i].SendMessage("SetPlayerControler", gameObject, SendMessageOptions.DontRequireReceiver);
			currentWingman[i].GetComponent<Wingman>().nullBulletEffect = true;
			currentWingman[i].SendMessage("ApplyBulletType", playerData.GetComponent<PlayerData>().wingman[wingmanNo].bulletObject, SendMessageOptions.DontRequireReceiver);
			currentWingman[i].SendMessage("CreateBullet", playerData.GetComponent<PlayerData>().wingman[wingmanNo].amountBullet, SendMessageOptions.DontRequireReceiver);
			currentWingman[i].SendMessage("LevelUpBullet", bulletLevel, SendMessageOptions.DontRequireReceiver);
			currentWingman[i].SendMessage("ApplyIntervalBullet", bulletInterval, SendMessageOptions.DontRequireReceiver);
			currentWingman[i].SendMessage("StartFire", bulletInterval, SendMessageOptions.DontRequireReceiver);
		}
		trackingWingmanPos = new Vector3[amountTrackingWingman];
		// trackingWingmanPos must already have its new size before ArignTrackWingman fills it.
		ArignTrackWingman();
		currentTrackingWingman = new GameObject[amountTrackingWingman];
		for(int i = 0;i < amountTrackingWingman;i++)
		{
			currentTrackingWingman[i] = Instantiate(playerData.GetComponent<PlayerData>().wingman[wingmanNo].wingmanObject, trackingWingmanPos[i], playerTransform.rotation);
			currentTrackingWingman[i].transform.localPosition = trackingWingmanPos[i];
			currentTrackingWingman[i].SendMessage("SetWingmanNo", i, SendMessageOptions.DontRequireReceiver);// wingman numbering
			currentTrackingWingman[i].SendMessage("SetPlayerControler", gameObject, SendMessageOptions.DontRequireReceiver);
			currentTrackingWingman[i].GetComponent<Wingman>().nullBulletEffect = true;
			currentTrackingWingman[i].SendMessage("ApplyBulletType", playerData.GetComponent<PlayerData>().wingman[wingmanNo].bulletObject, SendMessageOptions.DontRequireReceiver);
			currentTrackingWingman[i].SendMessage("CreateBullet", playerData.GetComponent<PlayerData>().wingman[wingmanNo].amountBullet, SendMessageOptions.DontRequireReceiver);
			currentTrackingWingman[i].SendMessage("LevelUpBullet", bulletLevel, SendMessageOptions.DontRequireReceiver);
			currentTrackingWingman[i].SendMessage("ApplyIntervalBullet", bulletInterval, SendMessageOptions.DontRequireReceiver);
			currentTrackingWingman[i].SendMessage("StartFire", bulletInterval, SendMessageOptions.DontRequireReceiver);
		}

        // The formation panel always reads rows 0 to 3 and needs children wPos0 to wPos3; x and z
        // are scaled by 10 into the panel's x and y, and yaw is negated for its z rotation.
        for (int i = 0; i < 4; i++)
        {
            float x = (float)data[i]["posX"] * 10f;
            float z = (float)data[i]["posZ"] * 10f;
            float rot = -(float)data[i]["rotation"];
                        
            string objName = "wPos" + i.ToString();
            GameObject displayWpos = displayFormation.transform.Find(objName).gameObject;   // 위치별로 개체가져옴
            displayWpos.transform.localPosition = new Vector3(x, z, 0);
            displayWpos.transform.localRotation = Quaternion.Euler(0f, 0f, rot);
        }
	}
	/// <summary>
	/// Lays tracking wingmen in a row centred on x 0, 5.6 behind: 3 wingmen with spacing 2 get x
	/// -2, 0 and 2.
	/// </summary>
	void ArignTrackWingman()
	{
		if(amountTrackingWingman > 0)
		{
			for(int i=0;i<amountTrackingWingman;i++)
			{
				if(i == 0)
				{
					float posX = (spaceTrackingWingman * (amountTrackingWingman - 1) * 0.5f);
					trackingWingmanPos[i] = new Vector3(-posX, 0, -5.6f);
				}
				else
				{
					trackingWingmanPos[i] = trackingWingmanPos[i-1] + new Vector3(spaceTrackingWingman,0,0);
				}
			}
		}
    }
}
