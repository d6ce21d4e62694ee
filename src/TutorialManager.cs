/*
 * Runs a help screen with three tabs chosen by ProjectData.HelpType. Selecting a tab stores its
 * number, takes the page count from amountPanelByType, moves the selection mark, shows the
 * matching panel and resets paging to page 1. Page buttons, and swipes on tab 1 only, move a
 * target offset that Update eases the panel group toward. Escape or GotoLobby closes the popup and
 * loads the lobby scene after half a second. A repeating invoke spawns finger-tracking effects at
 * every mark.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {

	public GameObject buttonControl;
	public GameObject buttonRules;
	public GameObject buttonItemsl;
	
	public GameObject selectMark;
	
	public GameObject panelControl;
	public GameObject panelItems;
	public GameObject panelGroup;

	public UILabel lbPageNo;
	public GameObject pageControlGroup;
	/// <summary>
	/// Tabs 1 to 3 read indexes 0 to 2, so the array needs three entries, not its default one.
	/// </summary>
	public int[] amountPanelByType = new int[1];
	/// <summary>
	/// Stays 5 only if GetHelpType sees a HelpType outside 1–3 on its first call.
	/// </summary>
	private int amountPanel = 5;
	private int pageNo = 1;

	private float posX;
	private float toPosX;
	
	public float moveValueX = 100.0f;
	public float moveSpeed = 10.0f;

	private Vector3 fp; //first finger position move
	private Vector3 lp; //last finger position
	/// <summary>
	/// Set in Start to 15% of the screen height in integer math, for example 162 pixels on a
	/// 1080-pixel-high screen.
	/// </summary>
	private float dragDistance; //minimal distance on the Screen to register move

	public GameObject transitionManager;

	public Transform[] fingerMark = new Transform[1];
	public GameObject effectFingerTracking;

	void Start () 
	{
		//Detect drag and drop
		dragDistance = (Screen.height * 15) / 100; 
		
		//panel and position
		panelGroup.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

		// Start uses whatever HelpType was already stored in ProjectData.
		GetHelpType();
		//----------------------------------------
		transitionManager.SetActive(true);
		// Sent with DontRequireReceiver and a 0.05 argument, so no error occurs if nothing handles
		// it.
		transitionManager.SendMessage("PopupOpen", 0.05f, SendMessageOptions.DontRequireReceiver);

		//----------------------------------------
		//効果の点滅設定
		InvokeRepeating("EffectFingerTracking", 0.15f, 0.15f);
	}

	void EffectFingerTracking()
	{
		//----------------------------------------
		//FingerTrackingを出す
		for(var i = 0; i < fingerMark.Length; i++)
		{
			// Each tick creates a new instance per mark, and no code here destroys them.
			GameObject eFingerTracking = Instantiate(effectFingerTracking); 
			//局所的にタッチの位置がある場所に移動させる
			eFingerTracking.transform.parent = fingerMark[i].parent;
			eFingerTracking.transform.localPosition = fingerMark[i].localPosition;
			eFingerTracking.transform.localScale = fingerMark[i].localScale;
		}
	}
	
	/// <summary>
	/// Rebuilds the tab state and returns the pager to page 1 by position, label and pageNo.
	/// An unknown HelpType keeps the previous amountPanel.
	/// </summary>
	void GetHelpType()
	{
		switch(ProjectData.HelpType)
		{
			case 1:
				amountPanel = amountPanelByType[0];
				// The mark copies the button's local position, which lines up only if the mark and
				// the buttons share a parent.
				selectMark.transform.localPosition = buttonControl.transform.localPosition;
				panelControl.SetActive(true);
				panelItems.SetActive(false);
				break;
			case 2:
				amountPanel = amountPanelByType[1];
				selectMark.transform.localPosition = buttonRules.transform.localPosition;
				panelControl.SetActive(false);
				panelItems.SetActive(false);
				break;
			case 3:
				amountPanel = amountPanelByType[2];
				selectMark.transform.localPosition = buttonItemsl.transform.localPosition;
				panelControl.SetActive(false);
				panelItems.SetActive(true);
				break;
		}
		//page control
		//button and position
		toPosX = posX = 0.0f;
		pageNo = 1;
		panelGroup.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		lbPageNo.text = 1.ToString() + " / " + amountPanel.ToString();
		
		// Tabs with a single page hide the paging controls.
		if(amountPanel > 1)
		{
			pageControlGroup.SetActive(true);
		}
		else
		{
			pageControlGroup.SetActive(false);
		}
		
	}

	public void SelectControl()
	{
		// HelpType stays in ProjectData, so it is the tab the next Start will open.
		ProjectData.HelpType = 1;
		GetHelpType();
		//----------------------------------------
		//画面の操作音
		SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl", "selectTab");
	}
	
	public void SelectRules()
	{
		ProjectData.HelpType = 2;
		GetHelpType();
		//----------------------------------------
		//画面の操作音
		SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl", "selectTab");
	}
	
	public void SelectItems()
	{
		ProjectData.HelpType = 3;
		GetHelpType();
		//----------------------------------------
		//画面の操作音
		SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl", "selectTab");
	}
	
	void Update () 
	{	
		//------------------------------------------------------------
		//
		// キー入力
		//
		//------------------------------------------------------------
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			// On Android the back key also arrives as Escape.
			GotoLobby();
		}
		//------------------------------------------------------------
		
		//------------------------------------------------------------
		//
		// Mouse Input
		//
		//------------------------------------------------------------
		if (Input.touchCount == 1)  // user is touching the screen with a single touch
		{
			Touch touch = Input.GetTouch(0); // get the touch
			if (touch.phase == TouchPhase.Began) //check for the first touch
			{
				fp = touch.position;
				lp = touch.position;
			}
			else if (touch.phase == TouchPhase.Moved) // update the last position based on where they moved
			{
				lp = touch.position;
			}
			else if (touch.phase == TouchPhase.Ended) //check if the finger is removed from the screen
			{
				lp =touch.position;

				// The travel must exceed dragDistance, and only tab 1 reacts to swipes; a right
				// swipe goes back a page.
				if(Mathf.Abs(lp.x - fp.x) > dragDistance)
				{
					if(ProjectData.HelpType == 1)
					{
						if(lp.x > fp.x) //right swipe
						{
							PreviousPage();
						}
						else //left swipe
						{
							NextPage();
						}
					}
				}
			}	
		}
		//------------------------------------------------------------
		
		//----------------------------------------
		//パネルを動かす
		posX = Mathf.Lerp(posX, toPosX, Time.deltaTime * moveSpeed);
		panelGroup.transform.localPosition = new Vector3(posX, 0.0f, 0.0f);
		//------------------------------------------------------------
	}
	
	public void GotoLobby()
	{
		//----------------------------------------
		//画面の操作音
		SoundManager.instanceSoundManager.SendMessage("UiSoundChangeScene", "back");
		// Sent with DontRequireReceiver, so nothing errors if no component handles it.
		transitionManager.SendMessage("popupClose", 0.0f, SendMessageOptions.DontRequireReceiver);
		// The scene load is delayed 0.5 seconds through Invoke by name.
		Invoke("GoLobby", 0.5f);
	}
	
	private void GoLobby()
	{
		Application.LoadLevel("2_Lobby");
	}

	//次ページ
	public void NextPage()
	{
		if(pageNo < amountPanel)
		{
			pageNo += 1;
			// With moveValueX 100, page 3 gives an offset of 200.
			toPosX = (pageNo - 1) * moveValueX;
			lbPageNo.text = pageNo.ToString() + " / " + amountPanel.ToString();
			//----------------------------------------
			//画面の操作音
			SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "normal");
		}
	}

	//前ページ
	public void PreviousPage()
	{
		if(pageNo > 1)
		{
			pageNo -= 1;
			toPosX = (pageNo - 1) * moveValueX;
			lbPageNo.text = pageNo.ToString() + " / " + amountPanel.ToString();
			//----------------------------------------
			//画面の操作音
			SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "normal");
		}
	}
}
