using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;

/// <summary>
/// Shop controller for one scene: it holds the item tables set in the inspector, the open-item
/// counts, popup references and the transient state that popups and confirm handlers pass between
/// them. A weapon level in ProjectData works as a state code: below -1 is locked by stars, -1 can
/// be rented or purchased, 0 is rented, and 1 to 5 is owned at that level.
/// </summary>
public class ShopManager : MonoBehaviour
{
	/// <summary>
	/// Screen height divided by width, set in Awake; a tall portrait screen gives a value above
	/// 1.778.
	/// </summary>
	private float ratioWH;
	public GameObject languageManager;
	public GameObject purchaseManager;
	public GameObject purchaseProgressPanel;

	// how much cash to unlock weapon per star value
	public int costUnlockPerStar = 20;
	// open status
	public int openWingman = 10;
	/// <summary>
	/// openWingman and openFighter set the length of every per-item loop, the page mark count and
	/// the range of Next/Previous, so neither may exceed the length of its itemPanel array or of
	/// the matching ProjectData arrays.
	/// </summary>
	public int openFighter = 10;
	
	// status
	public ContentStatus[] itemPanelWingman = new ContentStatus[1];
	/// <summary>
	/// Per-item inspector data, indexed by item number minus one: title, the unlockStar threshold,
	/// purchaseCost (negative means cash, zero or more means gem) and the costGem/costStone arrays
	/// indexed by level minus one.
	/// </summary>
	public ContentStatus[] itemPanelFighter = new ContentStatus[1];
	/// <summary>
	/// Shield upgrade costs per fighter, indexed like itemPanelFighter; the costGem/costStone
	/// arrays are indexed by the shield level minus one, so they need ten entries to cover
	/// defensive levels 1 to 10.
	/// </summary>
	public ContentStatusShield[] costShield = new ContentStatusShield[1];

	// UI control
	public GameObject wingmanPanel;
	public GameObject fighterPanel;

	public GameObject panelTop;

	// manager
	public GameObject previewFighterManager;

	// display tab
	public GameObject panelTab;

	// tab button
	public GameObject wingmanTab;
	public GameObject fighterTab;

	// tab color
	public Color bgColorFighter;
	public Color bgColorWeapon;	
	/// <summary>
	/// Tab backgrounds that all get bgColorFighter on the wingman tab and bgColorWeapon on the
	/// fighter tab.
	/// </summary>
	public GameObject[] tabBg = new GameObject[1];

	// page mark
	public GameObject pageMark;
	public GameObject pageMarkGroup;
	/// <summary>
	/// Horizontal gap between page marks; mark i sits at x = spacingMark*i, and selecting item n
	/// moves the group to x = -spacingMark*(n-1), so with 70 the third item puts the group at -140.
	/// </summary>
	public float spacingMark = 70.0f;
	/// <summary>
	/// Page mark instances for the tab now shown, rebuilt on each tab switch with one entry per
	/// open item; the initial one-slot array holds null, which the destroy loops skip.
	/// </summary>
	private GameObject[] _pageMark = new GameObject[1];
	/// <summary>
	/// Target position of the page mark group, set by SelectWingman/SelectFighter; Update moves the
	/// group toward it each frame.
	/// </summary>
	private Vector3 pageMarkGroupToPos;
	public Color colorLock;

	//page select
	public UIButton buttonNextPage;
	public UIButton buttonPreviousPage;
	public GameObject pageSelection;

	// lb top
	public UILabel lbStarSum;
	public GameObject lbCashSum;
	public GameObject lbGemSum;
	public GameObject lbfStoneSum;
	public GameObject lbwStoneSum;
	public GameObject lbStageSelection;

	// popup
	public GameObject popupCollider;
	// lock action
	public GameObject displayLockWingman;
	public GameObject displayLockFighter;
	// fighter
	public GameObject popupFighter;
	public GameObject popupUpgradeFighter;
	public GameObject popupUpgradeFighterButton;
	public GameObject iconWingman;
	public GameObject iconWeapon;

	// wingman
	public GameObject popupWingman;
	public GameObject popupLevelUpWingman;
	public GameObject popupLevelUpWingmanButton;

	// drag
	private Vector3 fp;
	private Vector3 lp;
	/// <summary>
	/// Minimum horizontal swipe length in pixels, set in Start to 15% of the screen height.
	/// </summary>
	private float dragDistance;
	/// <summary>
	/// True while the drag area is held (TouchOn) and for 0.1 s after release (TouchOff); Update
	/// reads swipes only while it is true.
	/// </summary>
	private bool touch;

	// transition
	public GameObject transitionManager;

	// inventory
	public GameObject buttonInventory;
	public GameObject popupInventory;
	public GameObject itemWingmanInven;
	public GameObject itemFighterInven;
	/// <summary>
	/// Inventory rows made by SetInventory and destroyed by DestroyInvenPanel; both use
	/// openWingman/openFighter as the length.
	/// </summary>
	private GameObject[] _iconWingman;
	private GameObject[] _iconFighter;
	/// <summary>
	/// Vertical gap between inventory rows; row i sits at y = -spacingIconInvenY*i.
	/// </summary>
	public float spacingIconInvenY = 220.0f;
	/// <summary>
	/// Row tint for an item that has reached all three milestones counted in SetInventory.
	/// </summary>
	public Color invenMaxColor;
	
	// add power ========
	private float[] addPowerPurchaseWingman;
	private float[] addPowerLevelupWingman;
	private float[] addPowerAmountWingman;
	private float[] addPowerPurchaseFighter;
	private float[] addPowerLevelupFighter;
	private float[] addPowerDefFighter;

	// unlock rent ad reward
	private float wingmanLevelTo;
	private float fighterLevelTo;
	private float fighterShieltTo;
	/// <summary>
	/// Names the action a rewarded video completes: 1 starts the game, 2 rents the selected
	/// wingman, 3 rents the selected fighter; CompleteVideoRewarded and VideoRewardOpend switch on
	/// it.
	/// </summary>
	private int rewardStatus;
	/// <summary>
	/// Set just before PopupCloseRentWingman runs when a wingman rent has been granted, so the
	/// close keeps the rented state instead of putting the item back to -1; every close clears it
	/// again.
	/// </summary>
	private bool completeVideoReward = false;

	// status detail ad 
	private List<Dictionary<string, object>> detailData;
	private string statusStrong = string.Empty;
	/// <summary>
	/// Text for the two status detail labels, filled by GetDetailData for whichever tab panelType
	/// names.
	/// </summary>
	private string statusInterval = string.Empty;

	/// <summary>
	/// Currency and amount stored by a popup opener and read by the confirm handler that follows,
	/// so a confirm uses whatever price the most recent opener set.
	/// </summary>
	private string assetType;
	private int assetValue;

	#region Inventory
	/// <summary>
	/// Runs 0.2 s after the inventory closes (through Invoke) so the reverse tween can play before
	/// the rows go; it loops over the same counts SetInventory used to size the arrays.
	/// </summary>
	void DestroyInvenPanel()
	{
		for(int i=0; i<openWingman; i++)
		{
			Destroy(_iconWingman[i]);
		}	
		for(int j=0; j<openFighter; j++)
		{
			Destroy(_iconFighter[j]);
		}
	}

	/// <summary>
	/// Builds one inventory row per open item from the prefab, under the popup's group objects, and
	/// marks which bonuses the player has earned; it runs on every open and DestroyInvenPanel
	/// removes the rows on close.
	/// </summary>
	void SetInventory()
	{
		// wingman ============================================================
		popupInventory.transform.Find("lbWingmanAddSum").gameObject.GetComponent<UILabel>().text = "+ " + ProjectData.addPowerRatioWingman.ToString() + "%";

		// A new array on each open; the rows from the last open were destroyed by
		// DestroyInvenPanel.
		_iconWingman = new GameObject[openWingman];
		for(int i=0; i<openWingman; i++)
		{
			Destroy(_iconWingman[i]);
			_iconWingman[i] = Instantiate(itemWingmanInven);
			
			// Looked up again for each row; any row with no PanelGroupWingman child under the
			// popup throws when parenting.
			Transform parentWingman = popupInventory.transform.Find("PanelGroupWingman").gameObject.transform;
			_iconWingman[i].transform.parent = parentWingman;
			_iconWingman[i].transform.localScale = itemWingmanInven.transform.localScale;
			// Rows stack downward: with a gap of 220, the third row (i = 2) sits at y = -440.
			_iconWingman[i].transform.localPosition = new Vector3(0, -1*spacingIconInvenY*i, 0);

			// set icon
			string spriteName = "iconWingman" + (i+1).ToString();
			// Sprite names follow the 1-based item number, so item index 0 uses "iconWingman1".
			_iconWingman[i].transform.Find("icon").GetComponent<UISprite>().spriteName = spriteName;
			_iconWingman[i].transform.Find("no").GetComponent<UILabel>().text = (i+1).ToString();
			_iconWingman[i].transform.Find("name").GetComponent<UILabel>().text = itemPanelWingman[i].title;

			// set mark and add power percent
			int maxCount = 0;
			// Milestone marks apply only to owned items (level 1 to 5); a rented item (level 0)
			// falls to the switch below.
			if(ProjectData.wingmanLevel[i] > 0)
			{
				_iconWingman[i].transform.Find("mark1").gameObject.SetActive(true); // purchase
				maxCount++;
				if(ProjectData.wingmanBulletPower[i] == 5)
				{
					_iconWingman[i].transform.Find("mark2").gameObject.SetActive(true); // level up
					maxCount++;
				}
				if(ProjectData.wingmanLevel[i] == 5)
				{
					_iconWingman[i].transform.Find("mark3").gameObject.SetActive(true); // amount up
					maxCount++;
				}
			}
			else // locked or rend weapon
			{
				// Only -2, -1 and 0 have a case, so a level below -2 gets neither lock icon nor
				// dimming.
				switch(ProjectData.wingmanLevel[i])
				{
					case -2: // unlock star rating
						_iconWingman[i].transform.Find("iconLock").gameObject.SetActive(true);
					break;
					case -1:
						// Level -1 (unlocked, not yet owned) shows a dark grey icon.
						_iconWingman[i].transform.Find("icon").GetComponent<UISprite>().color = new Color(0.25f, 0.25f, 0.25f, 1f);
					break;
					case 0: // rent weapon
						// Level 0 (rented) shows a half-transparent icon with the rent badge.
						_iconWingman[i].transform.Find("icon").GetComponent<UISprite>().color = new Color(1, 1, 1, 0.4f);
						_iconWingman[i].transform.Find("iconRent").gameObject.SetActive(true);
					break;
				} // switch(ProjectData.wingmanLevel[i])
			}	

			// Example: level 5 and bullet power 5 on an owned wingman gives 1 + 1 + 1 = 3, so the
			// row is tinted invenMaxColor.
			if(maxCount == 3) // maximum power
			{	
				_iconWingman[i].GetComponent<UISprite>().color = invenMaxColor;
			}

			// add power percent
			if(addPowerPurchaseWingman[i] > 0)
			{
				// The three percentage labels show the table value whether or not the player owns
				// it; only the marks show what has been earned.
				_iconWingman[i].transform.Find("lbAddPower1").GetComponent<UILabel>().text = "+ " + addPowerPurchaseWingman[i].ToString() + "%";
			}
			else
			{
				_iconWingman[i].transform.Find("lbAddPower1").GetComponent<UILabel>().text = " 0%";
			}
			if(addPowerLevelupWingman[i] > 0)
			{
				_iconWingman[i].transform.Find("lbAddPower2").GetComponent<UILabel>().text = "+ " + addPowerLevelupWingman[i].ToString() + "%";
			}
			else
			{
				_iconWingman[i].transform.Find("lbAddPower2").GetComponent<UILabel>().text = " 0%";
			}
			if(addPowerAmountWingman[i] > 0)
			{
				_iconWingman[i].transform.Find("lbAddPower3").GetComponent<UILabel>().text = "+ " + addPowerAmountWingman[i].ToString() + "%";
			}
			else
			{
				_iconWingman[i].transform.Find("lbAddPower3").GetComponent<UILabel>().text = " 0%";
			}
		} // for(int i=0; i<openWingman; i++)


		// fighter ============================================================
		popupInventory.transform.Find("lbFighterAddSum").gameObject.GetComponent<UILabel>().text = "+ " + ProjectData.addPowerRatioFighter.ToString() + "%";

		// Fighter rows follow the same layout; the milestones here are ownership, fighter level 5
		// and defensive level 10.
		_iconFighter = new GameObject[openFighter];
		for(int i=0; i<openFighter; i++)
		{
			// Unlike the wingman loop, nothing is destroyed first; the slots of the new array
			// start empty.
			_iconFighter[i] = Instantiate(itemFighterInven);
			
			Transform parentFighter = popupInventory.transform.Find("PanelGroupFighter").gameObject.transform;
			_iconFighter[i].transform.parent = parentFighter;
			_iconFighter[i].transform.localScale = itemFighterInven.transform.localScale;
			_iconFighter[i].transform.localPosition = new Vector3(0, -1*spacingIconInvenY*i, 0);
			
			string spriteName = "iconWeapon" + (i+1).ToString();
			_iconFighter[i].transform.Find("icon").GetComponent<UISprite>().spriteName = spriteName;
			_iconFighter[i].transform.Find("no").GetComponent<UILabel>().text = (i+1).ToString();
			_iconFighter[i].transform.Find("name").GetComponent<UILabel>().text = itemPanelFighter[i].title;

			int maxCount = 0;
			// Owned fighters only; fighter level 5 is the level milestone and defensive 10 is the
			// shield milestone.
			if(ProjectData.fighterLevel[i] > 0)
			{
				_iconFighter[i].transform.Find("mark1").gameObject.SetActive(true); // purchase
				maxCount++;
				if(ProjectData.fighterLevel[i] == 5)
				{
					_iconFighter[i].transform.Find("mark2").gameObject.SetActive(true); // level up
					maxCount++;
				}
				if(ProjectData.fighterDefensive[i] == 10)
				{
					_iconFighter[i].transform.Find("mark3").gameObject.SetActive(true); // shield up
					maxCount++;
				}
			}
			else // locked or rend weapon
			{
				// Same state codes as the wingman loop: -2 lock icon, -1 dark grey, 0 translucent
				// with rent badge.
				switch(ProjectData.fighterLevel[i])
				{
					case -2: // unlock star rating
						_iconFighter[i].transform.Find("iconLock").gameObject.SetActive(true);
					break;
					case -1:
						_iconFighter[i].transform.Find("icon").GetComponent<UISprite>().color = new Color(0.25f, 0.25f, 0.25f, 1f);
					break;
					case 0:	// rent weapon
						_iconFighter[i].transform.Find("icon").GetComponent<UISprite>().color = new Color(1, 1, 1, 0.4f);
						_iconFighter[i].transform.Find("iconRent").gameObject.SetActive(true);
					break;
				} // switch(ProjectData.fighterLevel[i])
			}

			// Tinted only when all three fighter milestones are met.
			if(maxCount == 3) // maximum power
			{	
				_iconFighter[i].GetComponent<UISprite>().color = invenMaxColor;
			}

			// add power percent
			if(addPowerPurchaseFighter[i] > 0)
			{
				// Shows table percentages for the fighter bonuses regardless of ownership, the
				// same as the wingman rows.
				_iconFighter[i].transform.Find("lbAddPower1").GetComponent<UILabel>().text = "+ " + addPowerPurchaseFighter[i].ToString() + "%";
			}
			else
			{
				_iconFighter[i].transform.Find("lbAddPower1").GetComponent<UILabel>().text = " 0%";
			}
			if(addPowerLevelupFighter[i] > 0)
			{
				_iconFighter[i].transform.Find("lbAddPower2").GetComponent<UILabel>().text = "+ " + addPowerLevelupFighter[i].ToString() + "%";
			}
			else
			{
				_iconFighter[i].transform.Find("lbAddPower2").GetComponent<UILabel>().text = " 0%";
			}
			if(addPowerDefFighter[i] > 0)
			{
				_iconFighter[i].transform.Find("lbAddPower3").GetComponent<UILabel>().text = "+ " + addPowerDefFighter[i].ToString() + "%";
			}
			else
			{
				_iconFighter[i].transform.Find("lbAddPower3").GetComponent<UILabel>().text = " 0%";
			}
		} // for(int i=0; i<openFighter; i++)

	}

