/*
 * Runs a paged tutorial. Swipes or the page buttons move pageNo between 1 and amountPanel and set
 * a target offset, and Update eases the panel toward that offset each frame. Reaching the last
 * page enables the start button. GotoStartGame stores tutorialNo 3 in PlayerPrefs, shows the outro
 * and loads the game scene after half a second. A repeating invoke spawns finger-tracking effects
 * at every mark.
 */
using UnityEngine;

public class TutorialFirst : MonoBehaviour {

	public GameObject panelControl;
	public UILabel lbPageNo;
	public int amountPanel = 4;
	/// <summary>
	/// Counts from 1, so page n sits at offset (n − 1) × moveValueX.
	/// </summary>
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
	
	public UIButton buttonStart;
	public GameObject outro;

	public GameObject labelControls;
	public GameObject labelItems;

	public Transform[] fingerMark = new Transform[1];
	public GameObject effectFingerTracking;
	
	void Start () 
	{
		//button and position
		toPosX = posX = 0.0f;
		
		//Detect drag and drop
		dragDistance = (Screen.height * 15) / 100; 
		
		//initial button setting
		buttonStart.isEnabled = false;
		labelItems.SetActive(false);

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

	
	void Update () 
	{	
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

				// A swipe counts only if the finger travelled further sideways than dragDistance,
				// and only when HelpType is 1.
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
		panelControl.transform.localPosition = new Vector3(posX, 0.0f, 0.0f);
		//------------------------------------------------------------
	}

	public void GotoStartGame()
	{
		SoundManager.instanceSoundManager.SendMessage("UiSoundChangeScene", "gameStart");
		outro.SetActive(true);
		// StartGame is called by name after 0.5 seconds.
		Invoke("StartGame", 0.5f);
		
		ProjectData.tutorialNo = 3;
		PlayerPrefs.SetInt("tutorialNo", ProjectData.tutorialNo);
	}
	
	//Game Start
	private void StartGame()
	{
		Application.LoadLevel("3_inGame");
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
			if(pageNo == amountPanel)
			{
				// PreviousPage never disables the button, so it stays enabled after paging back.
				buttonStart.isEnabled = true;
			}

			// This swap to the items label can only happen when amountPanel is at least 5.
			if(pageNo == 5)
			{
				labelControls.SetActive(false);
				labelItems.SetActive(true);
			}
			else
			{
				labelControls.SetActive(true);
				labelItems.SetActive(false);
			}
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
			
			if(pageNo == 5)
			{
				labelControls.SetActive(false);
				labelItems.SetActive(true);
			}
			else
			{
				labelControls.SetActive(true);
				labelItems.SetActive(false);
			}
			SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "normal");
		}
	}
}
