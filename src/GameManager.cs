/*
 * Runs one play session of the in-game scene. Start sets up camera, popups and HUD for one of
 * three modes chosen by ProjectData.currentStatus: bonus stage at 3, endless ("INFINITY GAME"), or
 * a normal stage. Other objects then report events by calling methods such as GetPoint,
 * CountDestoryEnemy, SetEnemySum, ReadyGameClear and GameOverStart, which update score, stage
 * progress and the percentage of enemies destroyed. A clear or a game over shows a result popup,
 * awards stars and bonus score, and writes totals to SecurityPlayerPrefs and PlayerPrefs. Pause,
 * help, slow motion and the resume countdown all work by changing Time.timeScale, which several
 * methods also read back as state.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using System.Collections;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Scene controller reached through the static instanceGameManager. Its many small methods are
/// called by name through Invoke, InvokeRepeating and SendMessage, so renaming one silently breaks
/// those calls.
/// </summary>
public class GameManager : MonoBehaviour 
{
	#region Instance Share
	/// <summary>
	/// Assigned in Awake, so it points at the newest instance. GoRobby destroys this object before
	/// the lobby loads.
	/// </summary>
	public static GameManager instanceGameManager = null;
	#endregion
	
	#region Objects
	public GameObject languageManager = null;
	/// <summary>
	/// Shared boss material whose color Awake picks from the two fields below, depending on the
	/// bloom option.
	/// </summary>
	public Material bossMaterial = null;
	public Color bossColorWithBloom;
	public Color bossColorNotBloom;
	public GameObject lightObject = null;
	/// <summary>
	/// Screen height divided by width. Read by ChangeCameraFov and again by the bonus branch of
	/// Start.
	/// </summary>
	private float ratioWH;
	public GameObject playerControl = null;
	public GameObject enemyManager = null;
	/// <summary>
	/// Normal and bonus stages index this by selectConstellation-1, so it needs at least one
	/// texture per constellation. Endless mode picks a random entry.
	/// </summary>
	public Texture[] backgroundImage = new Texture[1];
	public GameObject lbStageName = null;
	/// <summary>
	/// Running score. GameClear adds the star bonus to it in place.
	/// </summary>
	private int score = 0;
	/// <summary>
	/// In a normal clear this is score times the star count. SaveInfinityData overwrites it with
	/// score times the destroy percentage.
	/// </summary>
	private int addScore = 0;
	public UILabel scoreLabel;

	/// <summary>
	/// Sum of gem amounts reported through AddAmountGem. It is shown after the "/" in the
	/// "got/total" gem labels.
	/// </summary>
	private int totalGem = 0;
	private int firstAmountWingman = 0;
	private int amountWingman = 0;
	/// <summary>
	/// Number of stars earned in this clear, 0 to 3, counted in GameClear.
	/// </summary>
	private int starSum = 0;			// 별 등급 합
	public int getFighterStone = 0;
	public int getWingmanStone = 0;
	
	public GameObject cameraMain = null;
	private Vector3 cameraPos;
	
	public GameObject popupGameClear = null;
	public GameObject rank1 = null;
	public GameObject rank2 = null;
	public GameObject rank3 = null;
	public GameObject effectNewRecord = null;
	/// <summary>
	/// Paired with effGlowGameClear by index. EffectGameClear uses one random index for both
	/// arrays, so they must have equal lengths.
	/// </summary>
	public GameObject[] effectGameClear = new GameObject[3];
	public GameObject[] effGlowGameClear = new GameObject[3];

	public GameObject popupGameClearInfinityAndBonus = null;
	public UILabel lbPlaytime = null;
	public UILabel lbBeforeScoreInfinity = null;
	public UILabel lbAmountLestFighter = null;
	
	public GameObject popupIntro = null;
	public UILabel lbIntroTitle = null;
	/// <summary>
	/// Passed to enemyManager in Awake and used as the intro popup's lifetime in DisplayIntro.
	/// </summary>
	public float introTime = 3.0f;

	public GameObject popupAppearBoss = null;
	
	public GameObject popupGameOver = null;
	
	public GameObject popupPause = null;
	
	public GameObject popupHelp = null;
	
	public GameObject popupCollider = null;
	
	public GameObject transitionManager = null;
	
	public GameObject objectNormalGame = null;
	public GameObject objectBonusGame = null;
	
	public GameObject backgroundPanel = null;
	private Renderer backgroundRenderer;
	public GameObject backgroundWarpPanel = null;
	private Renderer backgroundWarpRenderer;

	public UISlider sliderProgress;
	/// <summary>
	/// Fraction of the stage bar per second of play, set to 1/playTime. For example, with playTime
	/// 120 the bar reads 0.5 after 60 seconds.
	/// </summary>
	private float progressRatio = 1.0f;
	
	/// <summary>
	/// Real-time moment before which the back key is ignored. Starting at 2.0 blocks it for the
	/// first two seconds after app start. Each handled press pushes it 0.5 s ahead.
	/// </summary>
	private float _forEscTime = 2.0f;
	public GameObject effectGameOver = null;
	
	public UILabel labelLog = null;

	// backkey switch
	private bool backkyeLock = false;
	
	// infinityData

	private int amountTakenFighter = 0;
	/// <summary>
	/// Fighters counted as lost in the endless relay. Play moves to the result screen when this
	/// reaches amountTakenFighter.
	/// </summary>
	private int amountDestroyFighter = 0;
	/// <summary>
	/// Parallel arrays of length amountTakenFighter. takenFighterNo holds 1-based fighter numbers,
	/// and destroyFighter marks which of those fighters are already used up.
	/// </summary>
	private int[] takenFighterNo;
	private bool[] destroyFighter;
	
	public GameObject inventoryFighter = null;
	/// <summary>
	/// One UI slot per owned fighter, in the same order as takenFighterNo.
	/// </summary>
	private GameObject[] _inventoryFighter;
	public GameObject inventorySelectionFighter = null;
	
	public GameObject popupSelectFighter = null;
	/// <summary>
	/// Index into the parallel fighter arrays, not a fighter number.
	/// </summary>
	private int selectInventoryFighter = 0;
	
	// destoryingEnemiesStatus
	public UISlider uiSliderDestroyEnemy;
	public UILabel uiLabelDestroyEnemy;
	public GameObject[] statusCurrentStar = new GameObject[3];
	public GameObject statusGift = null;
	
	/// <summary>
	/// Destroy percentage as text with one decimal. It is compared with "100.0" and parsed back to
	/// a float when the stage record is saved.
	/// </summary>
	private string stringDestroyRatio = string.Empty;
	/// <summary>
	/// Destroy percentage from 0 to 100. It is pinned at 100 once the gift threshold is reached.
	/// </summary>
	private float toValueDestroyEnemy = 0.0f;
	
	/// <summary>
	/// Denominator for the destroy percentage. It is set and grown by SetEnemySum and AddEnemySum.
	/// </summary>
	private int enemySum = 0;
	
	// onceplaying action.
	private bool onStatusStar0 = false;
	/// <summary>
	/// One-shot flags, so each star's effect and sound play only the first time its threshold is
	/// crossed. onStatusGift also freezes further percentage updates.
	/// </summary>
	private bool onStatusStar1 = false;
	private bool onStatusStar2 = false;
	private bool onStatusGift= false;
	
	// gameEnd
	// Total Stars
	private int starA = 0;	
	/// <summary>
	/// Each star is 0 or 1, for the 50, 70 and 90 percent thresholds.
	/// </summary>
	private int starB = 0;
	private int starC = 0;

	private int totalWingmanStone = 0;
	private int totalFighterStone = 0;

	//pause Tip
	private int amountPauseTip = 2;
	/// <summary>
	/// Flips on every pause, so displayTip0 and displayTip1 alternate.
	/// </summary>
	private bool tipA = true;
	
	// resumeCountDown
	public GameObject resumeCountDown = null;
	/// <summary>
	/// Counts down 3, 2, 1 before play resumes.
	/// </summary>
	private int resumeCount = 3;

	// network
	public GameObject popupNetworkkNotReachable = null;
	#endregion
	
	/// <summary>
	/// Resets timeScale to 1 and caps the frame rate at 60. Time.timeScale survives scene loads,
	/// and this class leaves it at 0 or slowed in several places.
	/// </summary>
	void Awake () 
	{
		instanceGameManager = this;
		
		ChangeCameraFov();
		
		Application.targetFrameRate = 60;
		Time.timeScale = 1.0f;
		// DontRequireReceiver lets the call pass quietly if enemyManager has no SetIntroTime
		// method.
		enemyManager.SendMessage("SetIntroTime", introTime, SendMessageOptions.DontRequireReceiver);
		
		// With bloom on, the camera Bloom effect is enabled. Otherwise an extra light object is
		// spawned, and each case uses its own boss color.
		if (ProjectData.optionBloomLight > 0)
		{
			cameraMain.GetComponent<Bloom>().enabled = true;
			bossMaterial.color = bossColorWithBloom;
		}
		else
		{
			cameraMain.GetComponent<Bloom>().enabled = false;
			Object light = Instantiate(lightObject);
			bossMaterial.color = bossColorNotBloom;
		}
	}
	
	// for tutorialStage
	public void tempInvincible()
	{
		// Shifts the sphere collider center of every Player-tagged object 50 units up its local Y
		// axis, moving the collision sphere away from the ship. tempNoInvincible puts the center
		// back at the local origin.
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		for (int i=0; i < players.Length; i++)
		{
			if (players[i].GetComponent<SphereCollider>())
			{
				players[i].GetComponent<SphereCollider>().center = new Vector3 (0.0f, 50.0f, 0.0f);
			}
		}
	}
	public void tempNoInvincible()
	{
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		for (int i=0; i < players.Length; i++)
		{
			if (players[i].GetComponent<SphereCollider>())
			{
				players[i].GetComponent<SphereCollider>().center = new Vector3 (0.0f, 0.0f, 0.0f);
			}
		}
	}
	
	/// <summary>
	/// Widens the field of view on screens taller than 16:9 portrait. The check uses 1.778. For
	/// example, 1080x2340 gives a ratio of 2.167, and (2.167-1.778)*26 adds about 10.1 degrees to
	/// the current FOV.
	/// </summary>
	void ChangeCameraFov()
	{
		float width = Screen.width;
		float height = Screen.height;
		
		ratioWH = height/width;
		
		if (ratioWH > 1.778f)
		{
			cameraMain.GetComponent<Camera>().fieldOfView = cameraMain.GetComponent<Camera>().fieldOfView + (ratioWH-1.778f)*26 ;
		}
	}
	
	void Start()
	{
		// Forces a garbage collection before play starts.
		System.GC.Collect();
		AdMobManager.instanceAdmobManager.gameManager = gameObject;

		ProjectData.countPlayGame++;
		ProjectData.gameClear = false;
		
		// Every session starts with 3 lives. ReadyRelayGame restores this value for each relayed
		// fighter.
		ProjectData._fighterLife = 3;
		
		// Clears the gem and destroyed-enemy counters in ProjectData. They are static, so values
		// from the last session would otherwise carry over.
		ResetRewardData();
		
		scoreLabel.text = "" + score;
		
		
		transitionManager.SetActive(true);
		transitionManager.SendMessage("PopupGameStart", 0.2f, SendMessageOptions.DontRequireReceiver);
		
		// setup_Popup
		popupAppearBoss.SetActive(false);
		popupGameClear.SetActive(false);
		// Result buttons stay hidden until DisplayClearData finishes its reveal sequence.
		popupGameClear.transform.Find("ButtonHome").gameObject.SetActive(false);
		popupGameClear.transform.Find("ButtonRewardAd").gameObject.SetActive(false);
		popupGameClearInfinityAndBonus.SetActive(false);
		Invoke("DisplayIntro", 1.0f);
		
		// setup_UI
		sliderProgress.alpha = 0.0f;
		uiSliderDestroyEnemy.alpha = 0.0f;
		
		effectNewRecord.SetActive(false);
		popupGameOver.SetActive(false);
		popupPause.SetActive(false);
		popupHelp.SetActive(false);
		popupCollider.SetActive(false);
		popupSelectFighter.SetActive(false);
		
		effectGameOver.SetActive(false);
		
		// setup_GamePlaySetup
		string strStageNo = "STAGE " + ProjectData.selectConstellation + "-" + ProjectData.selectStage + "";
		// Bonus stage: the normal-play objects are destroyed, the score is hidden by a transparent
		// color, and the FOV is reset to 60 plus the same tall-screen extra ChangeCameraFov
		// applies.
		if (ProjectData.currentStatus == 3)
		{
			strStageNo = "BONUS STAGE";
			lbStageName.GetComponent<UILabel>().text = strStageNo;
			scoreLabel.color = new Color(0, 0, 0, 0);
			Destroy (objectNormalGame);
			objectBonusGame.SetActive(true);
			CancelInvoke("ProgressGamePlay");
			if (ratioWH > 1.778f)
			{
				cameraMain.GetComponent<Camera>().fieldOfView = 60.0f + (ratioWH-1.778f)*26 ;
			}
			else
			{
				cameraMain.GetComponent<Camera>().fieldOfView = 60.0f;
			}
			cameraMain.GetComponent<Camera>().far = 3000.0f;
			uiSliderDestroyEnemy.alpha = 0.0f;
			backgroundWarpRenderer = backgroundWarpPanel.GetComponent<Renderer>();
			backgroundWarpRenderer.material.mainTexture = backgroundImage[ProjectData.selectConstellation-1];
		}
		else if (ProjectData.currentStatus == (int)GAME_STATUS.ENDLELSS)
		{
			// Builds the endless fighter inventory first, because the relay flow and
			// StartRelayGame read the arrays it creates.
			GetDataInfinityGame();
			strStageNo = "INFINITY GAME";
			lbStageName.GetComponent<UILabel>().text = strStageNo;
			objectNormalGame.SetActive(true);
			// New Date Infnity mode.
			ProjectData.dateInfinity = System.DateTime.Now.ToShortDateString();
			PlayerPrefs.SetString("dateInfinity", System.DateTime.Now.ToShortDateString());
			
			ProjectData.countInfinityMode = ProjectData.countInfinityMode -1;
			
			// Saves an endless high score 60 s into play, then every 10 s. GotoLobby and
			// GameOverInfinity cancel it.
			InvokeRepeating("SaveInfinityData", 60.0f, 10.0f);	// Invoke ("",delayStartTime,RateTime);
			// Endless play never runs ProgressGamePlay, so the stage bar stays at 1.0 and the
			// destroy percentage stays at 0.
			CancelInvoke("ProgressGamePlay");
			sliderProgress.value = 1.0f;
			sliderProgress.alpha = 0.0f;
			Destroy (objectBonusGame);
			// Integer Random.Range excludes the upper bound, so n is always a valid index.
			int n = Random.Range(0, backgroundImage.Length);
			backgroundRenderer = backgroundPanel.GetComponent<Renderer>();
			backgroundRenderer.material.mainTexture = backgroundImage[n];
		}
		else
		{
			lbStageName.GetComponent<UILabel>().text = strStageNo;
			objectNormalGame.SetActive(true);
			// Random warp scroll speed between 0.7 and 1.5 for variety in normal stages.
			float n = Random.Range(0.7f, 1.5f);
			objectNormalGame.transform.Find("warp_motion").gameObject.GetComponent<UVflow>().speedFlowV = n;
			Destroy (objectBonusGame);
			sliderProgress.value = 0.0f;
			sliderProgress.alpha = 1.0f;
			uiSliderDestroyEnemy.value = 0.0f;
			uiSliderDestroyEnemy.alpha = 1.0f;

			uiSliderDestroyEnemy.value = 0.0f;
			uiLabelDestroyEnemy.text = "0.0";
			for (int i=0; i < statusCurrentStar.Length; i++)
			{
				statusCurrentStar[i].transform.localScale = Vector3.zero;
			}
			statusGift.transform.localScale = Vector3.zero;
			// If this stage was already fully cleared at 100%, the gift icon is darkened and its
			// effect hidden, because no new gift can be earned.
			if (ProjectData.beforeDestroyRatio == "100.0")
			{
				statusGift.GetComponent<UITexture>().color = Color.black;
				statusGift.transform.Find("effect").gameObject.transform.localScale = Vector3.zero;
			}
			// Every 0.3 s this updates the progress bar and the destroy percentage. The first tick
			// at 0.3 s comes after SetProgressRatio at 0.2 s.
			InvokeRepeating ("ProgressGamePlay", 0.3f, 0.3f);	// Invoke ("",delayStartTime,RateTime);
			backgroundRenderer = backgroundPanel.GetComponent<Renderer>();
			backgroundRenderer.material.mainTexture = backgroundImage[ProjectData.selectConstellation-1];
		}
		lbIntroTitle.text = strStageNo;
		
		
		// for Balance
		SoundManager.instanceSoundManager.bulletAudio.volume = 0.5f;
		SoundManager.instanceSoundManager.weaponAudio.volume = 0.6f;
		
		Invoke("SetProgressRatio", 0.2f);
		SoundManager.instanceSoundManager.SendMessage("UiSoundGamePlaying", "start");
	}
	
	void SetProgressRatio()
	{
		progressRatio = 1.0f/ProjectData.playTime;
	}
	
	/// <summary>
	/// Eases the destroy slider toward its target each frame. When timeScale is 0, deltaTime is 0,
	/// so the slider holds still while paused.
	/// </summary>
	void Update ()
	{
		float value = toValueDestroyEnemy * 0.01f;
		uiSliderDestroyEnemy.value = Mathf.Lerp(uiSliderDestroyEnemy.value, value, Time.deltaTime*10);
		// GetKey is true on every frame the key is held. The 0.5 s real-time gap turns a held key
		// into one action per half second, and it still works when timeScale is 0.
		if (Input.GetKey(KeyCode.Escape) && (!backkyeLock))
		{
			if (!popupGameOver.activeSelf && !popupGameClear.activeSelf && !popupGameClearInfinityAndBonus.activeSelf && !popupSelectFighter.activeSelf && !popupHelp.activeSelf && !popupPause.activeSelf)	// ingame관련 팝업이 없는 상황에서 백키 처리
			{
				if (_forEscTime < Time.realtimeSinceStartup)
				{
					_forEscTime = Time.realtimeSinceStartup + 0.5f;
					
					PauseToggle();
				}
			}
			else // ingame관련 팝업이 있는 상황에서 백키 처리	: 해당 팝업을 관리하자.
			{
				// These checks are separate ifs, so one press can run more than one handler when
				// several popups are open together.
				if (_forEscTime < Time.realtimeSinceStartup)
				{
					_forEscTime = Time.realtimeSinceStartup + 0.5f;
					
					// check_Popup
					if (popupPause.activeSelf)
					{
						PauseToggle();
					}
					if (popupHelp.activeSelf)
					{
						ClosePopupHelp();
					}
					if (popupGameOver.activeSelf)
					{
						GotoLobby();
					}
					if (popupGameClear.activeSelf)
					{
						GotoLobbyNormalGame();
					}
					if (popupGameClearInfinityAndBonus.activeSelf)
					{
						GotoLobby();
					}
				}
			}
		}
	}

	/// <summary>
	/// Two passes over fighterLevel. The first counts entries of 0 or more, and the second stores
	/// their 1-based numbers. For example, levels {2,-1,0} give takenFighterNo {1,3}.
	/// </summary>
	void GetDataInfinityGame()
	{
		for (int i=0; i < ProjectData.fighterLevel.Length; i++)
		{
			if (ProjectData.fighterLevel[i] >= 0)
			{
				amountTakenFighter++;
			}
		}
		
		int index = 0;
		takenFighterNo = new int[amountTakenFighter];
		destroyFighter = new bool[amountTakenFighter];
		for (int i=0; i < ProjectData.fighterLevel.Length; i++)
		{
			if (ProjectData.fighterLevel[i] >= 0)
			{
				takenFighterNo[index] = i+1;
				destroyFighter[index] = false;
				index++;
			}
		}
		
		// The popup is active only while slots are built from the template, at zero scale so
		// nothing shows. It is deactivated again at the end.
		popupSelectFighter.SetActive(true);
		popupSelectFighter.transform.localScale = Vector3.zero;
		
		_inventoryFighter = new GameObject[amountTakenFighter];
		for (int i=0; i < amountTakenFighter; i++)
		{
			_inventoryFighter[i] = Instantiate(inventoryFighter);
			_inventoryFighter[i].transform.parent = inventoryFighter.transform.parent.transform;
			_inventoryFighter[i].transform.localScale = inventoryFighter.transform.localScale;
			// Lays slots out six per row, 140 units apart. For example, slot 7 goes to x=140,
			// y=-140.
			float x = (i%6)*140;
			float y = (i/6)*-140;
			_inventoryFighter[i].transform.localPosition = new Vector3 (x, y, 0.0f);
			string strIconWeapon = "iconWeapon" + takenFighterNo[i];
			_inventoryFighter[i].transform.Find("icon").GetComponent<UISprite>().spriteName = strIconWeapon;
			// A fighter at level 0 gets the status label "1".
			if (ProjectData.fighterLevel[takenFighterNo[i]-1] == 0)
			{
				_inventoryFighter[i].transform.Find("labelStatus").GetComponent<UILabel>().text = "1";
			}
			// Gives the slot its index so it can report back through SelectWeaponNo.
			_inventoryFighter[i].SendMessage("SetWeaponNo", i);
		}
		inventoryFighter.SetActive(false);
		popupSelectFighter.SetActive(false);
	}
	
	/// <summary>
	/// Runs each time an endless fighter is lost while others remain. It restores lives, marks the
	/// fighter that was flying as destroyed, puts the selection marker on its slot, shows destroyed
	/// marks, and opens the selection popup while time slows down.
	/// </summary>
	void ReadyRelayGame()
	{
		ProjectData._fighterLife = 3;
		for (int i=0 ; i < amountTakenFighter; i++)
		{
			if (takenFighterNo[i] == ProjectData.fighterSelect)
			{
				destroyFighter[i] = true;
				SelectWeaponNo(i);
			}
		}
		
		for (int i=0; i < amountTakenFighter; i++)
		{
			if (destroyFighter[i])
			{
				_inventoryFighter[i].transform.Find("DestoriedMark").gameObject.SetActive(true);
			}
		}
		enemyManager.SendMessage("AddTiming", SendMessageOptions.DontRequireReceiver);
		PopupOpenSelectFighter();		
		// Lowers timeScale by 0.05 every 0.1 s of scaled time until it is at or below 0.2, about
		// 16 steps. The real-time gaps grow as time slows.
		InvokeRepeating("TimescaleToSlow", 0.1f, 0.1f);
	}
	
	void TimescaleToSlow()
	{
		if (Time.timeScale > 0.2f)
		{
			Time.timeScale-=0.05f;
		}
		else
		{
			CancelInvoke("TimescaleToSlow");
		}
	}
	
	/// <summary>
	/// n is a slot index. It is turned into a fighter number for ProjectData.fighterSelect.
	/// </summary>
	void SelectWeaponNo(int n)
	{
		selectInventoryFighter = n;
		ProjectData.fighterSelect = takenFighterNo[n];
		inventorySelectionFighter.transform.localPosition =_inventoryFighter[n].transform.localPosition;
	}
	
	/// <summary>
	/// Does nothing unless the selected fighter is owned and not yet destroyed, so picking a
	/// used-up slot leaves the popup open. On success, normal speed returns and the player object
	/// is restarted.
	/// </summary>
	public void StartRelayGame()
	{
		if ( ( ProjectData.fighterLevel[ProjectData.fighterSelect - 1 ] >= 0 ) && ( !destroyFighter[selectInventoryFighter] ) )
		{
			Time.timeScale = 1.0f;
			CancelInvoke("TimescaleToSlow");
			playerControl.SendMessage("StartRelayGame", SendMessageOptions.DontRequireReceiver);
			playerControl.SendMessage("ResetTween", SendMessageOptions.DontRequireReceiver);
			playerControl.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
			PopupCloseSelectFighter();
		}
	}
	
	/// <summary>
	/// popupCollider is switched on whenever a popup opens and off when it closes.
	/// </summary>
	public void PopupOpenSelectFighter()
	{
		popupSelectFighter.SetActive(true);
		popupSelectFighter.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
		popupCollider.SetActive(true);
	}
	
	public void PopupCloseSelectFighter()
	{
		popupSelectFighter.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
		popupCollider.SetActive(false);
	}
	
	
	/// <summary>
	/// Progress is seconds since level load times progressRatio, capped at 1.
	/// </summary>
	void ProgressGamePlay()
	{
		float progress = Time.timeSinceLevelLoad * progressRatio;
		if (progress < 1.0f)
		{
			sliderProgress.value = progress;
		}
		else
		{
			sliderProgress.value = 1.0f;
		}

		StatusDestroyEnemy();
	}
	
	/// <summary>
	/// "n0" formats with thousands separators. Points charge the bomb except in the bonus stage.
	/// </summary>
	public void GetPoint(int n)
	{
		score += n;
		scoreLabel.text = "" + score.ToString("n0");
		if (ProjectData.currentStatus != 3)
		{
			playerControl.GetComponent<PlayerController>().ChargeBomb(n);
		}
	}
	
	/// <summary>
	/// Adds to the static ProjectData counter. StatusDestroyEnemy divides it by enemySum, and
	/// GameClear and GameOver add it to lifetime totals.
	/// </summary>
	public void CountDestoryEnemy(int n)
	{
		ProjectData.destroiedEnemy += n;
	}
	
	void SetEnemySum(int n)
	{
		enemySum = n;
	}
	void AddEnemySum(int n)
	{
		enemySum += n;
	}
	
	/// <summary>
	/// Thresholds are nested, so a star shows only if every lower one is reached. For example, 35
	/// of 50 enemies gives 70.0, which shows stars 0 and 1. The 100% gift check sits inside the 70%
	/// branch.
	/// </summary>
	void StatusDestroyEnemy()
	{
		if (onStatusGift)
		{
			return;
		}
		
		toValueDestroyEnemy = (float)ProjectData.destroiedEnemy*100/enemySum;
		stringDestroyRatio = toValueDestroyEnemy.ToString("n1");
		
		if (toValueDestroyEnemy < 50)
		{
			statusCurrentStar[0].transform.localScale = Vector3.zero;
		}
		else
		{
			statusCurrentStar[0].transform.localScale = Vector3.one;
			if (!onStatusStar0)
			{
				onStatusStar0 = true;
				statusCurrentStar[0].transform.Find("effect").gameObject.SetActive(true);
				SoundManager.instanceSoundManager.SendMessage("UiSoundGamePlaying", "destroy70");
			}
			
			if (toValueDestroyEnemy < 70)
			{
				statusCurrentStar[1].transform.localScale = Vector3.zero;
			}
			else
			{
				statusCurrentStar[1].transform.localScale = Vector3.one;
				if (!onStatusStar1)
				{
					onStatusStar1 = true;
					statusCurrentStar[1].transform.Find("effect").gameObject.SetActive(true);
					SoundManager.instanceSoundManager.SendMessage("UiSoundGamePlaying", "destroy70");
				}
				
				if (toValueDestroyEnemy < 90)
				{
					statusCurrentStar[2].transform.localScale = Vector3.zero;
				}
				else
				{
					statusCurrentStar[2].transform.localScale = Vector3.one;
					if (!onStatusStar2)
					{
						onStatusStar2 = true;
						statusCurrentStar[2].transform.Find("effect").gameObject.SetActive(true);
						SoundManager.instanceSoundManager.SendMessage("UiSoundGamePlaying", "destroy70");
					}

				}
				
				if (toValueDestroyEnemy < 100)
				{
					statusGift.transform.localScale = Vector3.zero;
				}
				else
				{
					// Reaching 100% sets onStatusGift, so the early return above freezes the value
					// and label from then on.
					onStatusGift = true;
					toValueDestroyEnemy = 100.0f;
					stringDestroyRatio = "100.0";
					
					// The gift icon appears only if this stage's best was not already 100.0.
					if (ProjectData.beforeDestroyRatio != "100.0")
					{
						statusGift.transform.localScale = Vector3.one;
						statusGift.transform.Find("effect").gameObject.SetActive(true);
					}
					
					SoundManager.instanceSoundManager.SendMessage("UiSoundGamePlaying", "destroy100");
				}
			}
		}
		
		uiLabelDestroyEnemy.text = stringDestroyRatio;
	}
	
	/// <summary>
	/// From here, checks for remaining enemies every 2 s.
	/// </summary>
	void ReadyGameClear()
	{
		InvokeRepeating("CheckGameClear", 2, 2);
	}
	
	/// <summary>
	/// Once no Enemy-tagged object remains, the clear runs 1.2 s later. The back key is locked and
	/// popupCollider is switched on in the meantime.
	/// </summary>
	void CheckGameClear()
	{
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		if (enemies.Length > 0)
		{
			return;
		}
		else
		{
			CancelInvoke ("CheckGameClear");
			Invoke ("GameClear", 1.2f);
			backkyeLock = true;
			popupCollider.SetActive(true);
		}
	}
	
	/// <summary>
	/// Skips the enemy check. The clear lands about 3.2 s later: 2 s here plus 1.2 s in
	/// DoForceGameClear.
	/// </summary>
	void ForceGameClear()
	{
		CancelInvoke ("CheckGameClear");
		backkyeLock = true;
		Invoke ("DoForceGameClear", 2.0f);
	}
	
	void DoForceGameClear()
	{
		Invoke ("GameClear", 1.2f);
		popupCollider.SetActive(true);
	}
	
	void AddAmountGem(int n)
	{
		totalGem += n;
	}
	
	void FirstAmountWingman(int n)
	{
		firstAmountWingman = n;
	}

	void CheckAmountWingman(int n)
	{
		amountWingman = n;
	}
	
	/// <summary>
	/// Does nothing visible unless lives remain. For example, a score of 10000 at 75% gives 2
	/// stars, so addScore is 20000 and score becomes 30000. Progress updates stop in every case.
	/// </summary>
	void GameClear()
	{
		Time.timeScale = 1.0f;
		if (ProjectData._fighterLife > 0)
		{
			ProjectData.gameClear = true;
			
			// Adds this session's kills to the lifetime total in ProjectData.
			ProjectData.removeEnemies += System.Convert.ToUInt32(ProjectData.destroiedEnemy);
			
			if (ProjectData.currentStatus < 3)	// 일반게임
			{
				if (toValueDestroyEnemy >= 50)
				{
					starSum++;
					starA = 1;
				}
				if (toValueDestroyEnemy >= 70)
				{
					starSum++;
					starB = 1;
				}
				if (toValueDestroyEnemy >= 90)
				{
					starSum++;
					starC = 1;
				}
				addScore = score * starSum;
				score += addScore;
				ProjectData.scoreSum += System.Convert.ToUInt32(score);
				popupGameClear.transform.Find("Label_GetGem").gameObject.GetComponent<UILabel>().text = ProjectData.countGetGem + "[666666]/" + totalGem;
				
				// Shows a new record if either the score or the star count beats the stage's
				// stored best.
				if  ((score > ProjectData.beforeScore) || (starSum > ProjectData.beforeStar))
				{
					// New Record
					effectNewRecord.SetActive(true);
					// SoundNewRecord
					Invoke ("SoundNewRecord", 2.8f);
				}

				popupGameClear.SetActive(true);
				Invoke ("EffectGameClear", 0.2f);
				
				StartCoroutine("DisplayClearData");
				
				if (ProjectData.statusCashMob > 0)
				{
					ProjectData.statusCashMob--;
				}
			}
			else	// Bonus Game
			{
				ClearBonusGame();
			}
			// Both clear paths play the player outro and the clear sound.
			playerControl.SendMessage("GameClearOutro");
			SoundManager.instanceSoundManager.SendMessage("UiSoundGameResult", "gameClear");
		}
		CancelInvoke("ProgressGamePlay");
	}
	
	/// <summary>
	/// Reveals results step by step using scaled-time waits, which work because GameClear set
	/// timeScale to 1. A newly earned 100% gift grants 30 cash once. The back key unlocks only
	/// after the home button appears.
	/// </summary>
	IEnumerator DisplayClearData()
	{
		popupGameClear.transform.Find("Label_DestroyEnemy").gameObject.GetComponent<UILabel>().text = stringDestroyRatio + "%";
		if ((onStatusGift) && (ProjectData.beforeDestroyRatio != "100.0") && (stringDestroyRatio == "100.0"))
		{
			SaveAsset("cash", 30);
			yield return new WaitForSeconds(1.0f);
			statusGift.GetComponent<TweenPosition>().enabled = true;

		}
		
		yield return new WaitForSeconds(1.0f);
		if (starA ==1)
		{
			rank1.SetActive(true);
			SoundManager.instanceSoundManager.SendMessage("UiSoundGameResult", "star");
		}
		yield return new WaitForSeconds(0.3f);
		if (starB == 1)
		{
			rank2.SetActive(true);
			SoundManager.instanceSoundManager.SendMessage("UiSoundGameResult", "star");
		}
		yield return new WaitForSeconds(0.3f);
		if (starC == 1)
		{
			rank3.SetActive(true);
			SoundManager.instanceSoundManager.SendMessage("UiSoundGameResult", "star");
		}
		yield return new WaitForSeconds(0.3f);
		popupGameClear.transform.Find("Label_AddScore").gameObject.GetComponent<UILabel>().text = "x " + starSum;
		yield return new WaitForSeconds(0.2f);
		UILabel label = popupGameClear.transform.Find("Label_AddScore").gameObject.GetComponent<UILabel>();
		label.text = label.text + "\n" + addScore.ToString("n0");
		yield return new WaitForSeconds(0.3f);
		popupGameClear.transform.Find("Label_Score").gameObject.SetActive(true);
		popupGameClear.transform.Find("Label_Score").gameObject.GetComponent<UILabel>().text = score.ToString("n0");
		SoundManager.instanceSoundManager.SendMessage("UiSoundGameResult", "score");
		yield return new WaitForSeconds(0.9f);
		popupGameClear.transform.Find("ButtonRewardAd").gameObject.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		popupGameClear.transform.Find("ButtonHome").gameObject.SetActive(true);
		backkyeLock = false;
	}
	
	void SoundNewRecord()
	{
		SoundManager.instanceSoundManager.SendMessage("UiSoundReward", "meteor");
	}
	
	/// <summary>
	/// Shows the destroy-all reward on the clear popup, hides the HUD gift icon and plays the
	/// reward sound.
	/// </summary>
	public void DisplayGetRewardGift()
	{
		popupGameClear.transform.Find("rewardDestroyAll").gameObject.SetActive(true);
		statusGift.SetActive(false);
		SoundManager.instanceSoundManager.SendMessage("UiSoundReward", "getReward");
	}
	
	/// <summary>
	/// Writes the stage record to PlayerPrefs as seven '&amp;'-separated fields: date, score,
	/// starA, starB, starC, cleared flag and destroy ratio. The status-2 and no-improvement paths
	/// read an existing record and need all seven fields to be present.
	/// </summary>
	void SaveNormalGameResult()
	{
		// The MD5 digest of a fixed string is passed as the key argument to each
		// SecurityPlayerPrefs write.
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] md5Data = md5.ComputeHash(Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));
		
		if (ProjectData.currentStatus < 3)
		{
			string stageNo = "STAGE " + ProjectData.selectConstellation + "-" + ProjectData.selectStage + "";
			string logPlayData = string.Empty;
			//  getAscore On process.
			if ((score > ProjectData.beforeScore) || (starSum > ProjectData.beforeStar))
			{
				ProjectData.beforeScore = 99999999;
				
				// Cleared
				string clearedYn = "0";
				float beforRatio = 0;
				// The record keeps the best score and the best stars, each on its own.
				int recordScore = score, recordA = starA, recordB = starB, recordC = starC;
				
				switch(ProjectData.currentStatus)
				{
				// Status 1 uses only this session's values. It marks the stage cleared at 3 stars
				// and adds all stars earned to the lifetime total.
				case 1:
					if (starSum >= 3)
					{
						clearedYn = "1";
					}
					ProjectData.starSum += starSum;
					break;
				case 2:
					string[] beforLogDataPart = PlayerPrefs.GetString(stageNo).Split('&');
					int storedStarA = System.Convert.ToInt16(beforLogDataPart[2]);
					int storedStarB = System.Convert.ToInt16(beforLogDataPart[3]);
					int storedStarC = System.Convert.ToInt16(beforLogDataPart[4]);
					
					recordScore = System.Math.Max(score, System.Convert.ToInt32(beforLogDataPart[1]));
					recordA = System.Math.Max(starA, storedStarA);
					recordB = System.Math.Max(starB, storedStarB);
					recordC = System.Math.Max(starC, storedStarC);
					// Only the stars gained are added to the lifetime total. For example, going
					// from 1 to 3 stars adds 2, not 3, and fewer stars than before add none, so
					// replays neither count stars twice nor take them away.
					ProjectData.starSum += (recordA + recordB + recordC - (storedStarA + storedStarB + storedStarC));
					
					// The cleared flag becomes "1" when a 3-star run meets a stored "0". Otherwise
					// the stored flag is kept, so a "1" never reverts.
					if ((starSum >= 3) && (beforLogDataPart[5] == "0"))
					{
						clearedYn = "1";
					}
					else
					{
						clearedYn = beforLogDataPart[5];
					}
					beforRatio = System.Convert.ToSingle (beforLogDataPart[6]);
					break;
				}
				
				
				float currentRatio =  System.Convert.ToSingle(stringDestroyRatio);
				// The saved ratio is the best ever. For example, a stored 82.5 and a current 64.0
				// save 82.5.
				float ratio = Mathf.Max(beforRatio, currentRatio);
				
				logPlayData = System.DateTime.Now.ToShortDateString() + "&" + recordScore + "&" + recordA + "&" + recordB + "&" + recordC + "&" + clearedYn + "&" + ratio.ToString("n1");
				
				SecurityPlayerPrefs.SetString("starSum", ProjectData.starSum.ToString(), md5Data);
				
				if (ProjectData.currentStatus == 1)
				{
					if (ProjectData.selectConstellation == 1)
					{
						IGAWBootstrap.IGWManager.AdbrixFirstChapterClear(ProjectData.selectStage);
					}
				}
			}
			else
			{
				// With no better score or star count, stored fields 0 to 5 are copied unchanged
				// and only the ratio may rise.
				string[] beforLogDataPart = PlayerPrefs.GetString(stageNo).Split('&');
				
				float beforRatio = System.Convert.ToSingle(beforLogDataPart[6]);
				float currentRatio =  System.Convert.ToSingle(stringDestroyRatio);
				float ratio = Mathf.Max(beforRatio, currentRatio);
				
				logPlayData = beforLogDataPart[0] + "&" + beforLogDataPart[1] + "&" + beforLogDataPart[2] + "&" + beforLogDataPart[3] + "&" + beforLogDataPart[4] + "&" + beforLogDataPart[5] + "&" + ratio.ToString("n1");
			}
			PlayerPrefs.SetString(stageNo, logPlayData);
			
			// Save Asset
			SaveAsset("gem", ProjectData.countGetGem);
			
			// SaveSummary
			SecurityPlayerPrefs.SetString("scoreSum", ProjectData.scoreSum.ToString(), md5Data);
			SecurityPlayerPrefs.SetString("removeEnemies", ProjectData.removeEnemies.ToString(), md5Data);
		}
	}
	
	/// <summary>
	/// Adds value to the matching ProjectData total and writes it under "gemSum", "fStoneSum",
	/// "wStoneSum" or "cashSum". Any other type string changes nothing.
	/// </summary>
	void SaveAsset(string type, int value)
	{
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] md5Data = md5.ComputeHash(Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));
		
		switch (type)
		{
		case "gem":
			ProjectData.gemSum += value;
			SecurityPlayerPrefs.SetString("gemSum", ProjectData.gemSum.ToString(), md5Data);
			break;
		case "fStone":
			ProjectData.fStoneSum += value;
			SecurityPlayerPrefs.SetString("fStoneSum", ProjectData.fStoneSum.ToString(), md5Data);
			break;
		case "wStone":
			ProjectData.wStoneSum += value;
			SecurityPlayerPrefs.SetString("wStoneSum", ProjectData.wStoneSum.ToString(), md5Data);
			break;
		case "cash":
			ProjectData.cashSum += value;
			SecurityPlayerPrefs.SetString("cashSum", ProjectData.cashSum.ToString(), md5Data);
			break;
		default:
			break;
		}
	}
	
	void SetAmountWStone(int n)
	{
		totalWingmanStone = n;
	}
	
	void SetAmountFStone(int n)
	{
		totalFighterStone = n;
	}
	
	/// <summary>
	/// Lays the three reward labels out in one row at x = -270, 0 and 270, then saves each reward.
	/// Both GameClear and GameOver end a bonus stage here.
	/// </summary>
	void ClearBonusGame()
	{
		popupGameClearInfinityAndBonus.transform.Find("Label_GetGem").gameObject.transform.localPosition = new Vector3(0, -40, 0);
		popupGameClearInfinityAndBonus.transform.Find("Label_GetGem").gameObject.GetComponent<UILabel>().text = ProjectData.countGetGem + "[666666]/" + totalGem;
		SaveAsset("gem", ProjectData.countGetGem);

		popupGameClearInfinityAndBonus.transform.Find("Label_GetWingmanStone").gameObject.transform.localPosition = new Vector3(-270, -40, 0);
		popupGameClearInfinityAndBonus.transform.Find("Label_GetWingmanStone").gameObject.GetComponent<UILabel>().text = getWingmanStone + "[666666]/" + totalWingmanStone;
		SaveAsset("wStone", getWingmanStone);

		popupGameClearInfinityAndBonus.transform.Find("Label_GetFighterStone").gameObject.transform.localPosition = new Vector3(270, -40, 0);
		popupGameClearInfinityAndBonus.transform.Find("Label_GetFighterStone").gameObject.GetComponent<UILabel>().text = getFighterStone + "[666666]/" + totalFighterStone;
		SaveAsset("fStone", getFighterStone);

		popupGameClearInfinityAndBonus.transform.Find ("InfinityMode").gameObject.SetActive(false);
		popupGameClearInfinityAndBonus.transform.Find("Label_Score").gameObject.SetActive(false);
		popupGameClearInfinityAndBonus.SetActive (true);
		popupCollider.SetActive(true);

	}
	
	/// <summary>
	/// Spawns a random effect and its matching glow at a random spot, x -28 to 28 and z -3 to 65.
	/// It then reschedules itself every 0.05 to 0.4 s until GoRobby cancels it.
	/// </summary>
	void EffectGameClear()
	{
		int n = Random.Range(0, effectGameClear.Length);
		Vector3 position = new Vector3(Random.Range(-28.0f, 28.0f), 0.0f, Random.Range(-3.0f, 65.0f));
		Object clearEffect = Instantiate (effectGameClear[n], position, Quaternion.identity) ;
		Object glowEffect = Instantiate (effGlowGameClear[n], position, Quaternion.identity) ;
		Invoke ("EffectGameClear", Random.Range(0.05f, 0.4f));
	}
	
	/// <summary>
	/// Locks input and restores normal speed, then shows the result 1 s later.
	/// </summary>
	void GameOverStart()
	{
		backkyeLock = true;
		Time.timeScale = 1.0f;
		popupCollider.SetActive(true);
		Invoke ("GameOver", 1);
	}
	
	public void GameOver()
	{
		backkyeLock = false;
		if (ProjectData.currentStatus < 3)
		{
			ProjectData.gameClear = false;
			effectGameOver.SetActive(true);
			popupGameOver.SetActive(true);
			
			MD5 md5 = new MD5CryptoServiceProvider();
			byte[] md5Data = md5.ComputeHash(Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));
			popupGameOver.transform.Find("Label_GetGem").gameObject.GetComponent<UILabel>().text = ProjectData.countGetGem + "[666666]/" + totalGem;
			
			// Save Asset
			SaveAsset("gem", ProjectData.countGetGem);
			
			// Save Summary
			ProjectData.removeEnemies += System.Convert.ToUInt32(ProjectData.destroiedEnemy);
			SecurityPlayerPrefs.SetString("removeEnemies", ProjectData.removeEnemies.ToString(), md5Data);
			CancelInvoke("ProgressGamePlay");
			CancelInvoke("CheckGameClear");
			
			// Goes back to the lobby automatically after 20 s if the player does nothing.
			Invoke ("GotoLobby", 20.0f);

			// statusCashMob counts down only when more than half the stage was played. A value of
			// -1 becomes -2.
			if ((ProjectData.statusCashMob > 0) && (sliderProgress.value > 0.5f))
			{
				ProjectData.statusCashMob--;
			}
			
			if (ProjectData.statusCashMob == -1)
			{
				ProjectData.statusCashMob = -2;
			}
			
			// With restart shown, home moves to the mirrored x of restart. For example, restart at
			// x=150 puts home at -150. Without restart, home is centered.
			float buttonPositionLeft = popupGameOver.transform.Find("ButtonRestart").gameObject.transform.localPosition.x * -1;
			float buttonPositionY = popupGameOver.transform.Find("ButtonRestart").gameObject.transform.localPosition.y;
			if ((playerControl.GetComponent<PlayerController>().checkRent) || (ProjectData.currentStatus == 3))
			{
				popupGameOver.transform.Find("ButtonHome").gameObject.transform.localPosition = new Vector3(0, buttonPositionY, 0);
				popupGameOver.transform.Find("ButtonRestart").gameObject.SetActive(false);
			}
			else
			{
				popupGameOver.transform.Find("ButtonHome").gameObject.transform.localPosition = new Vector3(buttonPositionLeft, buttonPositionY, 0);
				popupGameOver.transform.Find("ButtonRestart").gameObject.SetActive(true);
			}
			CancelInvoke("ProgressGamePlay");
			SoundManager.instanceSoundManager.SendMessage("UiSoundGameResult", "gameOver");
		}
		else if (ProjectData.currentStatus == 3)
		{
			ClearBonusGame();
			SoundManager.instanceSoundManager.SendMessage("UiSoundGameResult", "gameOver");
		}
		else
		{
			// When the endless setup from Start is in effect, the progress bar stays at 1.0, so
			// this check passes on every loss.
			if (sliderProgress.value > 0.5f)
			{
				amountDestroyFighter++;
			}
			// Relay to another owned fighter until every one is lost, then show the result.
			if (amountDestroyFighter < amountTakenFighter)
			{
				ReadyRelayGame();
				return;
			}
			GameOverInfinity();
			SoundManager.instanceSoundManager.SendMessage("UiSoundGameResult", "gameOver");
		}
	}
	
	/// <summary>
	/// Disables both buttons so the restart cannot run twice, then reloads the scene after the 1 s
	/// transition.
	/// </summary>
	public void RestartGame()
	{
		AdmobControl();
		Time.timeScale = 1.0f;
		transitionManager.SendMessage("popupClose", 0.0f, SendMessageOptions.DontRequireReceiver);
		Invoke("Restart", 1.0f);
		popupGameOver.transform.Find("ButtonHome").gameObject.GetComponent<UIButton>().isEnabled = false;
		popupGameOver.transform.Find("ButtonRestart").gameObject.GetComponent<UIButton>().isEnabled = false;
		SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "startButton");
	}
	
	void Restart()
	{
		Application.LoadLevel ("3_inGame");
	}
	
	/// <summary>
	/// Formats play time as mm:ss. For example, 125 s becomes "02:05". Only the raw score is
	/// compared with the stored best here.
	/// </summary>
	void GameOverInfinity()
	{
		CancelInvoke("SaveInfinityData");
			
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] md5Data = md5.ComputeHash(Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));
		
		popupGameClearInfinityAndBonus.transform.Find ("InfinityMode").gameObject.SetActive(true);
		
		lbBeforeScoreInfinity.text = ""+ProjectData.beforeScore.ToString("n0");
		
		ProjectData.playTimeInfinity = (int)Time.timeSinceLevelLoad;	// second
		float minute = Mathf.Floor(ProjectData.playTimeInfinity/60);
        float second = Mathf.RoundToInt(ProjectData.playTimeInfinity%60);
        string playTimeSt = string.Format("{0:00}", minute) + ":" + string.Format("{0:00}", second);
		lbPlaytime.text = playTimeSt;
		
		if (score > ProjectData.beforeScore)
		{
			lbBeforeScoreInfinity.text = ""+score.ToString("n0");
			
			ProjectData.highScoreInfinity = (uint)score;
			SecurityPlayerPrefs.SetString("highScoreInfinity", ProjectData.highScoreInfinity.ToString(), md5Data);
			PlayerPrefs.SetInt("playTimeInfinity", ProjectData.playTimeInfinity);
			ProjectData.newRecordInfinity = true;
			
			effectNewRecord.SetActive(true);
			Invoke ("EffectGameClear", 0.2f);
		}
		
		popupGameClearInfinityAndBonus.transform.Find("Label_GetGem").gameObject.GetComponent<UILabel>().text = "" + ProjectData.countGetGem;
		SaveAsset("gem", ProjectData.countGetGem);
		popupGameClearInfinityAndBonus.transform.Find("Label_GetFighterStone").gameObject.GetComponent<UILabel>().text = "" + getFighterStone;
		SaveAsset("fStone", getFighterStone);
		popupGameClearInfinityAndBonus.transform.Find("Label_GetWingmanStone").gameObject.GetComponent<UILabel>().text = "" + getWingmanStone;
		SaveAsset("wStone", getWingmanStone);
		
		// Clears session counters after saving, because ProjectData is static and they would carry
		// into the next scene.
		ProjectData.countGetGem = 0;
		ProjectData.countBomb = 0;
		ProjectData.destroiedEnemy = 0;
		ProjectData.destoriedBoss = 0;
		ProjectData.destoriedFighter = 0;
		ProjectData.countGetItem = 0;
		
		popupGameClearInfinityAndBonus.transform.Find("Button_Home").gameObject.SetActive(false);
		popupGameClearInfinityAndBonus.SetActive(true);
		popupCollider.SetActive(true);
		effectGameOver.SetActive(true);
		
		StartCoroutine("DisplayInfinityClearData");
	}
	
	IEnumerator DisplayInfinityClearData()
	{
		yield return new WaitForSeconds(0.9f);
		popupGameClearInfinityAndBonus.transform.Find("Label_Score").gameObject.SetActive(true);
		popupGameClearInfinityAndBonus.transform.Find("Label_Score").gameObject.GetComponent<UILabel>().text = score.ToString("n0");
		yield return new WaitForSeconds(1f);
		popupGameClearInfinityAndBonus.transform.Find("Button_Home").gameObject.SetActive(true);
	}
	
	/// <summary>
	/// The total is score plus score times the 0-to-100 destroy percentage. In endless play that
	/// percentage stays 0, so the total equals the score. The total is stored only if it beats
	/// beforeScore.
	/// </summary>
	void SaveInfinityData()
	{
		ProjectData.playTimeInfinity = (int)Time.timeSinceLevelLoad;
		
		float ratio = toValueDestroyEnemy;
		addScore = (int)(score * ratio);
		int totalScore = score + addScore;
		
		if (totalScore > ProjectData.beforeScore)
		{
			MD5 md5 = new MD5CryptoServiceProvider();
			byte[] md5Data = md5.ComputeHash(Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));
			
			ProjectData.highScoreInfinity = (uint)totalScore;
			SecurityPlayerPrefs.SetString("highScoreInfinity", ProjectData.highScoreInfinity.ToString(), md5Data);
			PlayerPrefs.SetInt("playTimeInfinity", ProjectData.playTimeInfinity);
		}
	}
	
	/// <summary>
	/// Freezes time. The normal-game help group is shown only for status values below 3.
	/// </summary>
	public void OpenPopupHelp()
	{
		Time.timeScale = 0.0f;
		popupHelp.SetActive(true);
		if (ProjectData.currentStatus < 3)
		{
			popupHelp.transform.Find("normalGameGroup").gameObject.SetActive(true);
		}
		else
		{
			popupHelp.transform.Find("normalGameGroup").gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// After timeScale is set to 1, PauseToggle takes its pause branch, so closing help returns to
	/// the pause popup rather than to play.
	/// </summary>
	public void ClosePopupHelp()
	{
		Time.timeScale = 1.0f;
		popupHelp.SetActive(false);
		PauseToggle();
	}
	
	/// <summary>
	/// The only path here that writes the normal stage record. Gems doubled by the video reward are
	/// included because saving happens now.
	/// </summary>
	public void GotoLobbyNormalGame()
	{
		SaveNormalGameResult();
		GotoLobby();
	}
	
	public void GotoLobbyFromPause()
	{
		GotoLobby();
	}
	
	void ResetRewardData()
	{
		ProjectData.countGetGem = 0;
		ProjectData.destroiedEnemy = 0;
	}

	public void WatchVideoRewardAd()
	{
		AdMobManager.instanceAdmobManager.ShowRewardBasedVideoAd();
	}

	void VideoRewardOpend()
	{
		popupGameClear.transform.Find("ButtonRewardAd").gameObject.GetComponent<UIButton>().isEnabled = false;
	}

	void CompleteVideoRewarded()
	{
		// Doubles this session's gems. For example, 12 becomes 24. The label is updated to match.
		ProjectData.countGetGem = ProjectData.countGetGem * 2;
		popupGameClear.transform.Find("Label_GetGem").gameObject.GetComponent<UILabel>().text = ProjectData.countGetGem + "[666666]/" + totalGem;
		popupGameClear.transform.Find("effectDoubleGem").gameObject.SetActive(true);
		SoundManager.instanceSoundManager.SendMessage("UiSoundReward", "getReward");
	}
	
	/// <summary>
	/// timeScale is set to 1 first so the scaled-time Invoke below still fires when leaving from
	/// pause. Player colliders are disabled and firing is stopped for the 0.6 s transition. Endless
	/// mode saves its score first.
	/// </summary>
	public void GotoLobby()
	{
		AdmobControl();
		Time.timeScale = 1.0f;
		backkyeLock = true;
		if (ProjectData.currentStatus == (int)GAME_STATUS.ENDLELSS)
		{
			CancelInvoke("SaveInfinityData");
			CancelInvoke("TimescaleToSlow");
			SaveInfinityData();
		}
		
		playerControl.SendMessage("SetBaseColor", SendMessageOptions.DontRequireReceiver);
		enemyManager.SendMessage("CancelInvokeEnemyCreate");
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		for (int i=0; i < players.Length; i++)
		{
			if (players[i].GetComponent<SphereCollider>())
			{
				players[i].SendMessage("StopFire", SendMessageOptions.DontRequireReceiver);
				players[i].GetComponent<SphereCollider>().enabled = false;
			}
		}
		
		GameObject[] boss = GameObject.FindGameObjectsWithTag("Boss");
		for (int i=0; i < boss.Length; i++)
		{
			boss[i].SendMessage("NormalColor", SendMessageOptions.DontRequireReceiver);
		}
		
		transitionManager.SendMessage("popupClose", 0.0f, SendMessageOptions.DontRequireReceiver);
		Invoke ("GoRobby", 0.6f);

		popupGameOver.transform.Find("ButtonHome").gameObject.GetComponent<UIButton>().isEnabled = false;
		popupGameOver.transform.Find("ButtonRestart").gameObject.GetComponent<UIButton>().isEnabled = false;
		SoundManager.instanceSoundManager.SendMessage("UiSoundChangeScene", "lobby");
	}
	
	/// <summary>
	/// Stops the repeating clear effect and destroys this object before the lobby scene loads.
	/// </summary>
	void GoRobby()
	{
		CancelInvoke("EffectGameClear");
		Destroy (this.gameObject);
		Application.LoadLevel ("2_Lobby");
	}
	
	void DisplayIntro()
	{
		popupIntro.SetActive(true);
		// Sound
		SoundManager.instanceSoundManager.SendMessage("UiSoundGamePlaying", "intro");
		// The popup is destroyed after introTime, so it cannot be shown again in this scene.
		Destroy (popupIntro, introTime);
	}
	
	void PopupAppearBoss()
	{
		// The boss warning appears only when more than 90% of the stage bar has passed.
		if(sliderProgress.value > 0.9f)
		{
			popupAppearBoss.SetActive(true);
			// Sound
			SoundManager.instanceSoundManager.SendMessage("UiSoundGamePlaying", "raidBoss");
		}
	}
	
	// Admob
	public void AdmobControl()
	{
		// Picks 0, 1 or 2, because the integer upper bound is excluded, before the ad manager
		// checks it.
		ProjectData.admobRandom = Random.Range(0, 3);
		AdMobManager.instanceAdmobManager.CheckAdmobValue();
	}
	
	public void PauseToggle()
	{
		// timeScale doubles as pause state, with anything above 0.5 counting as running. Closing
		// the pause leaves time frozen; only the countdown in ResumeCountDown restores speed.
		if (Time.timeScale > 0.5f)
		{
			Time.timeScale = 0.0f;
			playerControl.SendMessage("PauseGame", SendMessageOptions.DontRequireReceiver);
			popupPause.SetActive(true);
			
			if (tipA)
			{
				popupPause.transform.Find("displayTip0").gameObject.SetActive(true);
			}
			else
			{
				popupPause.transform.Find("displayTip1").gameObject.SetActive(true);
			}
			tipA = !tipA;
			popupPause.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
			popupCollider.SetActive(true);
			
			resumeCountDown.SetActive(false);
			
			SoundManager.instanceSoundManager.SendMessage("UiSoundGamePlaying", "pause");
		}
		else
		{
			for (int i = 0; i < amountPauseTip; i++)
			{
				popupPause.transform.Find("displayTip" + i).gameObject.SetActive(false);
			}
			popupPause.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
			popupCollider.SetActive(false);
			
			// DirectResumeTime
			if (!popupHelp.activeSelf)
			{
				resumeCountDown.SetActive(true);
				resumeCount = 3;
				DisplayResumeCountDown(resumeCount);
			}
		}
	}
	
	/// <summary>
	/// Restarts the scale and alpha tweens so each number animates from the beginning.
	/// </summary>
	void DisplayResumeCountDown(int n)
	{
		resumeCountDown.GetComponent<TweenScale>().ResetToBeginning();
		resumeCountDown.GetComponent<TweenScale>().PlayForward();
		resumeCountDown.GetComponent<TweenAlpha>().ResetToBeginning();
		resumeCountDown.GetComponent<TweenAlpha>().PlayForward();
		resumeCountDown.GetComponent<UILabel>().text = "" + n;
		SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl", "selectConstellation");
	}
	
	/// <summary>
	/// Each call lowers the count: 3 shows 2, then 1, and at 0 normal speed returns and the player
	/// resumes.
	/// </summary>
	public void ResumeCountDown()
	{
		resumeCount--;
		if (resumeCount > 0)
		{
			DisplayResumeCountDown(resumeCount);
		}
		else
		{
			Time.timeScale = 1.0f;
			playerControl.SendMessage("ResumeGame", SendMessageOptions.DontRequireReceiver);
			SoundManager.instanceSoundManager.SendMessage("UiSoundReward", "meteor");
		}
	}
	
	void NetworkNotReachable()
	{
		popupNetworkkNotReachable.SetActive(true);
		popupNetworkkNotReachable.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
		// Closes the notice after 2 s of scaled time.
		Invoke ("ClosePopupReward", 2.0f);
	}
	
	void ClosePopupReward()
	{
		popupNetworkkNotReachable.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			// Going to the background pauses the game only when no in-game popup is open.
			// Returning runs a garbage collection.
			if (!popupGameOver.activeSelf && !popupGameClear.activeSelf && !popupGameClearInfinityAndBonus.activeSelf && !popupSelectFighter.activeSelf && !popupHelp.activeSelf && !popupPause.activeSelf)
			{
				PauseToggle();
			}
		}
		else
		{
			System.GC.Collect();
		}
	}
	
	public void TempTimeScaleUp()
	{
		// Debug speed controls that step timeScale by 0.2 with no bounds, or reset it to 1.
		Time.timeScale += 0.2f;
	}
	public void TempTimeScaleDown()
	{
		Time.timeScale -=0.2f;
	}
	public void TempTimeScaleOne()
	{
		Time.timeScale = 1.0f;
	}
}