	/// <summary>
	/// Opens the inventory popup unless another popup has already cleared ProjectData.buttonClick.
	/// </summary>
	public void PopupOpenInventory()
	{
		if(!ProjectData.buttonClick)
		{
			return;
		}
		popupInventory.SetActive(true);
		// Rows are built after the popup is active so the instantiated rows join an active
		// hierarchy before the open tween plays.
		SetInventory();

		popupInventory.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);

		// ColliderOn dims the background to alpha 0.8 and sets buttonClick to false, which blocks
		// other popup openers until close.
		ColliderOn();
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "openNormal");
	}
	/// <summary>
	/// Plays the close tween, schedules row removal and gives input back through ColliderOff.
	/// </summary>
	public void PopupCloseInventory()
	{
		popupInventory.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
		Invoke("DestroyInvenPanel", 0.2f);

		ColliderOff();
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "closeNormal");
	}
	#endregion
	
	#region Add power ==========
	/// <summary>
	/// Reads both status tables and fills the per-item bonus arrays, then totals the bonuses the
	/// player has earned into ProjectData.addPowerRatioWingman and addPowerRatioFighter; both
	/// totals are reset to 0 first so repeated calls do not add up.
	/// </summary>
	private void SetWeaponAddPower()
	{
		// wingman =============
		ProjectData.addPowerRatioWingman = 0;
		string filePath = "DataTable/statusWingman";
		// The (float) casts below unbox the table values, so each addPower cell must be stored by
		// the reader as a float; any other boxed type throws InvalidCastException.
		List<Dictionary<string, object>> addPowerData = CSVReader.Read(filePath);
		// array size
		int _rowSize = addPowerData.Count;
		// setting array
		addPowerPurchaseWingman = new float[_rowSize];
		addPowerLevelupWingman = new float[_rowSize];
		addPowerAmountWingman = new float[_rowSize];
		// Rows map to items by position, so the table may not have more rows than
		// ProjectData.wingmanLevel has entries.
		for(int i=0; i<_rowSize; i++)
		{
			addPowerPurchaseWingman[i] = (float)addPowerData[i]["addPower1"];
			addPowerLevelupWingman[i] = (float)addPowerData[i]["addPower2"];
			addPowerAmountWingman[i] = (float)addPowerData[i]["addPower3"];

			// sum
			if(ProjectData.wingmanLevel[i] > 0)
			{
				// Example: with addPower1 3, addPower2 5 and addPower3 7, an owned wingman at
				// level 5 with bullet power 3 adds 3 + 7 = 10 to the total; a rented or locked one
				// adds nothing.
				ProjectData.addPowerRatioWingman += addPowerPurchaseWingman[i];
				if(ProjectData.wingmanBulletPower[i] == 5)
				{
					ProjectData.addPowerRatioWingman += addPowerLevelupWingman[i];
				}
				if(ProjectData.wingmanLevel[i] == 5)
				{
					ProjectData.addPowerRatioWingman += addPowerAmountWingman[i];
				}
			}
		}

		// fighter =============
		ProjectData.addPowerRatioFighter = 0;
		// The fighter table is read the same way, but its milestones are fighter level 5 for
		// addPower2 and defensive 10 for addPower3.
		filePath = "DataTable/statusFighter";
		addPowerData = CSVReader.Read(filePath);
		// setting array
		_rowSize = addPowerData.Count;
		// setting array
		addPowerPurchaseFighter = new float[_rowSize];
		addPowerLevelupFighter = new float[_rowSize];
		addPowerDefFighter = new float[_rowSize];
		for(int i=0; i<_rowSize; i++)
		{
			addPowerPurchaseFighter[i] = (float)addPowerData[i]["addPower1"];
			addPowerLevelupFighter[i] = (float)addPowerData[i]["addPower2"];
			addPowerDefFighter[i] = (float)addPowerData[i]["addPower3"];

			// sum
			if(ProjectData.fighterLevel[i] > 0)
			{
				ProjectData.addPowerRatioFighter += addPowerPurchaseFighter[i];
				if(ProjectData.fighterLevel[i] == 5)
				{
					ProjectData.addPowerRatioFighter += addPowerLevelupFighter[i];
				}
				if(ProjectData.fighterDefensive[i] == 10)
				{
					ProjectData.addPowerRatioFighter += addPowerDefFighter[i];
				}
			}
		}

	}
	#endregion

	#region Set resolution
	/// <summary>
	/// Widens the orthographic view on screens taller than about 16:9 so the layout still fits
	/// horizontally.
	/// </summary>
	void Awake()
	{
		float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		// Integer screen sizes are copied to floats first so the ratio is a float division.
		ratioWH = screenHeight / screenWidth;
		if (ratioWH > 1.778f)
		{
			// Example: 1080 x 2340 gives a ratio of about 2.167, so the size grows by (2.167 -
			// 1.778) * 22, about 8.55; at 16:9 or wider nothing changes.
			Camera.main.orthographicSize += (ratioWH - 1.778f) * 22.0f; 
		}
	}
	#endregion

	#region Build
	// Use this for initialization
	void Start () 
	{
		// Hands this object and the purchase objects to the ad and purchase singletons;
		// VideoRewardOpend, CompleteVideoRewarded, NetworkNotReachable and FailedPurchase have no
		// direct caller here and can be reached by name through SendMessage.
		AdMobManager.instanceAdmobManager.gameManager = this.gameObject;
		IAPManager.instanceIAPManager.purchaseManager = this.purchaseManager;
		IAPManager.instanceIAPManager.purchaseProgressPanel = this.purchaseProgressPanel;

		// Allows popups to open; ControlPopupCollider clears it while a popup is up.
		ProjectData.buttonClick = true;

		// Random.Range with int arguments excludes the upper bound, so any clip in the array can
		// be picked and the index stays in range.
		int clipIndex = Random.Range(0, SoundManager.instanceSoundManager.ambientMusicClip.Length);
		SoundManager.instanceSoundManager.ambientMusic.clip = SoundManager.instanceSoundManager.ambientMusicClip[clipIndex];
		SoundManager.instanceSoundManager.PlayAmbientMusic();
		SoundManager.instanceSoundManager.bulletAudio.volume = 0.4f;
		SoundManager.instanceSoundManager.weaponAudio.volume = 0.5f;

		// check locked weapon with star value
		CheckFighterUnlockStar();
		// These run before SetWingmanPanel so that items the player now has enough stars for are
		// promoted from locked to -1 before the page marks and buttons are drawn.
		CheckWingmanUnlockStar();

		// The screen opens on the wingman tab; the fighter icon is set below because SelectFighter
		// only runs when the fighter tab is chosen.
		SetWingmanPanel();

		// icon
		string iconName = "iconWeapon" + ProjectData.fighterSelect.ToString();
		iconWeapon.GetComponent<UISprite>().spriteName = iconName;
		// ProjectData.fighterSelect is 1-based, so it must be at least 1 here and throughout the
		// class.
		if(ProjectData.fighterLevel[ProjectData.fighterSelect-1] > -1)
		{
			// unlock
			iconWeapon.GetComponent<UISprite>().color = Color.white;
		}
		else
		{
			// lock
			iconWeapon.GetComponent<UISprite>().color = colorLock;
		}

		// TopBar
		lbStarSum.text = ProjectData.starSum.ToString("n0");
		// The "n0" format groups thousands and drops decimals, so 12345 shows as "12,345" under an
		// English culture.
		lbGemSum.GetComponent<UILabel>().text = ProjectData.gemSum.ToString("n0");
		lbfStoneSum.GetComponent<UILabel>().text = ProjectData.fStoneSum.ToString("n0");
		lbwStoneSum.GetComponent<UILabel>().text = ProjectData.wStoneSum.ToString("n0");
		lbCashSum.GetComponent<UILabel>().text = ProjectData.cashSum.ToString("n0");

		// select stage label
		if(ProjectData.currentStatus != (int)GAME_STATUS.ENDLELSS)
		{
			lbStageSelection.GetComponent<UILabel>().text =  "STAGE " + ProjectData.selectConstellation.ToString() + "-" + ProjectData.selectStage.ToString();
		}
		else
		{
			lbStageSelection.GetComponent<UILabel>().text =  "Challenge Infinity Mode&0";
			// The marker string is passed to languageManager for conversion; without a receiver
			// the SendMessage is ignored.
			languageManager.SendMessage("ChangeLabelToSpriteLarge", lbStageSelection, SendMessageOptions.DontRequireReceiver);
		}

		// set as disable, display
		displayLockWingman.SetActive(false);
		displayLockFighter.SetActive(false);
		popupFighter.SetActive(false);
		popupUpgradeFighter.SetActive(false);
		popupUpgradeFighterButton.SetActive(false);
		popupWingman.SetActive(false);
		popupLevelUpWingman.SetActive(false);
		popupLevelUpWingmanButton.SetActive(false);
		// Besides hiding the blocker, this sets ProjectData.buttonClick to true.
		ControlPopupCollider(false, 0.0f);

		for(int i=0; i<effectLack.Length; i++)
		{
			effectLack[i].SetActive(false);
		}

		// The page mark template is moved off-screen because copies of it are made and positioned
		// in the page mark group; the template itself stays in the scene.
		pageMark.transform.localPosition = new Vector3(0, -1000, 0);

		// Integer arithmetic before the float conversion: a height of 1920 gives 288, and 1001
		// gives 15015 / 100 = 150.
		dragDistance = Screen.height * 15 / 100;

		// TransitionOpen
		transitionManager.SetActive(true);	
		// Starts the scene-open transition; GoToInGame and GotoLobby play the closing half.
		transitionManager.SendMessage("PopupOpen", 0.2f, SendMessageOptions.DontRequireReceiver);	
	}

	
	/// <summary>
	/// Each frame this eases the page marks and status sliders toward their targets and turns
	/// one-finger swipes into page changes.
	/// </summary>
	void Update()
	{
		// move position base on group count
		pageMarkGroup.transform.localPosition = Vector3.Lerp(pageMarkGroup.transform.localPosition, 
															 pageMarkGroupToPos, 
															 Time.deltaTime*14.0f);

		// detec touch
		if(touch && Input.touchCount == 1) 
		{
			// Only single touches are read; a second finger stops swipe detection for as long as
			// it is down.
			Touch touch0 = Input.GetTouch(0);
			// The start point is kept in fp and the latest point in lp; a swipe is judged only
			// when the touch ends.
			if(touch0.phase == TouchPhase.Began)
			{
				fp = touch0.position;
				lp = touch0.position;
			}
			else if(touch0.phase == TouchPhase.Moved) 
			{
				lp = touch0.position;
			}
			else if(touch0.phase == TouchPhase.Ended) 
			{
				lp = touch0.position;
				// Example with dragDistance 288: from x 500 to x 850 moves 350 pixels to the
				// right, which calls PreviousWeapon; a move of 200 does nothing.
				if(Mathf.Abs(lp.x - fp.x) > dragDistance) 
				{
					if(lp.x > fp.x)
						PreviousWeapon();
					else
						NextWeapon();
				}
			}
		}

		// lerp slider wingman
		if(wingmanPanel.activeSelf)
		{
			// Exponential easing: each frame closes Time.deltaTime*10 of the gap, about one sixth
			// at 60 fps, so the slider settles in well under a second.
			float _tempPower = Mathf.Lerp(wingmanPanel.transform.Find("Status/SliderPower").GetComponent<UISlider>().value, 
													 wingmanLevelTo, Time.deltaTime * 10.0f);
			wingmanPanel.transform.Find("Status/SliderPower").GetComponent<UISlider>().value = _tempPower;
		} // if(wingmanPanel.activeSelf)

		// lerp slider fighter
		if(fighterPanel.activeSelf)
		{
			float _tempLevel = Mathf.Lerp(fighterPanel.transform.Find("Status/SliderPower").GetComponent<UISlider>().value, 
													 fighterLevelTo, Time.deltaTime * 10.0f);
			fighterPanel.transform.Find("Status/SliderPower").GetComponent<UISlider>().value = _tempLevel;

			// The shield slider eases the same way toward fighterShieltTo.
			float _tempShield = Mathf.Lerp(fighterPanel.transform.Find("Status/SliderDefensive").GetComponent<UISlider>().value, 
													 fighterShieltTo, Time.deltaTime * 10.0f);
			fighterPanel.transform.Find("Status/SliderDefensive").GetComponent<UISlider>().value = _tempShield;
		} // if(fighterPanel.activeSelf)


	} // update
	
	/// <summary>
	/// Starts the game only if both selected items are at least rented (level 0 or above);
	/// otherwise it shows the lock notice for each locked one, so both notices can appear together.
	/// </summary>
	public void GameStart() // play btn
	{
		if(ProjectData.wingmanLevel[ProjectData.wingmanSelect-1] > -1 &&
		   ProjectData.fighterLevel[ProjectData.fighterSelect-1] > -1)
		{
			// The selected wingman's status is written before leaving so that the in-memory level
			// and bullet power are stored.
			SaveWingmanStatus();
			GoToInGame();
		}
		else
		{
			if(ProjectData.wingmanLevel[ProjectData.wingmanSelect-1] <= -1)
			{
				this.displayLockWingman.SetActive(true);
				SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl", "lock");
			}

			if(ProjectData.fighterLevel[ProjectData.fighterSelect-1] <= -1)
			{
				this.displayLockFighter.SetActive(true);
				SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl", "lock");
			}
		}
	}

	/// <summary>
	/// Same check as GameStart, but instead of leaving at once it records rewardStatus 1 and shows
	/// a rewarded video; CompleteVideoRewarded finishes the start.
	/// </summary>
	public void GameStartWithRewardAd() // play btn with ad reward
	{
		if(ProjectData.wingmanLevel[ProjectData.wingmanSelect-1] > -1 &&
		   ProjectData.fighterLevel[ProjectData.fighterSelect-1] > -1)
		{
			// rentStatus
			rewardStatus = 1;
			AdMobManager.instanceAdmobManager.ShowRewardBasedVideoAd();
		}
		else
		{
			if(ProjectData.wingmanLevel[ProjectData.wingmanSelect-1] <= -1)
			{
				this.displayLockWingman.SetActive(true);
				SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl", "lock");
			}
			
			if(ProjectData.fighterLevel[ProjectData.fighterSelect-1] <= -1)
			{
				this.displayLockFighter.SetActive(true);
				SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl", "lock");
			}
		} // if...else
	}

	/// <summary>
	/// When the video opens for a game start, the wingman status is saved then, before the video
	/// ends.
	/// </summary>
	private void VideoRewardOpend()
	{
		switch(rewardStatus)
		{
			case 1:
				SaveWingmanStatus();
				break;
		}
	}

	//EVENT HANDLER
	private void CompleteVideoRewarded()
	{
		// Rewards 2 and 3 are the rent paths started by RentWingmanForAd and RentFighterForAd.
		switch(rewardStatus)
		{
			// The game start reward sets a flag in ProjectData before leaving the scene.
			case 1: // game start
				ProjectData.rewardAdGameStart = true;
				GoToInGame();
				
				break;
			case 2: // rent wingman
				// rent process
				this.completeVideoReward = true;
				ProjectData.wingmanLevel[ProjectData.wingmanSelect-1] = 0;
				// A rented wingman gets bullet power 2, the same values PopupRentWingman
				// previewed.
				ProjectData.wingmanBulletPower[ProjectData.wingmanSelect-1] = 2;
				SaveWingmanStatus();

				PopupCloseRentWingman();
				SetWingmanPanel();

				EffectPurchaseWeapon(false);
				break;
			case 3: // rent fighter
				// rent process
				this.completeVideoReward = true;
				ProjectData.fighterLevel[ProjectData.fighterSelect-1] = 0;
				// The rented fighter (level 0) is saved before the panel is rebuilt so the page
				// marks show it as rented.
				SaveFighterStatus();

				SetFighterPanel();
				PopupCloseFighter();

				EffectPurchaseWeapon(false);
				break;
		}
	}


	/// <summary>
	/// Resets timeScale, blocks input with a nearly clear blocker (alpha 0.05), closes the
	/// transition and loads the next scene 0.4 s later so the close can play.
	/// </summary>
	void GoToInGame()
	{
		Time.timeScale = 1.0f;

		ControlPopupCollider(true, 0.05f);
		transitionManager.SendMessage("popupClose", 0.0f, SendMessageOptions.DontRequireReceiver);
		Invoke("GoInGame", 0.4f);
		SoundManager.instanceSoundManager.SendMessage("UiSoundChangeScene", "gameStart");
	} // GoToINGame()

	void GoInGame()
	{
		// Players whose tutorialNo is below 3 go to the tutorial scene instead of the game.
		if(ProjectData.tutorialNo < 3)
		{
			Application.LoadLevel("7_Tutorial");
		}
		else
		{
			Application.LoadLevel("3_inGame");
		}
	} // GoInGame()

	/// <summary>
	/// Same sequence as GoToInGame, with the lobby scene and the back sound.
	/// </summary>
	public void GotoLobby() // btn GotoLobby
	{
		Time.timeScale = 1.0f;

		ControlPopupCollider(true, 0.05f);
		transitionManager.SendMessage("popupClose", 0.0f, SendMessageOptions.DontRequireReceiver);
		Invoke("GoLobby", 0.4f);
		SoundManager.instanceSoundManager.SendMessage("UiSoundChangeScene", "back");
	} // GotoLobby()

	void GoLobby()
	{
		Application.LoadLevel("2_Lobby");
	}


	/// <summary>
	/// Promotes each open wingman below -1 whose unlockStar is at most the player's star total to
	/// -1, then persists it under "statusWingman" plus its 1-based number as
	/// "level&amp;bulletPower".
	/// </summary>
	void CheckWingmanUnlockStar()
	{
		MD5 md5 = new MD5CryptoServiceProvider();
		// The key bytes are an MD5 hash of a fixed string, 16 bytes, which SecurityPlayerPrefs
		// uses for every read and write of these keys.
		byte[] secret = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));
		
		for(int i=0; i<openWingman; i++)
		{
			// Example: starSum 45 and unlockStar 40 with level -2 becomes -1 and is saved as "-1&"
			// followed by the bullet power; with unlockStar 60 it stays locked.
			if(ProjectData.starSum >= itemPanelWingman[i].unlockStar && ProjectData.wingmanLevel[i] < -1)
			{
				ProjectData.wingmanLevel[i] = -1; // enable to purchase wingman
				// save
				string key = "statusWingman" + (i+1).ToString();
				string value = ProjectData.wingmanLevel[i].ToString() + "&" + ProjectData.wingmanBulletPower[i].ToString() ;
				SecurityPlayerPrefs.SetString(key, value, secret);
			} // if(ProjectData.starSum >= itemPanelWingman[i].unlockStar && ProjectData.wingmanLevel[i] < -1)
		} // for(int i=0; i<openWingman; i++)
	} // CheckWingmanUnlockStar()

	/// <summary>
	/// Same promotion for fighters; the saved value is "level&amp;defensive" under "statusFighter"
	/// plus the 1-based number.
	/// </summary>
	void CheckFighterUnlockStar()
	{
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] secret = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));
		
		for(int i=0; i<openFighter; i++)
		{
			if(ProjectData.starSum >= itemPanelFighter[i].unlockStar && ProjectData.fighterLevel[i] < -1)
			{
				ProjectData.fighterLevel[i] = -1; // enable to purchase fighter
				// save
				string key = "statusFighter" + (i+1).ToString();
				string value = ProjectData.fighterLevel[i].ToString() + "&" + ProjectData.fighterDefensive[i].ToString() ;
				SecurityPlayerPrefs.SetString(key, value, secret);
			}
		} // for(int i=0; i<openFighter; i++)
	} // CheckFighterUnlockStar()
	#endregion

	#region WIngman ========================
	/// <summary>
	/// Rebuilds the wingman tab: bonus totals, bullet preview objects, page marks, tab colors and
	/// then the selected wingman's panel. panelType is set first because NextWeapon, PreviousWeapon
	/// and GetDetailData branch on it.
	/// </summary>
	public void SetWingmanPanel()
	{
		// add power
		SetWeaponAddPower();

		panelType = "wingman";

		DestroyBeforeWeapon();
		// page mark
		for(int k=0; k<_pageMark.Length; k++)
		{
			// The null check skips slots that were never filled, such as the one-slot array
			// present before the first build.
			if(_pageMark[k])
			{
				Destroy(_pageMark[k]);	
			}
		} // for(int k=0; k<_pageMark.Length; k++)

		_pageMark = new GameObject[openWingman];

		for(int i=0; i<openWingman; i++)
		{
			_pageMark[i] = Instantiate(pageMark);
			_pageMark[i].transform.parent = pageMarkGroup.transform;
			_pageMark[i].transform.localScale = pageMark.transform.localScale;
			// Marks are laid out left to right at 0, 70, 140 and so on, for a spacing of 70.
			_pageMark[i].transform.localPosition = new Vector3(spacingMark*i, 0, 0);
			
			_pageMark[i].transform.Find("icon").GetComponent<UISprite>().spriteName = iconNameWingman + (i+1).ToString();
			// Gives each mark its 1-based item number; the mark receives it by message.
			_pageMark[i].SendMessage("SetWeaponNo", i+1);
			
			// check unlock or rent icon display
			if(ProjectData.wingmanLevel[i] > -1)
			{
				// unlock
				_pageMark[i].transform.Find("icon").GetComponent<UISprite>().color = Color.white;	
				_pageMark[i].transform.Find("glow").GetComponent<UITexture>().color = bgColorFighter;
				// rent
				if(ProjectData.wingmanLevel[i] == 0)
				{
					_pageMark[i].transform.Find("icon").GetComponent<UISprite>().color = new Color(1, 1, 1, 0.7f);
					_pageMark[i].transform.Find("rentMark").gameObject.SetActive(true);	
				}
			}
			else
			{
				// lock
				if(ProjectData.wingmanLevel[i] < -1)
				{
					_pageMark[i].transform.Find("unlockStar").gameObject.SetActive(true);
					_pageMark[i].transform.Find("unlockStar").GetComponent<UILabel>().text = itemPanelWingman[i].unlockStar.ToString();
				}

				_pageMark[i].transform.Find("icon").GetComponent<UISprite>().color = colorLock;	
			}

		}

		// set tab background
		for(int i=0; i<tabBg.Length; i++)
		{
			tabBg[i].GetComponent<UISprite>().color = bgColorFighter;
		}
		// The tab in view is disabled so it cannot be chosen again; the other tab stays active.
		wingmanTab.GetComponent<UIButton>().isEnabled = false;
		fighterTab.GetComponent<UIButton>().isEnabled = true;
		// display tab
		panelTab.transform.localPosition = wingmanTab.transform.localPosition;

		// display selection
		SelectWingman(ProjectData.wingmanSelect);

		// tweenposition
		pageMarkGroup.transform.localPosition = pageMarkGroupToPos;
		// The group snaps to the target SelectWingman just computed, then fades in from the start
		// of its alpha tween.
		pageMarkGroup.GetComponent<TweenAlpha>().ResetToBeginning();
		pageMarkGroup.GetComponent<TweenAlpha>().PlayForward();
	}


	/// <summary>
	/// Fills the wingman panel for a zero-based index; callers pass wingmanSelect - 1, which
	/// GetDetailData relies on since it reads the selection directly.
	/// </summary>
	void DisplayWingmanPanel(int i)
	{
		wingmanPanel.SetActive(true);
		fighterPanel.SetActive(false);

		// set wingman panel display
		wingmanPanel.SendMessage("SetWingmanNo", i+1);
		// Bullet power maps to the slider in steps of 0.2, so power 3 sets a target of 0.6 and
		// power 5 fills it.
		float _levelPower = (float)ProjectData.wingmanBulletPower[i]*0.2f;
		wingmanPanel.transform.Find("LabelTitle").GetComponent<UILabel>().text = itemPanelWingman[i].title; 
		wingmanPanel.transform.Find("LabelTitle").GetComponent<TweenAlpha>().ResetToBeginning();
		wingmanPanel.transform.Find("LabelTitle").GetComponent<TweenAlpha>().PlayForward();
		wingmanLevelTo = _levelPower;

		// display bullet count
		string bulletCount = "x" + ProjectData.amountWingmanByLevel[Mathf.Clamp(ProjectData.wingmanLevel[i], 0, 10)].ToString();
		if(ProjectData.wingmanLevel[i] < 0) // lock
		{
			bulletCount = "x2"; // lock
		}
		wingmanPanel.transform.Find("Status/LabelAmountWingman").GetComponent<UILabel>().text = bulletCount;

		// display unlock or rent -> purchase button
		wingmanPanel.transform.Find("ButtonGroup").gameObject.SetActive(true);
		// All five buttons are disabled first and then exactly one state below enables the buttons
		// for it, so no button from the last item stays on.
		wingmanPanel.transform.Find("ButtonGroup/Button_Unlock").GetComponent<UIButton>().isEnabled = false;
		wingmanPanel.transform.Find("ButtonGroup/Button_Rent").GetComponent<UIButton>().isEnabled = false;
		wingmanPanel.transform.Find("ButtonGroup/Button_Purchase").GetComponent<UIButton>().isEnabled = false;
		wingmanPanel.transform.Find("ButtonGroup/Button_LevelUp").GetComponent<UIButton>().isEnabled = false;
		wingmanPanel.transform.Find("ButtonGroup/maxLevel").GetComponent<UIButton>().isEnabled = false;

		wingmanPanel.transform.Find("statusDetail/LabelStrong").GetComponent<UILabel>().text = string.Empty;
		wingmanPanel.transform.Find("statusDetail/LabelInterval").GetComponent<UILabel>().text = string.Empty;

		//wing level
		if(ProjectData.wingmanLevel[i] < -1)
		{
			// Star-locked: only the paid unlock is offered.
			wingmanPanel.transform.Find("ButtonGroup/Button_Unlock").GetComponent<UIButton>().isEnabled = true;
		}
		else if(ProjectData.wingmanLevel[i] == -1) //rent
		{
			// Level -1: the item can be rented or purchased.
			wingmanPanel.transform.Find("ButtonGroup/Button_Rent").GetComponent<UIButton>().isEnabled = true;
			wingmanPanel.transform.Find("ButtonGroup/Button_Purchase").GetComponent<UIButton>().isEnabled = true;
		}
		else //purchase
		{
			// rented weapon, display none
			if(ProjectData.wingmanLevel[i] == 0)
			{
				// no display
			}
			else if(ProjectData.wingmanLevel[i] < 5 || ProjectData.wingmanBulletPower[i] < 5)
			{
				// Owned with either stat below 5: level-up is offered; at level 5 and bullet power
				// 5 only the max-level marker is shown. A rented item (level 0) gets no button.
				wingmanPanel.transform.Find("ButtonGroup/Button_LevelUp").GetComponent<UIButton>().isEnabled = true;
			}
			else
			{	// max level
				wingmanPanel.transform.Find("ButtonGroup/maxLevel").GetComponent<UIButton>().isEnabled = true;
			}
		}

		// setting status label 
		UpdateWingmanStatusDetail();
	} // DisplayWingmanPanel()

	/// <summary>
	/// Reads the detail table for the tab in panelType and picks the selected item's column; the
	/// strong text is at row index-1 and the interval text five rows below it.
	/// </summary>
	private void GetDetailData()
	{
		if(panelType == "wingman")
		{
			string filePath = "DataTable/detailWingman";
			detailData = CSVReader.Read(filePath);
			// Example: bullet power 3 with wingmanSelect 2 reads row 2 and row 7 of column
			// "wingman2"; power is clamped to 1..10, so the table needs at least 15 rows for power
			// 10.
			int _row = Mathf.Clamp(ProjectData.wingmanBulletPower[ProjectData.wingmanSelect-1], 1, 10) - 1;
			string _weapon = "wingman" + ProjectData.wingmanSelect.ToString();
			
			statusStrong = detailData[_row][_weapon].ToString();
			statusInterval = detailData[_row+5][_weapon].ToString();
		} // if(panelType == "wingman")
		else
		{
			string filePath = "DataTable/detailFighter";
			detailData = CSVReader.Read(filePath);
			// Fighters use the fighter level instead; a level of 0 or below is clamped to 1 and
			// reads rows 0 and 5.
			int _row = Mathf.Clamp(ProjectData.fighterLevel[ProjectData.fighterSelect-1], 1, 10) - 1;
			string _weapon = "fighter" + ProjectData.fighterSelect.ToString();
			
			statusStrong = detailData[_row][_weapon].ToString();
			statusInterval = detailData[_row+5][_weapon].ToString();
		} // else
	}

	/// <summary>
	/// Fills the detail labels and shows the bonus label and inventory button only when the wingman
	/// bonus total is above 0.
	/// </summary>
	private void UpdateWingmanStatusDetail()
	{
		GetDetailData();
		wingmanPanel.transform.Find("statusDetail/LabelStrong").GetComponent<UILabel>().text = statusStrong;
		wingmanPanel.transform.Find("statusDetail/LabelInterval").GetComponent<UILabel>().text = statusInterval;

		// add power
		if(ProjectData.addPowerRatioWingman > 0)
		{
			// display ratio percent
			wingmanPanel.transform.Find("labelAddPower").gameObject.SetActive(true);
			wingmanPanel.transform.Find("labelAddPower").GetComponent<UILabel>().text = "+ " + ProjectData.addPowerRatioWingman.ToString() + "%";
			buttonInventory.SetActive(true);
		}
		else
		{
			// display ratio percent
			wingmanPanel.transform.Find("labelAddPower").gameObject.SetActive(false);
			buttonInventory.SetActive(false);
		}
	}

	/// <summary>
	/// Makes item n (1-based) the selected wingman: stores it in ProjectData and PlayerPrefs,
	/// redraws the panel, updates the preview and icon, moves the page marks and sets the arrow
	/// buttons. _pageMark must already hold at least n marks.
	/// </summary>
	void SelectWingman(int n)
	{
		ProjectData.wingmanSelect = n;
		// Written with plain PlayerPrefs, unlike the status keys, which go through
		// SecurityPlayerPrefs.
		PlayerPrefs.SetInt("wingManSelect", ProjectData.wingmanSelect);

		// data setting
		DisplayWingmanPanel(ProjectData.wingmanSelect-1);

		// weapon showing
		previewFighterManager.SendMessage("SelectWingman", ProjectData.wingmanSelect);

		// icon
		string iconName = "iconWingman" + n.ToString();
		// The sprite name uses n directly, so item 3 shows "iconWingman3".
		iconWingman.GetComponent<UISprite>().spriteName = iconName;
		if(ProjectData.wingmanLevel[ProjectData.wingmanSelect-1] > -1)
		{
			// unlock
			iconWingman.GetComponent<UISprite>().color = Color.white;
		}
		else
		{
			// lock
			iconWingman.GetComponent<UISprite>().color = colorLock;
		}

		// page mark position
		pageMarkGroupToPos = new Vector3(-spacingMark*(n-1), pageMarkGroup.transform.localPosition.y, 0);
		// selection
		pageSelection.transform.localPosition = _pageMark[n-1].transform.localPosition;

		// set next or previous button
		if(n < 2) // first
		{
			// With 10 open items, n = 1 disables only Previous, n = 10 disables only Next and
			// values in between enable both; with one open item, n = 1 still enables Next, and
			// NextWeapon then does nothing.
			this.buttonNextPage.isEnabled = true;
			this.buttonPreviousPage.isEnabled = false;
		}
		else if(n >= openWingman) // end
		{
			this.buttonNextPage.isEnabled = false;
			this.buttonPreviousPage.isEnabled = true;
		}
		else
		{
			this.buttonNextPage.isEnabled = true;
			this.buttonPreviousPage.isEnabled = true;
		} // if...else
	}

	/// <summary>
	/// Destroys every scene object tagged "Bullet"; FindGameObjectsWithTag throws if that tag is
	/// not defined in the project.
	/// </summary>
	void DestroyBeforeWeapon()
	{
		GameObject[] destroyWeapon = GameObject.FindGameObjectsWithTag("Bullet");
		for(int i=0; i<destroyWeapon.Length; i++)
		{
			if(destroyWeapon[i])
			{
				Destroy(destroyWeapon[i]);
			}
		} // for(int i=0; i<destroyWeapon.Length; i++)
	}
	#endregion

	#region Fighter ========================
	/// <summary>
	/// Rebuilds the fighter tab the same way as SetWingmanPanel, with fighter states and
	/// bgColorWeapon; the bullet clean-up happens inside SelectFighter.
	/// </summary>
	public void SetFighterPanel()
	{
		// add power
		SetWeaponAddPower();

		panelType = "fighter";

		// page mark
		for(int k=0; k<_pageMark.Length; k++)
		{
			if(_pageMark[k])
			{
				Destroy(_pageMark[k]);	
			}
		} // for(int k=0; k<_pageMark.Length; k++)

		

		_pageMark = new GameObject[openFighter];

		for(int i=0; i<openFighter; i++)
		{
			_pageMark[i] = Instantiate(pageMark);
			_pageMark[i].transform.parent = pageMarkGroup.transform;
			_pageMark[i].transform.localScale = pageMark.transform.localScale;
			_pageMark[i].transform.localPosition = new Vector3(spacingMark*i, 0, 0);
			
			// Page mark sprites take iconNameWeapon plus the 1-based number.
			_pageMark[i].transform.Find("icon").GetComponent<UISprite>().spriteName = iconNameWeapon + (i+1).ToString();
			_pageMark[i].SendMessage("SetWeaponNo", i+1);
			
			// check unlock or rent icon display
			if(ProjectData.fighterLevel[i] > -1)
			{
				// unlock
				_pageMark[i].transform.Find("icon").GetComponent<UISprite>().color = Color.white;	
				// Unlocked fighter marks glow in bgColorWeapon, the fighter tab color.
				_pageMark[i].transform.Find("glow").GetComponent<UITexture>().color = bgColorWeapon;
				// rent
				if(ProjectData.fighterLevel[i] == 0)
				{
					_pageMark[i].transform.Find("icon").GetComponent<UISprite>().color = new Color(1, 1, 1, 0.7f);
					_pageMark[i].transform.Find("rentMark").gameObject.SetActive(true);	
				}
			}
			else
			{
				// lock
				if(ProjectData.fighterLevel[i] < -1)
				{
					// Only star-locked fighters show their required star count.
					_pageMark[i].transform.Find("unlockStar").gameObject.SetActive(true);
					_pageMark[i].transform.Find("unlockStar").GetComponent<UILabel>().text = itemPanelFighter[i].unlockStar.ToString();
				}
				_pageMark[i].transform.Find("icon").GetComponent<UISprite>().color = colorLock;	
			}
		} // for(int i=0; i<openFighter; i++)

		// base on count, centre the page marks
		float spacingAlt = (float)(openFighter-1) * (-0.5f * spacingMark);
		
		pageMarkGroup.transform.localPosition = new Vector3(spacingAlt, pageMarkGroup.transform.localPosition.y, 0);

		// The fade restarts on each rebuild so the new marks appear gradually.
		pageMarkGroup.GetComponent<TweenAlpha>().ResetToBeginning();
		pageMarkGroup.GetComponent<TweenAlpha>().PlayForward();

		// set tab background
		for(int i=0; i<tabBg.Length; i++)
		{
			tabBg[i].GetComponent<UISprite>().color = bgColorWeapon;
		}
		wingmanTab.GetComponent<UIButton>().isEnabled = true;
		// Disables the fighter tab button while it is in view and enables the wingman tab.
		fighterTab.GetComponent<UIButton>().isEnabled = false;
		// display tab
		panelTab.transform.localPosition = fighterTab.transform.localPosition;

		// display selection
		SelectFighter(ProjectData.fighterSelect);

		// tweenposition
		pageMarkGroup.transform.localPosition = pageMarkGroupToPos;
	}

	/// <summary>
	/// Fills the fighter panel for a zero-based index, sets slider targets and shield text, and
	/// enables the buttons for the fighter's state.
	/// </summary>
	void DisplayFighterPanel(int i)
	{
		wingmanPanel.SetActive(false);
		fighterPanel.SetActive(true);

		// set fighter panel display
		fighterPanel.SendMessage("SetFighterNo", i+1);	
		float _levelPower = (float)ProjectData.fighterLevel[i]*0.2f;
		// Locked or rented fighters (level 0 or below) still show one segment: level 0 gives 0,
		// which is raised to 0.2.
		if(_levelPower < 0.1f)
		{
			_levelPower = 0.2f;
		}
		// Defensive maps in steps of 0.1, so defensive 7 gives 0.7; the label below formats the
		// float product by 100, while the upgrade methods cast to int first.
		float _levelDefensive = (float)ProjectData.fighterDefensive[i]*0.1f;

		fighterPanel.transform.Find("LabelTitle").GetComponent<UILabel>().text = itemPanelFighter[i].title;
		fighterPanel.transform.Find("LabelTitle").GetComponent<TweenAlpha>().ResetToBeginning();
		fighterPanel.transform.Find("LabelTitle").GetComponent<TweenAlpha>().PlayForward();
		
		fighterLevelTo = _levelPower;
		fighterShieltTo = _levelDefensive;
		fighterPanel.transform.Find("Status/LabelShield").GetComponent<UILabel>().text = (_levelDefensive*100).ToString() + "%";

		// display unlock or rent -> purchase button
		fighterPanel.transform.Find("ButtonGroup").gameObject.SetActive(true);
		fighterPanel.transform.Find("ButtonGroup/Button_Unlock").GetComponent<UIButton>().isEnabled = false;
		fighterPanel.transform.Find("ButtonGroup/Button_Rent").GetComponent<UIButton>().isEnabled = false;
		fighterPanel.transform.Find("ButtonGroup/Button_Purchase").GetComponent<UIButton>().isEnabled = false;
		fighterPanel.transform.Find("ButtonGroup/Button_LevelUp").GetComponent<UIButton>().isEnabled = false;
		fighterPanel.transform.Find("ButtonGroup/maxLevel").GetComponent<UIButton>().isEnabled = false;

		fighterPanel.transform.Find("statusDetail/LabelStrong").GetComponent<UILabel>().text = string.Empty;
		fighterPanel.transform.Find("statusDetail/LabelInterval").GetComponent<UILabel>().text = "-";

		//fighter level
		if(ProjectData.fighterLevel[i] < -1)
		{
			// Star-locked fighters offer only the paid unlock.
			fighterPanel.transform.Find("ButtonGroup/Button_Unlock").GetComponent<UIButton>().isEnabled = true;
		}
		else if(ProjectData.fighterLevel[i] == -1) //rent
		{
			// Level -1 offers rent and purchase.
			fighterPanel.transform.Find("ButtonGroup/Button_Rent").GetComponent<UIButton>().isEnabled = true;
			fighterPanel.transform.Find("ButtonGroup/Button_Purchase").GetComponent<UIButton>().isEnabled = true;
		}
		else //purchase
		{
			// rented weapon, display none
			if(ProjectData.fighterLevel[i] == 0)
			{
				// no display
			}
			else if(ProjectData.fighterLevel[i] < 5 || ProjectData.fighterDefensive[i] < 10)
			{
				// Owned fighters below level 5 or below defensive 10 offer level-up; at 5 and 10
				// only the max-level marker shows.
				fighterPanel.transform.Find("ButtonGroup/Button_LevelUp").GetComponent<UIButton>().isEnabled = true;
			}
			else
			{	// max level
				fighterPanel.transform.Find("ButtonGroup/maxLevel").GetComponent<UIButton>().isEnabled = true;
			}
		}

		// Placeholders that UpdateFighterStatusDetail replaces right away with table text.
		fighterPanel.transform.Find("statusDetail/LabelStrong").GetComponent<UILabel>().text = "-";
		fighterPanel.transform.Find("statusDetail/LabelInterval").GetComponent<UILabel>().text = "-";
		UpdateFighterStatusDetail();
	} // DisplayFighterPanel()

	/// <summary>
	/// Same as UpdateWingmanStatusDetail, driven by the fighter bonus total.
	/// </summary>
	private void UpdateFighterStatusDetail()
	{
		GetDetailData();
		fighterPanel.transform.Find("statusDetail/LabelStrong").GetComponent<UILabel>().text = statusStrong;
		fighterPanel.transform.Find("statusDetail/LabelInterval").GetComponent<UILabel>().text = statusInterval;

		// add power
		if(ProjectData.addPowerRatioFighter > 0)
		{
			// display ratio percent
			fighterPanel.transform.Find("labelAddPower").gameObject.SetActive(true);
			fighterPanel.transform.Find("labelAddPower").GetComponent<UILabel>().text = "+ " + ProjectData.addPowerRatioFighter.ToString() + "%";
			buttonInventory.SetActive(true);
		}
		else
		{
			// display ratio percent
			fighterPanel.transform.Find("labelAddPower").gameObject.SetActive(false);
			buttonInventory.SetActive(false);
		}
	}

	/// <summary>
	/// Makes fighter n (1-based) the selection; bullet objects from the last preview are destroyed
	/// before the preview manager is told which fighter to show.
	/// </summary>
	void SelectFighter(int n)
	{
		DestroyBeforeWeapon();

		ProjectData.fighterSelect = n;
		// Saved with plain PlayerPrefs, the same as the wingman selection.
		PlayerPrefs.SetInt("fighterSelect", ProjectData.fighterSelect);

		// data setting
		DisplayFighterPanel(ProjectData.fighterSelect-1);

		// weapon showing
		previewFighterManager.SendMessage("SelectFighter", ProjectData.fighterSelect);

		// icon
		string iconName = "iconWeapon" + n.ToString();
		iconWeapon.GetComponent<UISprite>().spriteName = iconName;
		if(ProjectData.fighterLevel[ProjectData.fighterSelect-1] > -1)
		{
			// unlock
			iconWeapon.GetComponent<UISprite>().color = Color.white;
		}
		else
		{
			// lock
			iconWeapon.GetComponent<UISprite>().color = colorLock;
		}

		// page mark position
		pageMarkGroupToPos = new Vector3(-spacingMark*(n-1), pageMarkGroup.transform.localPosition.y, 0);
		// selection
		pageSelection.transform.localPosition = _pageMark[n-1].transform.localPosition;

		// set next or previous button
		if(n < 2) // first
		{
			// The same first/last rules as SelectWingman, measured against openFighter.
			this.buttonNextPage.isEnabled = true;
			this.buttonPreviousPage.isEnabled = false;
		}
		else if(n >= openFighter) // end
		{
			this.buttonNextPage.isEnabled = false;
			this.buttonPreviousPage.isEnabled = true;
		}
		else
		{
			this.buttonNextPage.isEnabled = true;
			this.buttonPreviousPage.isEnabled = true;
		} // if...else
	}
	#endregion

	#region Page Move
	/// <summary>
	/// Names the tab in view; any value other than "wingman" is treated as the fighter tab
	/// everywhere it is read.
	/// </summary>
	public string panelType = "wingman";

	public string iconNameWingman = "iconWingman";
	public string iconNameWeapon = "iconWeapon";

	/// <summary>
	/// Moves to the next item on the current tab if one exists; the page sound plays even when
	/// already at the last item.
	/// </summary>
	public void NextWeapon() // btn arrow right
	{	
		if(panelType == "wingman")
		{
			if(ProjectData.wingmanSelect < openWingman)
			{
				ProjectData.wingmanSelect++;	
				SelectWingman(ProjectData.wingmanSelect);
			} // if(ProjectData.wingmanSelect < openWingman)
		} // if(panelType == "wingman")
		else
		{
			if(ProjectData.fighterSelect < openFighter)
			{
				ProjectData.fighterSelect++;	
				SelectFighter(ProjectData.fighterSelect);
			}
		} // else
		SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl", "nextPage");
	} // NextWeapon()

	/// <summary>
	/// Moves back one item, stopping at item 1; the sound always plays.
	/// </summary>
	public void PreviousWeapon() // btn arrow left
	{
		if(panelType == "wingman")
		{
			if(ProjectData.wingmanSelect > 1)
			{
				ProjectData.wingmanSelect--;	
				SelectWingman(ProjectData.wingmanSelect);
			}
		} 
		else
		{
			if(ProjectData.fighterSelect > 1)
			{
				ProjectData.fighterSelect--;	
				SelectFighter(ProjectData.fighterSelect);
			}
		}
		SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl", "nextPage");
	} // PreviousWeapon()

	/// <summary>
	/// Jumps straight to item i (1-based) on the current tab; i must be between 1 and the open
	/// count, since _pageMark and ProjectData are indexed with i - 1.
	/// </summary>
	void SelectWeaponNo(int i)
	{
		if(panelType == "wingman")
		{
			ProjectData.wingmanSelect = i;
			SelectWingman(ProjectData.wingmanSelect);
		}
		else
		{
			ProjectData.fighterSelect = i;
			SelectFighter(ProjectData.fighterSelect);
		}
		SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl", "nextPage");
	}

	/// <summary>
	/// Enables swipe reading in Update while the drag area is pressed.
	/// </summary>
	public void TouchOn() // btn drag
	{
		touch = true;
	}

	public void TouchOff() // btn drag
	{
		// Release keeps touch true for 0.1 s longer, so an Ended phase that arrives in that window
		// is still handled by Update.
		Invoke("TouchOffDelay", 0.1f);
		
	}

	void TouchOffDelay()
	{
		touch = false;
	}
	#endregion 

	#region Fighter Buy ================
	/// <summary>
	/// Opens the unlock popup with a cash price of (unlockStar - starSum) * costUnlockPerStar;
	/// example: 60 stars needed, 45 held and 20 per star gives 300 cash, shown as "-300".
	/// </summary>
	void PopupUnlockFighter()
	{
		if(!ProjectData.buttonClick)
		{
			return;
		}
		int n = ProjectData.fighterSelect-1;
		assetType = "cash";
		assetValue = (itemPanelFighter[n].unlockStar - ProjectData.starSum) * costUnlockPerStar;

		// Each popup kind slides in from its own x position by changing the tween's start before
		// replaying it.
		popupFighter.GetComponent<TweenPosition>().from.x = -367.0f;
		popupFighter.transform.Find("CostCash").gameObject.SetActive(true);
		popupFighter.transform.Find("CostGem").gameObject.SetActive(false);
		popupFighter.transform.Find("CostCash").GetComponent<UILabel>().text = "-" + assetValue.ToString();
		popupFighter.SetActive(true);
		popupFighter.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
		popupFighter.transform.Find("UnlockGroup").gameObject.SetActive(true);
		popupFighter.transform.Find("PurchaseGroup").gameObject.SetActive(false);
		popupFighter.transform.Find("RentGroup").gameObject.SetActive(false);
		ControlPopupCollider(true, 0.05f);
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "openNormal");
	} // PopupUnlockFighter()
	/// <summary>
	/// Charges the stored unlock price if the player can afford it, sets the fighter to -1, saves
	/// status then assets, closes the popup and rebuilds the tab; otherwise it flashes the lack
	/// marker for that currency.
	/// </summary>
	public void UnlockFighter()
	{
		// if enough assets
		bool result = CheckAssets(assetType, assetValue);
		if(result)
		{
			ProjectData.fighterLevel[ProjectData.fighterSelect-1] = -1;
			// save
			SaveFighterStatus();

			// a button = cash or gem
			SaveAssets(assetType, assetValue);

			//close popup
			PopupCloseFighter();

			//reflesh panel
			SetFighterPanel();

			//effect
			EffectUnlockWeapon();
		}
		else
		{
			EffectLack(assetType);
		}
	} // UnlockFighter()

	/// <summary>
	/// Opens the purchase popup and stores the price: a negative purchaseCost is cash, zero or more
	/// is gem, and assetValue always holds the absolute amount.
	/// </summary>
	void PopupPurchaseFighter()
	{
		if(!ProjectData.buttonClick)
		{
			return;
		}
		popupFighter.SetActive(true);
		popupFighter.GetComponent<TweenPosition>().from.x = 122.0f;
		popupFighter.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
		popupFighter.transform.Find("UnlockGroup").gameObject.SetActive(false);
		popupFighter.transform.Find("PurchaseGroup").gameObject.SetActive(true);
		popupFighter.transform.Find("RentGroup").gameObject.SetActive(false);

		int n = ProjectData.fighterSelect-1;
		if(itemPanelFighter[n].purchaseCost < 0)
		{
			assetType = "cash";
			assetValue = Mathf.Abs(itemPanelFighter[n].purchaseCost);
			popupFighter.transform.Find("CostCash").gameObject.SetActive(true);
			popupFighter.transform.Find("CostGem").gameObject.SetActive(false);
			// Example: purchaseCost -500 stores cash 500 and shows "-500"; purchaseCost 30 stores
			// gem 30 and shows "-30" through the *-1 below.
			popupFighter.transform.Find("CostCash").GetComponent<UILabel>().text = itemPanelFighter[n].purchaseCost.ToString();
		}
		else
		{
			assetType = "gem";
			assetValue = Mathf.Abs(itemPanelFighter[n].purchaseCost);
			popupFighter.transform.Find("CostCash").gameObject.SetActive(false);
			popupFighter.transform.Find("CostGem").gameObject.SetActive(true);
			popupFighter.transform.Find("CostGem").GetComponent<UILabel>().text = (itemPanelFighter[n].purchaseCost*-1).ToString();	
		}
		ControlPopupCollider(true, 0.05f);
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "openNormal");
	} // PopupPurchaseFighter()

	/// <summary>
	/// Buys the selected fighter at level 1 for the stored price; the panel is rebuilt before the
	/// popup closes, as the existing note says.
	/// </summary>
	public void PurchaseFighter()
	{
		// if enough assets
		bool result = CheckAssets(assetType, assetValue);
		if(result)
		{
			ProjectData.fighterLevel[ProjectData.fighterSelect-1] = 1;
			// save
			SaveFighterStatus();

			// a button = cash or gem
			SaveAssets(assetType, assetValue);

			//reflesh panel
			SetFighterPanel();

			//close popup after panel setting
			PopupCloseFighter();

			//effect
			EffectPurchaseWeapon(true);

			// Hands the purchase to an external manager with the 1-based fighter number.
			AdbrixPurchase("fighter", ProjectData.fighterSelect);
		}
		else
		{
			EffectLack(assetType);
		}
	} // PurchaseFighter()

	/// <summary>
	/// Closes any fighter popup kind, restores input and clears completeVideoReward.
	/// </summary>
	public void PopupCloseFighter()
	{
		popupFighter.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
		ControlPopupCollider(false, 0.0f);
		this.completeVideoReward = false;
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "closeNormal");
	} // PopupCloseFighter()

	/// <summary>
	/// Opens the rent popup with no price shown; the fighter state is not changed until RentFighter
	/// or the ad reward runs.
	/// </summary>
	void PopupRentFighter()
	{
		if(!ProjectData.buttonClick)
		{
			return;
		}
		popupFighter.SetActive(true);
		popupFighter.GetComponent<TweenPosition>().from.x = -122.0f;
		popupFighter.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
		popupFighter.transform.Find("UnlockGroup").gameObject.SetActive(false);
		popupFighter.transform.Find("PurchaseGroup").gameObject.SetActive(false);
		popupFighter.transform.Find("RentGroup").gameObject.SetActive(true);

		// The rent shows no cost: nothing is charged, whatever the last popup priced.
		assetType = "gem";
		assetValue = 0;
		
		popupFighter.transform.Find("CostCash").gameObject.SetActive(false);
		popupFighter.transform.Find("CostGem").gameObject.SetActive(false);
		ControlPopupCollider(true, 0.05f);
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "openNormal");
	} // PopupRentFighter()

	/// <summary>
	/// Rents the selected fighter (level 0); with the zero price from PopupRentFighter the check
	/// passes and SaveAssets deducts nothing but still refreshes the gem label.
	/// </summary>
	public void RentFighter()
	{	
		// if enough assets
		bool result = CheckAssets(assetType, assetValue);
		if(result)
		{
			ProjectData.fighterLevel[ProjectData.fighterSelect-1] = 0;
			// save
			SaveFighterStatus();

			// a button = cash or gem
			SaveAssets(assetType, assetValue);

			//reflesh panel
			SetFighterPanel();

			//close popup after panel setting
			PopupCloseFighter();

			EffectPurchaseWeapon(false);
		}
		else
		{
			EffectLack(assetType);
		}
	} // RentFighter()

	/// <summary>
	/// Records rewardStatus 3 so that a completed video rents the selected fighter in
	/// CompleteVideoRewarded.
	/// </summary>
	public void RentFighterForAd() // call ad reward event
	{
		// rentStatus
		rewardStatus = 3;
		AdMobManager.instanceAdmobManager.ShowRewardBasedVideoAd();
	} // RentFighterForAd()
	#endregion

	#region Fighter Upgrade ============================
	/// <summary>
	/// Fighter level and defensive level as they were when the upgrade popup opened; the subtract
	/// methods cannot go below them and ResetUpgradeFighter restores them.
	/// </summary>
	private int _fighterPowerFirst;
	private int _fighterDefensiveFirst;
	/// <summary>
	/// Running cost totals of the steps taken in the upgrade popup, charged only when
	/// UpgradeFighter confirms.
	/// </summary>
	private int _costFighterGemSum;
	private int _costFighterStoneSum;
	/// <summary>
	/// Net count of upgrade steps (plus one per increase, minus one per decrease), added to
	/// ProjectData.reinforceFighter on confirm.
	/// </summary>
	private int countUpgradeFighter;

	/// <summary>
	/// Opens the fighter upgrade popup: clears the step count and cost totals, sets sliders from
	/// the current levels and takes the snapshot used by subtract and reset.
	/// </summary>
	public void PopupUpgradeFighter()
	{
		if(!ProjectData.buttonClick)
		{
			return;
		}

		countUpgradeFighter = 0;

		popupUpgradeFighter.SetActive(true);
		popupUpgradeFighter.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
		popupUpgradeFighterButton.SetActive(true);
		popupUpgradeFighterButton.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);

		_costFighterGemSum = 0;
		_costFighterStoneSum = 0;

		float _levelPower = (float)ProjectData.fighterLevel[ProjectData.fighterSelect-1]*0.2f;
		float _levelDefensive = (float)ProjectData.fighterDefensive[ProjectData.fighterSelect-1]*0.1f;

		fighterLevelTo = _levelPower;
		fighterShieltTo = _levelDefensive;
		// The shield label casts to int, so defensive 7 shows "70%".
		fighterPanel.transform.Find("Status/LabelShield").GetComponent<UILabel>().text = ((int)(_levelDefensive*100)).ToString() + "%";

		popupUpgradeFighter.transform.Find("CostGem").GetComponent<UILabel>().text = "0";
		popupUpgradeFighter.transform.Find("CostFighterStone").GetComponent<UILabel>().text = "0";

		_fighterPowerFirst = ProjectData.fighterLevel[ProjectData.fighterSelect-1];
		_fighterDefensiveFirst = ProjectData.fighterDefensive[ProjectData.fighterSelect-1];

		UpdateFighterStatusDetail();
		ControlPopupCollider(true, 0.05f);
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "openNormal");
	} // PopupUpgradeFighter()

	/// <summary>
	/// The +/- buttons have already changed ProjectData; confirming only checks both currencies,
	/// saves the status and charges the totals. With no steps taken both totals are 0, the checks
	/// pass and EffectUpgradeWeapon plays the close sound instead of the effect.
	/// </summary>
	public void UpgradeFighter()	
	{
		// if enough assets
		bool enoughGem = CheckAssets("gem", _costFighterGemSum);
		bool enoughStone = CheckAssets("fStone", _costFighterStoneSum);
		if(enoughGem && enoughStone)
		{
			// save
			SaveFighterStatus();

			// a button = cash or gem
			SaveAssets("gem", _costFighterGemSum);
			// Gem is deducted before fighter stones; each SaveAssets also refreshes its top bar
			// label.
			SaveAssets("fStone", _costFighterStoneSum);

			// save count
			SaveCountUpgradeFighter();

			//reflesh panel
			SetFighterPanel();

			//effect
			EffectUpgradeWeapon("fighter");
			
			//close popup
			popupUpgradeFighter.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
			popupUpgradeFighterButton.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
			// The popup is closed directly rather than through PopupCloseUpgradeFighter, so
			// ResetUpgradeFighter does not run and the confirmed levels stay.
			ControlPopupCollider(false, 0.0f);
		}
		else
		{
			if(!enoughGem)
			{
				EffectLack("gem");
			}
			if(!enoughStone)
			{
				EffectLack("fStone");
			}
		} // if(enoughGem && enoughStone)
	} // UpgradeFighter()

	// power
	public void UpgradeFighterPower()
	{
		// Raises fighter level by one up to 5; the cost is taken at the level before the increase,
		// so going from 2 to 3 adds costGem[1] and costStone[1]. The fighter must be at level 1 or
		// above here, since level 0 would index -1.
		if(ProjectData.fighterLevel[ProjectData.fighterSelect-1] < 5)
		{
			countUpgradeFighter++;
			// add cost
			CaculateFighterUpgrade(ProjectData.fighterLevel[ProjectData.fighterSelect-1], "add");

			ProjectData.fighterLevel[ProjectData.fighterSelect-1] ++;
			float _levelPower = (float)ProjectData.fighterLevel[ProjectData.fighterSelect-1]*0.2f;
			fighterLevelTo = _levelPower;

			// display weapon
			previewFighterManager.SendMessage("UpgradeFighterWeapon", ProjectData.fighterSelect);

			UpdateFighterStatusDetail();
			SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "levelUp");
		}
	} // UpgradeFighterPower()

	public void SubtractFighterPower()
	{
		// Lowers the level back toward the snapshot; decreasing first and then pricing at the new
		// level takes off the same entry the increase added, so 3 to 2 removes costGem[1].
		if(ProjectData.fighterLevel[ProjectData.fighterSelect-1] > _fighterPowerFirst)
		{
			countUpgradeFighter--;
			ProjectData.fighterLevel[ProjectData.fighterSelect-1] --;
			CaculateFighterUpgrade(ProjectData.fighterLevel[ProjectData.fighterSelect-1], "subtract");

			float _levelPower = (float)ProjectData.fighterLevel[ProjectData.fighterSelect-1]*0.2f;
			fighterLevelTo = _levelPower;

			// display weapon
			previewFighterManager.SendMessage("UpgradeFighterWeapon", ProjectData.fighterSelect);

			UpdateFighterStatusDetail();
			SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "levelDown");
		}
	} // SubtractFighterPower()

	// defensive
	public void UpgradeFighterDefensive()
	{
		// Raises defensive by one up to 10, priced at the new value: going from 4 to 5 adds
		// costShield costGem[4].
		if(ProjectData.fighterDefensive[ProjectData.fighterSelect-1] < 10)
		{
			countUpgradeFighter++;
			ProjectData.fighterDefensive[ProjectData.fighterSelect-1] ++;
			CaculateShieldUpgrade(ProjectData.fighterDefensive[ProjectData.fighterSelect-1], "add");

			float _levelDefensive = (float)ProjectData.fighterDefensive[ProjectData.fighterSelect-1]*0.1f;
			fighterPanel.transform.Find("Status/LabelShield").GetComponent<UILabel>().text = ((int)(_levelDefensive*100)).ToString() + "%";
			fighterShieltTo = _levelDefensive;
			// display weapon
			previewFighterManager.SendMessage("UpgradeFighterDefensive", ProjectData.fighterSelect);

			SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "levelUp");
		}
	} // UpgradeFighterDefensive()

	public void SubtractUpgradeFighterDefensive()
	{
		if(ProjectData.fighterDefensive[ProjectData.fighterSelect-1] > _fighterDefensiveFirst)
		{
			countUpgradeFighter--;
			ProjectData.fighterDefensive[ProjectData.fighterSelect-1]--;
			// Passes the value before the decrease, so 5 to 4 removes costGem[4], the entry added
			// on the way up.
			CaculateShieldUpgrade(ProjectData.fighterDefensive[ProjectData.fighterSelect-1]+1, "subtract");
			
			float _levelDefensive = (float)ProjectData.fighterDefensive[ProjectData.fighterSelect-1]*0.1f;
			fighterPanel.transform.Find("Status/LabelShield").GetComponent<UILabel>().text = ((int)(_levelDefensive*100)).ToString() + "%";
			fighterShieltTo = _levelDefensive;
			// display weapon
			previewFighterManager.SendMessage("UpgradeFighterDefensive", ProjectData.fighterSelect);

			SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "levelDown");
		}
	} // SubtractUpgradeFighterDefensive()

	/// <summary>
	/// Adds or removes one level step's fighter cost; any _status other than "add" subtracts. The
	/// labels show the totals negated, so a total of 150 gem reads "-150".
	/// </summary>
	private void CaculateFighterUpgrade(int level, string _status)
	{
		int n = ProjectData.fighterSelect-1;
		if(_status == "add")
		{
			this._costFighterGemSum += itemPanelFighter[n].costGem[level-1];
			this._costFighterStoneSum += itemPanelFighter[n].costStone[level-1];
		}
		else
		{
			this._costFighterGemSum -= itemPanelFighter[n].costGem[level-1];
			this._costFighterStoneSum -= itemPanelFighter[n].costStone[level-1];
		}

		popupUpgradeFighter.transform.Find("CostGem").GetComponent<UILabel>().text = (-1*_costFighterGemSum).ToString("n0");
		popupUpgradeFighter.transform.Find("CostFighterStone").GetComponent<UILabel>().text = (-1*_costFighterStoneSum).ToString("n0");
	} // CaculateFighterUpgrade()

	/// <summary>
	/// Same as CaculateFighterUpgrade but priced from costShield.
	/// </summary>
	private void CaculateShieldUpgrade(int level, string _status)
	{
		int n = ProjectData.fighterSelect-1;
		if(_status == "add")
		{
			this._costFighterGemSum += costShield[n].costGem[level-1];
			this._costFighterStoneSum += costShield[n].costStone[level-1];
		}
		else
		{
			this._costFighterGemSum -= costShield[n].costGem[level-1];
			this._costFighterStoneSum -= costShield[n].costStone[level-1];
		}

		popupUpgradeFighter.transform.Find("CostGem").GetComponent<UILabel>().text = (-1*_costFighterGemSum).ToString("n0");
		popupUpgradeFighter.transform.Find("CostFighterStone").GetComponent<UILabel>().text = (-1*_costFighterStoneSum).ToString("n0");
	} // CaculateShieldUpgrade()

	/// <summary>
	/// Puts the selected fighter back to the snapshot levels, clears the costs and step count, and
	/// refreshes the preview and detail labels.
	/// </summary>
	public void ResetUpgradeFighter()
	{
		countUpgradeFighter = 0;
		// power
		ProjectData.fighterLevel[ProjectData.fighterSelect-1] = _fighterPowerFirst;
		float _levelPower = (float)(_fighterPowerFirst)*0.2f;
		fighterLevelTo = _levelPower;

		//defensive
		ProjectData.fighterDefensive[ProjectData.fighterSelect-1] = _fighterDefensiveFirst;
		float _levelDefensive = (float)(_fighterDefensiveFirst)*0.1f;
		fighterPanel.transform.Find("Status/LabelShield").GetComponent<UILabel>().text = ((int)(_levelDefensive*100)).ToString() + "%";
		fighterShieltTo = _levelDefensive;
		_costFighterGemSum = 0;
		_costFighterStoneSum = 0;
		popupUpgradeFighter.transform.Find("CostGem").GetComponent<UILabel>().text = "0";
		popupUpgradeFighter.transform.Find("CostFighterStone").GetComponent<UILabel>().text = "0";
		previewFighterManager.SendMessage("SelectFighter", ProjectData.fighterSelect);
		UpdateFighterStatusDetail();
		SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "levelDown");
	} // ResetUpgradeFighter()

	/// <summary>
	/// Adds the net step count from this popup to the running total and persists it.
	/// </summary>
	void SaveCountUpgradeFighter()
	{
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] secret = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));

		ProjectData.reinforceFighter += countUpgradeFighter;
		SecurityPlayerPrefs.SetString("reinforceFighter", ProjectData.reinforceFighter.ToString(), secret);
	} // SaveCountUpgradeFighter()

	/// <summary>
	/// Closing without confirming reverts the in-place level changes through ResetUpgradeFighter
	/// before input is restored.
	/// </summary>
	public void PopupCloseUpgradeFighter()
	{
		popupUpgradeFighter.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
		popupUpgradeFighterButton.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);

		ResetUpgradeFighter();

		ControlPopupCollider(false, 0.0f);
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "closeNormal");
	} // PopupCloseUpgradeFighter()
	#endregion

	#region Fighter Save
	/// <summary>
	/// Persists the selected fighter as "level&amp;defensive" under "statusFighter" plus its
	/// 1-based number, for example "3&amp;7" for level 3 with defensive 7.
	/// </summary>
	private void SaveFighterStatus()
	{
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] secret = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));

		string key = "statusFighter" + ProjectData.fighterSelect.ToString();
		string value = ProjectData.fighterLevel[ProjectData.fighterSelect-1].ToString() + "&" + ProjectData.fighterDefensive[ProjectData.fighterSelect-1].ToString() ;
		SecurityPlayerPrefs.SetString(key, value, secret);
	}
	#endregion

	#region Wingman Buy ================
	/// <summary>
	/// Popup kind in view: 1 unlock, 2 purchase, 3 rent; PopupCloseWingman uses it to send rent
	/// closes through PopupCloseRentWingman.
	/// </summary>
	private int popupWingmanType;

	/// <summary>
	/// Wingman counterpart of PopupUnlockFighter, priced at missing stars times costUnlockPerStar
	/// in cash.
	/// </summary>
	void PopupUnlockWingman()
	{
		if(!ProjectData.buttonClick)
		{
			return;
		}
		popupWingmanType = 1;

		int n = ProjectData.wingmanSelect-1;
		assetType = "cash";
		assetValue = (itemPanelWingman[n].unlockStar - ProjectData.starSum) * costUnlockPerStar;
		
		popupWingman.GetComponent<TweenPosition>().from.x = -367.0f;
		popupWingman.transform.Find("CostCash").gameObject.SetActive(true);
		popupWingman.transform.Find("CostGem").gameObject.SetActive(false);
		popupWingman.transform.Find("CostCash").GetComponent<UILabel>().text = "-" + assetValue.ToString();
		popupWingman.SetActive(true);
		popupWingman.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
		popupWingman.transform.Find("UnlockGroup").gameObject.SetActive(true);
		popupWingman.transform.Find("PurchaseGroup").gameObject.SetActive(false);
		popupWingman.transform.Find("RentGroup").gameObject.SetActive(false);
		ControlPopupCollider(true, 0.05f);
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "openNormal");
	} // PopupUnlockWingman()

	/// <summary>
	/// Charges the stored unlock price, sets the wingman to -1 and rebuilds the tab; on a shortfall
	/// it flashes the lack marker.
	/// </summary>
	public void UnlockWingman()
	{
		// if enough assets
		bool result = CheckAssets(assetType, assetValue);
		if(result)
		{
			ProjectData.wingmanLevel[ProjectData.wingmanSelect-1] = -1;
			// save
			SaveWingmanStatus();

			// a button = cash or gem
			SaveAssets(assetType, assetValue);

			//close popup
			PopupCloseWingman();

			//reflesh panel
			SetWingmanPanel();

			//effect
			EffectUnlockWeapon();
		}
		else
		{
			EffectLack(assetType);
		}
	} // UnlockWingman()

	/// <summary>
	/// Prices the purchase the same way as fighters: a negative purchaseCost is cash, otherwise
	/// gem, both stored as positive amounts.
	/// </summary>
	void PopupPurchaseWingman()
	{
		if(!ProjectData.buttonClick)
		{
			return;
		}
		popupWingmanType = 2;

		int n = ProjectData.wingmanSelect-1;

		popupWingman.GetComponent<TweenPosition>().from.x = 122.0f;
		if(itemPanelWingman[n].purchaseCost < 0)
		{
			assetType = "cash";
			assetValue = Mathf.Abs(itemPanelWingman[n].purchaseCost);
			popupWingman.transform.Find("CostCash").gameObject.SetActive(true);
			popupWingman.transform.Find("CostGem").gameObject.SetActive(false);
			popupWingman.transform.Find("CostCash").GetComponent<UILabel>().text = itemPanelWingman[n].purchaseCost.ToString();
		}
		else
		{
			assetType = "gem";
			assetValue = Mathf.Abs(itemPanelWingman[n].purchaseCost);
			popupWingman.transform.Find("CostCash").gameObject.SetActive(false);
			popupWingman.transform.Find("CostGem").gameObject.SetActive(true);
			popupWingman.transform.Find("CostGem").GetComponent<UILabel>().text = (itemPanelWingman[n].purchaseCost*-1).ToString();	
		}

		popupWingman.SetActive(true);
		popupWingman.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
		popupWingman.transform.Find("UnlockGroup").gameObject.SetActive(false);
		popupWingman.transform.Find("PurchaseGroup").gameObject.SetActive(true);
		popupWingman.transform.Find("RentGroup").gameObject.SetActive(false);
		ControlPopupCollider(true, 0.05f);
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "openNormal");
	} // PopupPurchaseWingman()

	/// <summary>
	/// Buys the selected wingman at level 1; unlike PurchaseFighter, the popup is closed before the
	/// panel is rebuilt.
	/// </summary>
	public void PurchaseWingman()
	{
		// if enough assets
		bool result = CheckAssets(assetType, assetValue);
		if(result)
		{
			ProjectData.wingmanLevel[ProjectData.wingmanSelect-1] = 1;
			// save
			SaveWingmanStatus();

			// a button = cash or gem
			SaveAssets(assetType, assetValue);

			//close popup
			PopupCloseWingman();

			//reflesh panel
			SetWingmanPanel();

			//effect
			EffectPurchaseWeapon(true);

			// Hands the purchase to an external manager with the 1-based wingman number.
			AdbrixPurchase("wingman", ProjectData.wingmanSelect);
		}
		else
		{
			EffectLack(assetType);
		}
	} // PurchaseWingman()

	/// <summary>
	/// Any type other than "wingman" is sent to the fighter method.
	/// </summary>
	void AdbrixPurchase(string type, int n)
	{
		if(type == "wingman")
		{	
			IGAWBootstrap.IGWManager.AdbrixPurchaseWingman(n);
		}
		else
		{
			IGAWBootstrap.IGWManager.AdbrixPurchaseFighter(n);
		}
	}

	public void PopupCloseWingman()
	{
		// Unlock and purchase popups close directly; the rent popup needs PopupCloseRentWingman to
		// keep or revert the previewed rent state.
		if(popupWingmanType < 3)
		{
			popupWingman.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
			ControlPopupCollider(false, 0.0f);
			SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "closeNormal");
		}
		else
		{
			PopupCloseRentWingman();
		}
	} // PopupCloseWingman()

	/// <summary>
	/// Unlike the fighter rent popup, this applies the rented values (level 0, bullet power 2) to
	/// ProjectData at once so the preview, slider (0.4) and amount label ("x4") show them;
	/// PopupCloseRentWingman reverts them unless a rent was granted.
	/// </summary>
	void PopupRentWingman()
	{
		if(!ProjectData.buttonClick)
		{
			return;
		}
		popupWingmanType = 3;
		
		popupWingman.GetComponent<TweenPosition>().from.x = -122.0f;
		popupWingman.transform.Find("CostCash").gameObject.SetActive(false);
		popupWingman.transform.Find("CostGem").gameObject.SetActive(false);
		popupWingman.SetActive(true);
		popupWingman.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
		popupWingman.transform.Find("UnlockGroup").gameObject.SetActive(false);
		popupWingman.transform.Find("PurchaseGroup").gameObject.SetActive(false);
		popupWingman.transform.Find("RentGroup").gameObject.SetActive(true);

		ProjectData.wingmanLevel[ProjectData.wingmanSelect-1] = 0;
		ProjectData.wingmanBulletPower[ProjectData.wingmanSelect-1] = 2;
		wingmanLevelTo = 0.4f;
			
		previewFighterManager.SendMessage("SelectWingman", ProjectData.wingmanSelect);
		wingmanPanel.transform.Find("Status/LabelAmountWingman").GetComponent<UILabel>().text = "x4";
		ControlPopupCollider(true, 0.05f);
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "openNormal");
	} // PopupRentWingman()

	/// <summary>
	/// Grants the rent with no charge; completeVideoReward is set first so the close path
	/// (popupWingmanType 3 leads to PopupCloseRentWingman) keeps the rent.
	/// </summary>
	public void RentWingman()
	{	
		this.completeVideoReward = true;

		ProjectData.wingmanLevel[ProjectData.wingmanSelect-1] = 0;
		ProjectData.wingmanBulletPower[ProjectData.wingmanSelect-1] = 2;
		// save
		SaveWingmanStatus();

		//close popup
		PopupCloseWingman();

		//reflesh panel
		SetWingmanPanel();

		EffectPurchaseWeapon(false);
	} // RentWingman()

	/// <summary>
	/// Records rewardStatus 2 so that a completed video rents the selected wingman in
	/// CompleteVideoRewarded.
	/// </summary>
	public void RentWingmanForAd() // call ad reward event
	{
		// rentStatus
		rewardStatus = 2;
		AdMobManager.instanceAdmobManager.ShowRewardBasedVideoAd();
	} // RentWingmanForAd()

	/// <summary>
	/// If no rent was granted, puts the previewed values back to -1 and bullet power 1 without
	/// saving, since the preview was never saved; it then resets the amount label and restores
	/// input.
	/// </summary>
	public void PopupCloseRentWingman()
	{
		if(!completeVideoReward)
		{
			ProjectData.wingmanLevel[ProjectData.wingmanSelect-1] = -1;
			ProjectData.wingmanBulletPower[ProjectData.wingmanSelect-1] = 1;
			wingmanLevelTo = 0.2f;
			
			previewFighterManager.SendMessage("SelectWingman", ProjectData.wingmanSelect);
		}
		popupWingman.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
		// Abs maps level -1 to index 1 and level 0 to index 0 in the amount table.
		wingmanPanel.transform.Find("Status/LabelAmountWingman").GetComponent<UILabel>().text = "x" + ProjectData.amountWingmanByLevel[Mathf.Abs((ProjectData.wingmanLevel[ProjectData.wingmanSelect-1]))].ToString();
		this.completeVideoReward = false;
		ControlPopupCollider(false, 0.0f);
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "closeNormal");
	} // PopupCloseRentWingman()
	#endregion

	#region Wingman Upgrade ============================
	/// <summary>
	/// Bullet power and level as they were when the level-up popup opened; the subtract methods
	/// stop there and ResetUpgradeWingman restores them.
	/// </summary>
	private int _wingmanBulletPowerFirst;
	private int _wingmanLevelFirst;
	private int _costWingmanGemSum;
	private int _costWingmanStoneSum;
	/// <summary>
	/// Net step count, added to ProjectData.reinforceWingman on confirm.
	/// </summary>
	private int countUpgradeWingman;

	/// <summary>
	/// Opens the wingman level-up popup, tells the preview manager to show without waiting, clears
	/// costs and count, and takes the snapshot of both stats.
	/// </summary>
	public void PopupLevelUpWingman()
	{
		if(!ProjectData.buttonClick)
		{
			return;
		}
		countUpgradeWingman = 0;

		previewFighterManager.SendMessage("NoWaitDisplay", true);

		popupLevelUpWingman.SetActive(true);
		popupLevelUpWingman.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
		popupLevelUpWingmanButton.SetActive(true);
		popupLevelUpWingmanButton.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
		
		_costWingmanGemSum = 0;
		_costWingmanStoneSum = 0;

		float _levelPower = (float)ProjectData.wingmanBulletPower[ProjectData.wingmanSelect-1]*0.2f;
		wingmanLevelTo = _levelPower;

		wingmanPanel.transform.Find("Status/LabelAmountWingman").GetComponent<UILabel>().text = "x" 
			+ ProjectData.amountWingmanByLevel[Mathf.Abs(ProjectData.wingmanLevel[ProjectData.wingmanSelect-1])].ToString();

		popupLevelUpWingman.transform.Find("CostGem").GetComponent<UILabel>().text = "0";
		popupLevelUpWingman.transform.Find("CostWingmanStone").GetComponent<UILabel>().text = "0";

		_wingmanBulletPowerFirst = ProjectData.wingmanBulletPower[ProjectData.wingmanSelect-1];
		_wingmanLevelFirst = ProjectData.wingmanLevel[ProjectData.wingmanSelect-1];

		UpdateWingmanStatusDetail();
		ControlPopupCollider(true, 0.05f);
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "openNormal");
	} // PopupLevelUpWingman()

	/// <summary>
	/// Confirms the wingman level-up: checks gem and wingman stones against the totals, saves
	/// status, charges both, adds the step count and rebuilds the tab; a shortfall flashes a lack
	/// marker for each missing currency.
	/// </summary>
	public void LevelUpWingman()	
	{	
		// if enough assets
		bool enoughGem = CheckAssets("gem", _costWingmanGemSum);
		bool enoughStone = CheckAssets("wStone", _costWingmanStoneSum);
		if(enoughGem && enoughStone)
		{
			// save
			SaveWingmanStatus();

			// a button = cash or gem
			SaveAssets("gem", _costWingmanGemSum);
			SaveAssets("wStone", _costWingmanStoneSum);

			//save count
			SaveCountUpgradeWingman();

			//reflesh panel
			SetWingmanPanel();

			//effect
			EffectUpgradeWeapon("wingman");
			
			//close popup
			popupLevelUpWingman.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
			popupLevelUpWingmanButton.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
			// The popup closes directly so ResetUpgradeWingman does not undo the confirmed values.
			ControlPopupCollider(false, 0.0f);

		}
		else
		{
			if(!enoughGem)
			{
				EffectLack("gem");
			}
			if(!enoughStone)
			{
				EffectLack("wStone");
			}
		} // if(enoughGem && enoughStone)
	} // LevelUpWingman()

	// level up count
	public void UpgradeWingmanPower()
	{
		// Raises bullet power up to 5, priced at the power before the increase: 2 to 3 adds
		// costGem[1]. Bullet power and level share the same itemPanelWingman cost arrays.
		if(ProjectData.wingmanBulletPower[ProjectData.wingmanSelect-1] < 5)
		{
			countUpgradeWingman++;
			// add cost
			CaculateWingmanUpgrade(ProjectData.wingmanBulletPower[ProjectData.wingmanSelect-1], "add");

			ProjectData.wingmanBulletPower[ProjectData.wingmanSelect-1] ++;
			float _level = (float)ProjectData.wingmanBulletPower[ProjectData.wingmanSelect-1]*0.2f;
			wingmanLevelTo = _level;

			// display weapon
			previewFighterManager.SendMessage("LeveUpWingmanBullet", ProjectData.wingmanSelect);
			
			UpdateWingmanStatusDetail();
			SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "levelUp");
		}

		// tutorial
		if(ProjectData.tutorialNo == 5 && checkSendOnce == 1)
		{
			checkSendOnce = 2;
			if(TutorialUpgrade != null)
			{
				TutorialUpgrade.SendMessage("FinishInfoMain", SendMessageOptions.DontRequireReceiver);
			}
		}
	} // UpgradeWingmanPower()

	public void SubtractWingmanPower()
	{
		// Decreases toward the snapshot and removes the same cost entry that the matching increase
		// added.
		if(ProjectData.wingmanBulletPower[ProjectData.wingmanSelect-1] > _wingmanBulletPowerFirst)
		{
			countUpgradeWingman--;
			ProjectData.wingmanBulletPower[ProjectData.wingmanSelect-1] --;
			CaculateWingmanUpgrade(ProjectData.wingmanBulletPower[ProjectData.wingmanSelect-1], "subtract");

			float _level = (float)ProjectData.wingmanBulletPower[ProjectData.wingmanSelect-1]*0.2f;
			wingmanLevelTo = _level;

			// display weapon
			previewFighterManager.SendMessage("LeveUpWingmanBullet", ProjectData.wingmanSelect);

			UpdateWingmanStatusDetail();
			SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "levelDown");
		}
	} // SubtractWingmanPower()

	// amount
	public void UpgradeWingmanAmount()
	{
		// Raises level (shown as wingman amount) up to 5, priced at the level before the increase,
		// so 1 to 2 adds costGem[0].
		if(ProjectData.wingmanLevel[ProjectData.wingmanSelect-1] < 5)
		{
			countUpgradeWingman++;
			// add cost
			CaculateWingmanUpgrade(ProjectData.wingmanLevel[ProjectData.wingmanSelect-1], "add");

			ProjectData.wingmanLevel[ProjectData.wingmanSelect-1] ++;
			// The label reads the amount table at the new level directly, so the table needs
			// entries up to index 5.
			wingmanPanel.transform.Find("Status/LabelAmountWingman").GetComponent<UILabel>().text = "x" + ProjectData.amountWingmanByLevel[ProjectData.wingmanLevel[ProjectData.wingmanSelect-1]].ToString();

			// display weapon
			previewFighterManager.SendMessage("SelectWingman", ProjectData.wingmanSelect);
			
			SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "levelUp");
		}

		// tutorial
		if(ProjectData.tutorialNo == 5 && checkSendOnce == 0)
		{
			checkSendOnce = 1;
			if(TutorialUpgrade != null)
			{
				TutorialUpgrade.SendMessage("NextInfoMain", SendMessageOptions.DontRequireReceiver);
			}
		}
	} // UpgradeWingmanAmount()

	public void SubtractWingmanAmount()
	{
		// Decreases the level toward the snapshot and takes off the matching cost entry.
		if(ProjectData.wingmanLevel[ProjectData.wingmanSelect-1] > _wingmanLevelFirst)
		{
			countUpgradeWingman--;
			ProjectData.wingmanLevel[ProjectData.wingmanSelect-1] --;
			CaculateWingmanUpgrade(ProjectData.wingmanLevel[ProjectData.wingmanSelect-1], "subtract");

			wingmanPanel.transform.Find("Status/LabelAmountWingman").GetComponent<UILabel>().text = "x" + ProjectData.amountWingmanByLevel[ProjectData.wingmanLevel[ProjectData.wingmanSelect-1]].ToString();

			// display weapon
			previewFighterManager.SendMessage("SelectWingman", ProjectData.wingmanSelect);

			SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "levelDown");
		}
	} // SubtractWingmanAmount()

	/// <summary>
	/// Adds or subtracts one wingman step's cost; labels show the negated totals, so gem 80 and
	/// stones 12 read "-80" and "-12".
	/// </summary>
	private void CaculateWingmanUpgrade(int level, string _status)
	{
		int n = ProjectData.wingmanSelect-1;
		if(_status == "add")
		{
			this._costWingmanGemSum += itemPanelWingman[n].costGem[level-1];
			this._costWingmanStoneSum += itemPanelWingman[n].costStone[level-1];
		}
		else
		{
			this._costWingmanGemSum -= itemPanelWingman[n].costGem[level-1];
			this._costWingmanStoneSum -= itemPanelWingman[n].costStone[level-1];
		}

		popupLevelUpWingman.transform.Find("CostGem").GetComponent<UILabel>().text = (-1*_costWingmanGemSum).ToString("n0");
		popupLevelUpWingman.transform.Find("CostWingmanStone").GetComponent<UILabel>().text = (-1*_costWingmanStoneSum).ToString("n0");
	} // CaculateWingmanUpgrade()

	/// <summary>
	/// Restores both wingman stats to the snapshot, clears costs and count, and refreshes preview,
	/// amount label and detail labels.
	/// </summary>
	public void ResetUpgradeWingman()
	{
		countUpgradeWingman = 0;

		//bullet power
		ProjectData.wingmanBulletPower[ProjectData.wingmanSelect-1] = _wingmanBulletPowerFirst;
		float _level = (float)(_wingmanBulletPowerFirst)*0.2f;
		wingmanLevelTo = _level;

		//level
		ProjectData.wingmanLevel[ProjectData.wingmanSelect-1] = _wingmanLevelFirst;
		// Indexes the amount table with the raw snapshot level, so this needs the snapshot level
		// to be 0 or above.
		wingmanPanel.transform.Find("Status/LabelAmountWingman").GetComponent<UILabel>().text = "x" + ProjectData.amountWingmanByLevel[_wingmanLevelFirst].ToString();

		_costWingmanGemSum = 0;
		_costWingmanStoneSum = 0;
		popupLevelUpWingman.transform.Find("CostGem").GetComponent<UILabel>().text = "0";
		popupLevelUpWingman.transform.Find("CostWingmanStone").GetComponent<UILabel>().text = "0";
		previewFighterManager.SendMessage("SelectWingman", ProjectData.wingmanSelect);
		UpdateWingmanStatusDetail();
		SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "levelDown");
	} // ResetUpgradeWingman()

	/// <summary>
	/// Adds the net step count to the stored wingman reinforcement total and persists it.
	/// </summary>
	void SaveCountUpgradeWingman()
	{
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] secret = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));

		ProjectData.reinforceWingman += countUpgradeWingman;
		SecurityPlayerPrefs.SetString("reinforceWingman", ProjectData.reinforceWingman.ToString(), secret);
	} // SaveCountUpgradeWingman()

	/// <summary>
	/// Ends the preview's no-wait mode and reverts any unconfirmed level changes before input is
	/// restored.
	/// </summary>
	public void PopupCloseLevelUpWingman()
	{
		previewFighterManager.SendMessage("NoWaitDisplay", false);
		popupLevelUpWingman.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
		popupLevelUpWingmanButton.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);

		ResetUpgradeWingman();

		ControlPopupCollider(false, 0.0f);
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "closeNormal");
	} // PopupCloseLevelUpWingman()
	#endregion

	#region Wingman Save
	/// <summary>
	/// Persists the selected wingman as "level&amp;bulletPower" under "statusWingman" plus its
	/// 1-based number, for example "2&amp;3".
	/// </summary>
	void SaveWingmanStatus()
	{
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] secret = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));
		
		string key = "statusWingman" + ProjectData.wingmanSelect.ToString();
		string value = ProjectData.wingmanLevel[ProjectData.wingmanSelect-1].ToString() + "&" + ProjectData.wingmanBulletPower[ProjectData.wingmanSelect-1].ToString() ;
		SecurityPlayerPrefs.SetString(key, value, secret);
	}
	void SaveWingmangLevel()
	{
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] secret = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));
		for(int i=0; i<openWingman; i++)
		{	
			string key = "levelWingman" + (i+1).ToString();
			SecurityPlayerPrefs.SetString(key, ProjectData.wingmanLevel[i].ToString(), secret);
		}
	}
	#endregion

	#region popup close
	/// <summary>
	/// Opening (true) sets buttonClick to false, so popup openers return early, and fades the
	/// blocker in to the given alpha; closing (false) sets buttonClick back to true and fades it
	/// out. Opening a popup while one is up reuses the same blocker.
	/// </summary>
	private void ControlPopupCollider(bool status, float alpha)
	{
		if(status)
		{
			ProjectData.buttonClick = false;
			popupCollider.SetActive(true);
			// collider
			popupCollider.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
			// The tween's end alpha is set after the replay call, so 0.05 gives a nearly clear
			// blocker and 0.8 a visible dimming.
			popupCollider.GetComponent<TweenAlpha>().to = alpha;
		}
		else
		{
			ProjectData.buttonClick = true;
			// collider
			popupCollider.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
		}
	} // ControlPopupCollider()

	private void ColliderOn()
	{
		// The dimmed variant is used by the inventory; the purchase and upgrade popups pass 0.05
		// directly.
		ControlPopupCollider(true, 0.8f);
	}

	private void ColliderOff()
	{
		ControlPopupCollider(false, 0.0f);
	}

	/// <summary>
	/// Boolean wrapper around the same two calls ColliderOn and ColliderOff make.
	/// </summary>
	private void PopupCollider(bool _open)
	{
		if(_open)
		{
			ControlPopupCollider(true, 0.8f);
		}
		else
		{
			ControlPopupCollider(false, 0.0f);
		}
	} // PopupCollider()
	#endregion

	#region Effect on click
	public GameObject effectUnlockweapon;
	public GameObject effectPurchaseWeapon;
	public GameObject effectUpgradeWeapon;

	public GameObject effectAddAsset;
	/// <summary>
	/// Glow colors for the added-asset effect, indexed 0 gem, 1 fighter stone, 2 wingman stone, 3
	/// cash, so four entries are needed.
	/// </summary>
	public Color[] effectAddAssetColor;

	/// <summary>
	/// Spawns the unlock effect at the origin and plays the purchase sound.
	/// </summary>
	private void EffectUnlockWeapon() // unlock weapon ok
	{
		GameObject effect = Instantiate(effectUnlockweapon, Vector3.zero, Quaternion.identity);
		effect.transform.localScale = Vector3.one;

		SoundManager.instanceSoundManager.SendMessage("UiSoundPurchase", "purchase");
	}

	/// <summary>
	/// Spawns the purchase effect and shows its purchase badge when _buy is true or its rent badge
	/// when it is false.
	/// </summary>
	private void EffectPurchaseWeapon(bool _buy) 
	{
		GameObject effect = Instantiate(effectPurchaseWeapon, Vector3.zero, Quaternion.identity);
		effect.transform.localScale = Vector3.one;

		if(_buy)
		{
			effect.transform.Find("purchaseMark").gameObject.SetActive(true);
			effect.transform.Find("rentMark").gameObject.SetActive(false);
		}
		else
		{
			effect.transform.Find("purchaseMark").gameObject.SetActive(false);
			effect.transform.Find("rentMark").gameObject.SetActive(true);
		}
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundPurchase", "purchase");
	}

	/// <summary>
	/// Plays the upgrade effect only if at least one stat of the selected item is above its
	/// snapshot; a confirm with no increases plays the close sound instead.
	/// </summary>
	private void EffectUpgradeWeapon(string type) // upgrade wingman, fighter
	{
		if(type == "wingman") // wingman
		{
			if(_wingmanBulletPowerFirst < ProjectData.wingmanBulletPower[ProjectData.wingmanSelect-1] || 
			   _wingmanLevelFirst < ProjectData.wingmanLevel[ProjectData.wingmanSelect-1])
			{
				GameObject effect = Instantiate(effectUpgradeWeapon, Vector3.zero, Quaternion.identity);
				effect.transform.localScale = Vector3.one;

				SoundManager.instanceSoundManager.SendMessage("UiSoundPurchase", "purchase");
			}
			else
			{
				SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "closeNormal");
			}
		}
		else
		{
			if(_fighterPowerFirst < ProjectData.fighterLevel[ProjectData.fighterSelect-1] || 
			   _fighterDefensiveFirst < ProjectData.fighterDefensive[ProjectData.fighterSelect-1])
			{
				GameObject effect = Instantiate(effectUpgradeWeapon, Vector3.zero, Quaternion.identity);
				effect.transform.localScale = Vector3.one;
				SoundManager.instanceSoundManager.SendMessage("UiSoundPurchase", "purchase");
			}
			else
			{
				SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "closeNormal");
			}
		}
	} // EffectUpgradeWeapon()

	/// <summary>
	/// Returns true when the balance of the named currency covers value; an unknown type returns
	/// false. Example: a gem cost of 30 against a gemSum of 25 fails, and a cost of 0 always
	/// passes.
	/// </summary>
	private bool CheckAssets(string type, int value)
	{
		bool result = false;
		switch(type)
		{
			case "cash":
				if(value <= ProjectData.cashSum)
				{
					result = true;
				}
				else
				{
					result = false;
				}
				break;
			case "gem":
				if(value <= ProjectData.gemSum)
				{
					result = true;
				}
				else
				{
					result = false;
				}
				break;
			case "wStone":
				if(value <= ProjectData.wStoneSum)
				{
					result = true;
				}
				else
				{
					result = false;
				}
				break;
			case "fStone":
				if(value <= ProjectData.fStoneSum)
				{
					result = true;
				}
				else
				{
					result = false;
				}
				break;
			default:
				result = false;
				break;
		} // switch
		return result;
	} // CheckAssets()

	private void SaveAssets(string type, int cost)
	{
		// Abs makes the sign of the stored cost irrelevant, so both 500 and -500 deduct 500.
		cost = Mathf.Abs(cost);
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] secret = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));
		
		// An unknown type deducts and saves nothing, but RefleshAssets is still called.
		switch(type)
		{
			case "cash":
				ProjectData.cashSum -= cost;
				SecurityPlayerPrefs.SetString("cashSum", ProjectData.cashSum.ToString(), secret);	
				break;
			case "gem":
				ProjectData.gemSum -= cost;
				SecurityPlayerPrefs.SetString("gemSum", ProjectData.gemSum.ToString(), secret);
				break;
			case "wStone":
				ProjectData.wStoneSum -= cost;
				SecurityPlayerPrefs.SetString("wStoneSum", ProjectData.wStoneSum.ToString(), secret);
				break;
			case "fStone":
				ProjectData.fStoneSum -= cost;
				SecurityPlayerPrefs.SetString("fStoneSum", ProjectData.fStoneSum.ToString(), secret);
				break;
		}
		// effect number reflesh 
		RefleshAssets(type + "&subtract");
	} // SaveAssets()

	/// <summary>
	/// Expects "type&amp;direction"; it refreshes the label for the type and plays the gain effect
	/// only for "add". SaveAssets always passes "subtract", so charges only update the number.
	/// </summary>
	private void RefleshAssets(string assetChange) // on save asset
	{
		// The string must contain an '&'; without one, parts[1] is out of range for the known
		// types.
		string[] parts = assetChange.Split('&');
		switch(parts[0])
		{
			case "gem":
			lbGemSum.GetComponent<UILabel>().text = ProjectData.gemSum.ToString("n0");
			if(parts[1] == "add")
			{
				EffectAddAsset(lbGemSum.transform, effectAddAssetColor[0]);
			}
			break;
			case "fStone":
			lbfStoneSum.GetComponent<UILabel>().text = ProjectData.fStoneSum.ToString("n0");
			if(parts[1] == "add")
			{
				EffectAddAsset(lbfStoneSum.transform, effectAddAssetColor[1]);	
			}
			break;
			case "wStone":
			lbwStoneSum.GetComponent<UILabel>().text = ProjectData.wStoneSum.ToString("n0");
			if(parts[1] == "add")
			{
				EffectAddAsset(lbwStoneSum.transform, effectAddAssetColor[2]);	
			}
			break;
			case "cash":
			lbCashSum.GetComponent<UILabel>().text = ProjectData.cashSum.ToString("n0");
			if(parts[1] == "add")
			{
				EffectAddAsset(lbCashSum.transform, effectAddAssetColor[3]);	
			}
			break;
		}
	} // RefleshAssets()

	/// <summary>
	/// Replays the label's scale tween and spawns a glow effect next to the label, tinted with the
	/// given color.
	/// </summary>
	private void EffectAddAsset(Transform label, Color glowColor)
	{
		label.GetComponent<TweenScale>().ResetToBeginning();
		label.GetComponent<TweenScale>().enabled = true;
		label.GetComponent<TweenScale>().PlayForward();

		GameObject effect = Instantiate(effectAddAsset);
		effect.transform.parent = label.parent.transform;
		effect.transform.localScale = Vector3.one;
		effect.transform.localPosition = Vector3.zero;
		effect.transform.Find("glowTexture").gameObject.GetComponent<UITexture>().color = glowColor;
	} // EffectAddAsset()
	#endregion

	#region Select Weapon
	/// <summary>
	/// Tutorial object told about upgrade steps during tutorial step 5; when it is null no messages
	/// are sent.
	/// </summary>
	public GameObject TutorialUpgrade;
	/// <summary>
	/// Tutorial message progress: 0 before the amount upgrade, 1 after it, 2 after the power
	/// upgrade; each message is sent once per scene load.
	/// </summary>
	private int checkSendOnce = 0;
	/// <summary>
	/// Switches to the wingman tab unless a popup is open.
	/// </summary>
	public void SelectTabWingman()
	{
		if(!ProjectData.buttonClick)
		{
			return;
		}
		SetWingmanPanel();
		SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl", "selectTab");
	}

	/// <summary>
	/// Switches to the fighter tab unless a popup is open.
	/// </summary>
	public void SelectTabFighter()
	{
		if(!ProjectData.buttonClick)
		{
			return;
		}
		SetFighterPanel();
		SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl", "selectTab");
	}

	// disable lb
	public GameObject[] effectLack = new GameObject[4];
	/// <summary>
	/// Shows the lack marker for a currency, indexed 0 gem, 1 fighter stone, 2 wingman stone, 3
	/// cash; an unknown type shows no marker but the lack sound still plays.
	/// </summary>
	private void EffectLack(string type)
	{
		switch(type)
		{
			case "gem":
				effectLack[0].SetActive(true);
				break;
			case "fStone":
				effectLack[1].SetActive(true);
				break;
			case "wStone":
				effectLack[2].SetActive(true);
				break;
			case "cash":
				effectLack[3].SetActive(true);
				break;
		}
		SoundManager.instanceSoundManager.SendMessage("UiSoundPurchase", "lack");
	}
	#endregion

	#region Unlock or Rent Event
	/// <summary>
	/// Refreshes the gem label from ProjectData.gemSum and persists that value unchanged.
	/// </summary>
	private void SaveGem()
	{
		lbGemSum.GetComponent<UILabel>().text = ProjectData.gemSum.ToString("n0");
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] secret = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));
		SecurityPlayerPrefs.SetString("gemSum", ProjectData.gemSum.ToString(), secret);	
	}
	#endregion

	#region Prochase Popup
	public GameObject popupNetworkkNotReachable;
	public GameObject popupFailedPurchase;
	/// <summary>
	/// Shows the network message and starts its close tween 2 s later through ClosePopupReward.
	/// </summary>
	private void NetworkNotReachable()
	{
		popupNetworkkNotReachable.SetActive(true);
		popupNetworkkNotReachable.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);

		Invoke("ClosePopupReward", 2.0f);
	}

	private void ClosePopupReward()
	{
		popupNetworkkNotReachable.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Shows the purchase failure popup, which is not closed automatically here.
	/// </summary>
	private void FailedPurchase()
	{
		popupFailedPurchase.SetActive(true);
	}
	#endregion
}
