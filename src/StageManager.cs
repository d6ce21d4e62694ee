/*
 * Runs the stage-select lobby. It lays out one constellation prefab per page, scrolls between
 * pages by swipe or button, and overlays per-stage labels built from records saved in PlayerPrefs
 * under keys such as "STAGE 2-5". It also opens the detail, bonus, infinity, meteor, gacha and
 * settings popups. Start reads the result of the last game from ProjectData.currentStatus before
 * CreateStage builds the pages, because that step decides which constellation is selected. A page
 * change destroys the old labels, slides the page group while Update fades the background panels,
 * and rebuilds the labels with SetStage one second later. Popups and scene changes go through
 * ControlPopupCollider and a stored status code that the next visit reads back.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Security.Cryptography;
using System.Text;

using UnityEngine.Purchasing;

/// <summary>
/// This component sits on the page group itself: thisTransform is this object, and CreateStage
/// parents every constellation prefab under it, so moving this one transform scrolls all pages
/// together.
/// </summary>
public class StageManager : MonoBehaviour {
	/// <summary>
	/// Receives ReportAllScore after a clear, with argument 1, 2 or 4 matching the status that
	/// brought the player back, and also serves the services popup opened by PopupOpenPGS.
	/// </summary>
	public GameObject gpgManager;

	public GameObject purchaseManager;
	public GameObject purchaseProgressPanel;

	public GameObject rewardManager;
	
	/// <summary>
	/// Reference canvas size in UI units. Awake derives the scale factors that CorrectScreenPos
	/// uses to map real screen pixels into this space.
	/// </summary>
	public float scWidth = 1080;
	public float scHeight = 1920;
	/// <summary>
	/// Pixel-to-canvas scale factors and the screen centre in pixels, all set once in Awake; in
	/// both Awake branches ratioW ends up equal to ratioH, so the mapping is uniform.
	/// </summary>
	float ratioW;
	float ratioH;
	float ratioWH;
	float shiftW;
	float shiftH;
	
	Vector3 toPosition = Vector3.zero;
	Transform thisTransform;
	/// <summary>
	/// True on odd constellation numbers. ChangeBGTexture sets it, and Update's fade uses it to
	/// decide which direction the second panel's alpha runs.
	/// </summary>
	bool selectFirstPanel = true;
	
	//page control
	Vector3 fp;   //First touch position
    Vector3 lp;   //Last touch position
    float dragDistance;  //minimum distance for a swipe to be registered	
	//page info
	public UILabel lbScoreSum;
	public UILabel lbStarSum;
	public GameObject lbGemSum;
	public GameObject lbfStoneSum;
	public GameObject lbwStoneSum;
	public GameObject lbCashSum;
	public UILabel labelConsteletionName;
	//page move
	bool changePage = false;
	/// <summary>
	/// True while moving to a lower-numbered page; it flips the sign used in Update's fade formula.
	/// </summary>
	bool previoisClick = false;
	public UIButton buttonNextPage;
	public UIButton buttonPreviousPage;
	
	//page background
	public GameObject bgPanelFirst;
	Renderer rendPanelFirst;
	public GameObject bgPanelSecond;
	Renderer rendPanelSecond;
	
	/// <summary>
	/// Scene objects named "stage1".."stageN" inside the selected constellation prefab, indexed by
	/// stage number minus one; SetStage refills it on every page build.
	/// </summary>
	GameObject[] stageObject;
	
	//stage info
	public GameObject stageInfoUi;
	public Color destroyLabelColor;
	public Color destroyPerfectColor;
	public Color rewardDisableColor;
	/// <summary>
	/// One instantiated label per stage of the selected constellation, indexed by stage number
	/// minus one. SetStage creates them, and every page-change method destroys them before changing
	/// selectConstellation, because the destroy loop needs the old stage count.
	/// </summary>
	GameObject[] stageInfo;
	
	public GameObject stageSelectionUi;
	public GameObject stageSelectionFighter;
	public GameObject whereFighter;
	/// <summary>
	/// Target that Update glides stageSelectionFighter toward; UiCurrentStage and ReadyBonusGame
	/// set it to the current-stage marker position.
	/// </summary>
	Vector3 selectionFighterToPos;
	
	/// <summary>
	/// Set by CheckStatus after a first-time clear, so that UiCurrentStage starts the fighter on
	/// the previous stage once and Update flies it forward to the new one.
	/// </summary>
	bool playOnceFighterUI = false;
	public GameObject markChallengedStage;
	
	public GameObject buttonSelectStage;
	public GameObject bonusGameObject;
	public GameObject stageGroup;
	public GameObject popupDetailStage;
	public GameObject popupBonusGame;
	
	public GameObject buttonInfinity;
	
	public GameObject infinityCubic;

	public GameObject popupUnlimitedGame;
	
	public GameObject popupNewRecord;
	public GameObject popupTobeContinued;
	
	public GameObject popupAmountCash;
	
	public GameObject popupSetup;
	public GameObject popupHelp;
	
	public GameObject popupPGS;
	public GameObject popupExit;
	
	public GameObject popupCollider;
	
	public GameObject transitionManager;
	
	public UIButton buttonAchievement;
	
	/// <summary>
	/// Inspector data for one page. The prefab's name is split on '_' and its second part is shown
	/// as the page title. reward, when not empty, holds one "type&amp;amount" string per stage,
	/// where type also names a child object of the stage label.
	/// </summary>
	[System.Serializable]
	public class StageConsteletion{
		public GameObject consteletionObject;
		public int amountStage;
		public Texture backgroundImage;
		public string[] reward;
	}
	/// <summary>
	/// Index is constellation number minus one; ProjectData.selectConstellation and
	/// currentConstellation are 1-based throughout.
	/// </summary>
	public StageConsteletion[] consteletion = new StageConsteletion[1];

	//page control
	bool pageControl = false;

	public GameObject pageMark;
	/// <summary>
	/// Page indicator dots, one per constellation, rebuilt in CreateStage and recoloured by
	/// UpdatePageMark.
	/// </summary>
	GameObject[] _pageMark = new GameObject[1];
	public GameObject pageMarkGroup;
	public Color colorPageMark;
	
	/// <summary>
	/// A reward kind and amount pair. PopupOpenMeteroReward reads entries 0 and 1 of rewardMeteor,
	/// so the array needs at least two.
	/// </summary>
	[System.Serializable]
	public class RewardSimple{
		public string rewardType;
		public int reward;
	}
	public RewardSimple[] rewardMeteor = new RewardSimple[1];

	public GameObject meteorForReward;
	/// <summary>
	/// Reward chosen when the meteor popup opens, kept so that the plain claim and the doubled ad
	/// claim pay the same type.
	/// </summary>
	string meteorRewardType = "gem";
	int meteorRewardAmount = 1;
	public GameObject effectExplosionMeteor;
	public GameObject buttonForMeteorReward;

	/// <summary>
	/// Shared by CheckInfinityMode and DisplayInfinityCountdown: beforeDate is the saved start of
	/// the current day-long refill period.
	/// </summary>
	System.DateTime currentDate;
	System.DateTime beforeDate;
	System.TimeSpan differenceDate;
	
	/*
	display result(star, reward) effect
	*/
	public GameObject effectAddAsset;
	/// <summary>
	/// Four glow colours indexed in the order gem, fStone, wStone, cash, as RewardTween reads them.
	/// </summary>
	public Color[] effectAddAssetColor;

	public GameObject cashMobUi;
	
	/*
	Reward
	*/
	public GameObject popupMeteorReward;
	/// <summary>
	/// Which flow started the rewarded video: 1 means gacha, 2 means meteor. VideoRewardOpend and
	/// CompleteVideoRewarded branch on it.
	/// </summary>
	int videoRewardType = 0;
	//random reward
	public GameObject gachaManager;
	public GameObject popupGacha;
	/// <summary>
	/// Gacha reward kind remembered between GetRandomRewardAd and the video completion callback.
	/// </summary>
	int randomRewardType = 1;
	
	public GameObject popupNetworkkNotReachable;
	public GameObject popupFailedPurchase;
	
	
	//'correct screen size'
	private Vector3 CorrectScreenPos(Vector3 screenPos){ 
		// Moves the origin to the screen centre and scales pixels into canvas units. On a 720x1280
		// screen the ratios are both 1920/1280 = 1.5, so pixel (720,1280) maps to (540,960).
		Vector3 screenLocalPos = new Vector3((screenPos.x - shiftW)  * ratioW,
		                                     (screenPos.y - shiftH) * ratioH,
		                                      0.0f);
		return screenLocalPos;
	}
	
	void Awake(){
		float w = Screen.width;
		float h = Screen.height;
		
		// Height-to-width ratio. About 1.778 is 16:9, and taller screens take the else branch.
		ratioWH = h / w;
		
		// At 16:9 or wider the reference height drives the scale; taller screens are scaled by the
		// reference width instead, and the camera's field of view widens.
		if(ratioWH <= 1.778f){
			ratioW = scHeight * w /h / w;
			ratioH = scHeight / h;
		}else{
			ratioW = scWidth / w;
			ratioH = scWidth * h / w /h;
			
			// For example, on a 1080x2340 screen the ratio is about 2.167, so the field of view
			// grows by about (2.167 - 1.778) * 24, roughly 9.3 degrees.
			Camera.main.fieldOfView += (ratioWH - 1.778f) * 24f;
		}
		
		shiftW = w / 2f;
		shiftH = h / 2f;
		
		// Cached because Update changes the second panel's material colour every frame during a
		// page change.
		rendPanelFirst = bgPanelFirst.GetComponent<Renderer>();
		rendPanelSecond = bgPanelSecond.GetComponent<Renderer>();
	}

	void Start () {
		// Registers this object and the purchase UI with the long-lived ad and purchase
		// singletons, so their callbacks reach this scene's objects.
		AdMobManager.instanceAdmobManager.gameManager = this.gameObject;
		
		IAPManager.instanceIAPManager.purchaseManager = purchaseManager;
		IAPManager.instanceIAPManager.purchaseProgressPanel = purchaseProgressPanel;
	
		// Clears any pause left over from the previous scene.
		Time.timeScale = 1;
		
		thisTransform = transform;
		
		// Starts with input unlocked; ControlPopupCollider clears this flag while a popup is open.
		ProjectData.buttonClick = true;
		
		// Integer arithmetic, so the result truncates; a 1366-pixel-high screen gives 20490 / 100
		// = 204.
		dragDistance = Screen.height * 15 / 100; //dragDistance is 15% height of screen

		/*
		ui set
		*/
		bonusGameObject.SetActive(false);
		popupDetailStage.SetActive(false);
		popupBonusGame.SetActive(false);
		popupUnlimitedGame.SetActive(false);
		popupNewRecord.SetActive(false);
		popupMeteorReward.SetActive(false);
		meteorForReward.SetActive(false);
		buttonForMeteorReward.SetActive(false);
		
		gachaManager.SetActive(false);
		popupGacha.SetActive(false);
		
		popupAmountCash.SetActive(false);
		markChallengedStage.SetActive(false);
		
		popupTobeContinued.SetActive(false);
		
		popupSetup.SetActive(false);
		popupHelp.SetActive(false);
		popupPGS.SetActive(false);
		popupExit.SetActive(false);
		
		buttonAchievement.isEnabled = false;
		
		// Plays the opening transition; GotoShop, GotoInGame and GotoHelp later send popupClose to
		// the same object before loading a scene.
		transitionManager.SetActive(true);
		transitionManager.SendMessage("PopupOpen",0.05f,SendMessageOptions.DontRequireReceiver);
		

		/*
		Display player info
		*/
		lbScoreSum.text = ProjectData.scoreSum.ToString("n0");
		lbStarSum.text = ProjectData.starSum.ToString("n0");
		
		// CheckStatus must run before CreateStage and ChangeBGTexture because it sets
		// ProjectData.selectConstellation, which both of them read.
		SetProperty();
		
		CheckStatus();
		
		ChangeBGTexture();
		
		CreateStage();

		// These delayed starts let the page build finish first; the meteor check repeats every 5
		// seconds, starting after 1 second.
		Invoke("CheckInfinityMode",0.1f);
		
		Invoke("CheckCashMob",0.3f);
	
		InvokeRepeating("CheckMeteorReward",1f,5f);
		/*
		lobbySound
		*/
		SoundManager.instanceSoundManager.SendMessage("PlayLobbyAmbientMusic",SendMessageOptions.DontRequireReceiver);
	}
	
	
	//===== infinity mode =====
	void CheckInfinityMode(){
		currentDate = System.DateTime.Now;
		// The saved value is a DateTime written with ToBinary and stored as a decimal string, so
		// FromBinary restores it.
		string saveTime = PlayerPrefs.GetString("countdownInfinityMode");
		beforeDate = DateTime.FromBinary(Convert.ToInt64(saveTime));
		
		differenceDate = currentDate.Subtract(beforeDate);
		// The cast truncates, so 23.9 hours counts as 0 days and 1.5 days counts as 1. Once a full
		// day has passed, the count refills to 5 and a new period starts now.
		if((int)differenceDate.TotalDays >= 1){
			ProjectData.countInfinityMode = 5;
			PlayerPrefs.SetString("countdownInfinityMode",currentDate.ToBinary().ToString());
		}
		
		// Persists the count every time, whether or not a refill happened.
		PlayerPrefs.SetInt("countInfinityMode",ProjectData.countInfinityMode);
		
		if(ProjectData.countInfinityMode > 0){
			buttonInfinity.GetComponent<UIButton>().isEnabled = true;
			buttonInfinity.transform.Find("lbInfinityLife").gameObject.GetComponent<UILabel>().text = ProjectData.countInfinityMode.ToString();
			buttonInfinity.transform.Find("lbCountdownRecharge").gameObject.GetComponent<UILabel>().text = string.Empty;
			
			infinityCubic.transform.Find("infinityOn").gameObject.SetActive(true);
		}else{
			buttonInfinity.GetComponent<UIButton>().isEnabled = false;
			buttonInfinity.transform.Find("lbInfinityLife").gameObject.GetComponent<UILabel>().text = string.Empty;
			
			infinityCubic.transform.Find("infinityOn").gameObject.SetActive(false);
			
			// With no plays left, the label ticks every second until a day has passed since
			// beforeDate; DisplayInfinityCountdown then cancels itself and calls back here.
			InvokeRepeating("DisplayInfinityCountdown",1,1);
		}
	}
	void DisplayInfinityCountdown(){
		currentDate = System.DateTime.Now;
		differenceDate = currentDate.Subtract(beforeDate);
		if((int)differenceDate.TotalDays >= 1){
			CancelInvoke("DisplayInfinityCountdown");
			
			CheckInfinityMode();
		}else{
			// The time left is always under a day, so hours, minutes and seconds are enough. Example:
			// "03:05:09".
			TimeSpan differenceTime = beforeDate.AddDays(1).Subtract(currentDate);
			string countTime = string.Format("{0:D2}:{1:D2}:{2:D2}", differenceTime.Hours, differenceTime.Minutes, differenceTime.Seconds);
			buttonInfinity.transform.Find("lbCountdownRecharge").gameObject.GetComponent<UILabel>().text = countTime;
		}
	}
	
		
	//set cash,fstone,wstone by category
	void RefleshAssets(string str){
		// Expects "type&action". Only the action "add" plays the effect, but the labels are
		// refreshed in every case; a string with no '&' throws on assetInfo[1].
		string[] assetInfo = str.Split('&');
		
		if(assetInfo[1] == "add"){
			//effect
			RewardTween(assetInfo[0]);
		}
		
		SetProperty();
	}
	/// <summary>
	/// Rewrites all four currency labels from ProjectData using "n0" grouping, so 12345 is shown as
	/// "12,345".
	/// </summary>
	void SetProperty(){
		lbGemSum.GetComponent<UILabel>().text = ProjectData.gemSum.ToString("n0");
		lbfStoneSum.GetComponent<UILabel>().text = ProjectData.fStoneSum.ToString("n0");
		lbwStoneSum.GetComponent<UILabel>().text = ProjectData.wStoneSum.ToString("n0");
		lbCashSum.GetComponent<UILabel>().text = ProjectData.cashSum.ToString("n0");
	}
	/// <summary>
	/// Types other than the four listed play no effect.
	/// </summary>
	void RewardTween(string type){
		switch (type){
		case "gem":
			EffectAddAsset(lbGemSum.transform,effectAddAssetColor[0]);
		break;
		case "fStone":
			EffectAddAsset(lbfStoneSum.transform,effectAddAssetColor[1]);
		break;
		case "wStone":
			EffectAddAsset(lbwStoneSum.transform,effectAddAssetColor[2]);
		break;
		case "cash":
			EffectAddAsset(lbCashSum.transform,effectAddAssetColor[3]);
		break;
		default:
		break;
		}
	}
	void EffectAddAsset(Transform ts, Color co) {
		// Resets the scale tween before enabling it, so repeated rewards restart the pulse from
		// the beginning.
		ts.GetComponent<TweenScale>().ResetToBeginning();
		ts.GetComponent<TweenScale>().enabled = true;
		ts.GetComponent<TweenScale>().PlayForward();	
		
		// The glow is spawned under the label's parent at its origin with unit scale, so it
		// appears over the currency display.
		GameObject effect = Instantiate(effectAddAsset);
		effect.transform.parent = ts.parent.transform;
		effect.transform.localScale = Vector3.one;
		effect.transform.localPosition = Vector3.zero;
		
		effect.transform.Find("glowTexture").gameObject.GetComponent<UITexture>().color = co;
	}
	void ButtonOnAchievement(){
		buttonAchievement.isEnabled = true;
	}

	void Update () {
		//page control
		if(pageControl){
			// Only single-finger touches are read; PageControl arms this, and each release disarms
			// it, so one tap or swipe is handled per arming.
			if (Input.touchCount == 1) {
	            Touch touch = Input.GetTouch(0); 
	            //check the touch phase to detect when the user touches the screen and releases it               
	            if (touch.phase == TouchPhase.Began){
	                fp = touch.position;
	                lp = touch.position;
	                
	            }else if (touch.phase == TouchPhase.Moved) {        
	                //The finger is dragged.
	                lp = touch.position;
	            }else if (touch.phase == TouchPhase.Ended) {       
	                //The finger is lifted.
	                lp = touch.position;
	                //check if the minimum distance (dragDistance) was surpassed
	                pageControl = false;
	                // Horizontal travel beyond 15% of the screen height is a swipe; a rightward
	                // drag goes to the previous page and a leftward drag goes to the next.
	                if(Mathf.Abs(lp.x - fp.x) > dragDistance){
	                    if(lp.x > fp.x){  
	                        PreviousPage();
	                    }else{
	                        NextPage();
	                    }
	                }else{ 
	                	// A short movement counts as a tap: fp is reset to the release point, and
	                	// SelectStage hit-tests it.
	                	fp = touch.position;
	                    SelectStage(); 
						pageControl = false;
	                }
	            }
	        }
		}//pageControl
		
		//page control
		if(changePage){
			// Each frame closes 7*dt of the remaining distance. SetStage runs one second later, when
			// only about e^-7 (roughly 0.1%) of the distance is left, and the stage labels are
			// projected from that position.
			thisTransform.position = Vector3.Lerp(thisTransform.position, toPosition, Time.deltaTime * 7.0f);
			
			// Fades the second panel as the page moves. From 1 to 2, toPosition.y is 100 and y
			// starts at 0, so alphaVal runs from 1 to 0; page 2 is even and previoisClick is
			// false, so alpha runs 1 - alphaVal from 0 up to 1. From 2 to 1, alphaVal runs from -1
			// to 0 and alpha is -alphaVal, from 1 down to 0.
			float alphaVal = ((ProjectData.selectConstellation - 1) * 100 - thisTransform.position.y) * 0.01f;
			if(selectFirstPanel){
				if(previoisClick){
					rendPanelSecond.material.color = new Color(0.5F, 0.5F, 0.5F, alphaVal * -1);
				}else{
					rendPanelSecond.material.color = new Color(0.5F, 0.5F, 0.5F, alphaVal);
				}
			}else{
				if(previoisClick){
					rendPanelSecond.material.color = new Color(0.5F, 0.5F, 0.5F, 1 + alphaVal);
				}else{
					rendPanelSecond.material.color = new Color(0.5F, 0.5F, 0.5F, 1 - alphaVal);
				}
			}
		}
		
		// Glides the fighter toward the current-stage marker, closing 2*dt of the gap each frame.
		if(stageSelectionFighter.activeSelf){
			stageSelectionFighter.transform.localPosition = Vector3.Lerp(stageSelectionFighter.transform.localPosition,selectionFighterToPos,Time.deltaTime * 2.0f);
		}
		
		// Keeps the tap button over the meteor by projecting its world position to the screen and
		// then into canvas units every frame.
		if(meteorForReward.activeSelf){
			Vector3 objectScreenPos = Camera.main.WorldToScreenPoint(meteorForReward.transform.position);
			buttonForMeteorReward.transform.localPosition = CorrectScreenPos(objectScreenPos);
		}
	}
	
	
	//check after you come back from ingame
	void CheckStatus(){
		// currentStatus is the code stored before leaving this scene: 1 start, 2 retry, 3 bonus,
		// the ENDLELSS value for infinity mode; other codes change nothing here.
		switch(ProjectData.currentStatus){
		case 0:
		//nothing
			ProjectData.selectConstellation = ProjectData.currentConstellation;
			ProjectData.selectStage = ProjectData.currentStage;
			
			// Progress can point past the last constellation, so the view is clamped to the last
			// stage of the last one.
			if(consteletion.Length < ProjectData.currentConstellation){
				ProjectData.selectConstellation = consteletion.Length;
				ProjectData.selectStage = consteletion[ProjectData.selectConstellation-1].amountStage;
			}
		break;
		case 1:
		//after clear level 'GameStart'
			if(ProjectData.gameClear){
				string recordDisplay = "STAGE " + ProjectData.selectConstellation.ToString() + "-" + ProjectData.selectStage.ToString();
				popupNewRecord.transform.Find("description").gameObject.GetComponent<UILabel>().text = recordDisplay;
				PopupOpenNewRecord();
			
				// Progress advances only on a first-time clear. For example, with amountStage 10,
				// clearing stage 10 makes currentStage 11, which overflows into the next
				// constellation at stage 1.
				ProjectData.currentStage++;
				ProjectData.selectStage = ProjectData.currentStage;
				
				if(ProjectData.selectStage > consteletion[ProjectData.currentConstellation-1].amountStage){
					int beforeConstellation = ProjectData.currentConstellation;
					ProjectData.currentConstellation++;
					ProjectData.currentStage = 1;
					
					// A constellation still exists after the overflow, so the bonus game is
					// offered; otherwise progress stays past the end and the view shows the final
					// stage with the to-be-continued popup.
					if(consteletion.Length >= ProjectData.currentConstellation){
						//clear consteletion
						if(ProjectData.currentConstellation <= consteletion.Length && ProjectData.currentStage <= consteletion[ProjectData.currentConstellation-1].amountStage){
							IGAWBootstrap.IGWManager.AdbrixChapterClear(beforeConstellation);
							
							ReadyBonusGame();
						}
					}else{
						//stay same number(to be continued)
						ProjectData.selectConstellation = consteletion.Length;
						ProjectData.selectStage = consteletion[ProjectData.selectConstellation-1].amountStage;
						
						IGAWBootstrap.IGWManager.AdbrixChapterClear(beforeConstellation);
						
						PopupOpenToBeContinued();
					}
					
				}
				
				// The advanced progress is persisted right away.
				PlayerPrefs.SetInt("currentConstellation",ProjectData.currentConstellation);
				PlayerPrefs.SetInt("currentStage",ProjectData.currentStage);
				
				/*
				게임 클리어시 최고점수를 서버에 저장
				*/
				gpgManager.SendMessage("ReportAllScore",1,SendMessageOptions.DontRequireReceiver);
			}
			// Set on any return from a start, cleared or not, so the next UiCurrentStage animates
			// the fighter from the previous stage.
			playOnceFighterUI = true;
		break;
		case 2:
		//after clear level 'GameRetry'
			if(ProjectData.gameClear){
				if(ProjectData.beforeScore == 99999999){
					string recordDisplay = "STAGE " + ProjectData.selectConstellation.ToString() + "-" + ProjectData.selectStage.ToString();
					popupNewRecord.transform.Find("description").gameObject.GetComponent<UILabel>().text = recordDisplay;
					PopupOpenNewRecord();
				}
				
				gpgManager.SendMessage("ReportAllScore",2,SendMessageOptions.DontRequireReceiver);
			}
			// Delayed so that CreateStage has already built stageInfo, which
			// DisplayChallengedStage indexes.
			Invoke("DisplayChallengedStage",0.2f);
		break;
		case 3:
		//bonus game (success)
		//nothing
		break;
		case (int)GAME_STATUS.ENDLELSS:
		//after clear level 'Infinity Mode'
			if(ProjectData.newRecordInfinity){
				gpgManager.SendMessage("ReportAllScore",4,SendMessageOptions.DontRequireReceiver);
				
				popupNewRecord.transform.Find("description").gameObject.GetComponent<UILabel>().text = "INFINITY MODE";
				PopupOpenNewRecord();
			}
		break;
		default:
		break;
		}
		
		// These flags are one-shot results of the last game and are cleared, so a later reload of
		// this scene does not replay them.
		ProjectData.currentStatus = 0;
		ProjectData.gameClear = false;
		ProjectData.rewardAd = false;
		ProjectData.newRecordInfinity = false;
	}
	void DisplayChallengedStage(){
		markChallengedStage.SetActive(true);
		// Places the mark on the selected stage's label; stageInfo must already be built for the
		// selected constellation.
		markChallengedStage.transform.localPosition = stageInfo[ProjectData.selectStage - 1].transform.localPosition;
	}
	
	/*
	page 표시자 표시
	*/
	void CreateStage(){
		// Marks are spread across 70% of the reference width. With 5 constellations, the interval
		// is 1080 * 0.7 / 5 = 151.2.
		_pageMark = new GameObject[consteletion.Length];
		
		float pageMarkInterval = scWidth * 0.7f / _pageMark.Length;
		for(int i=0; i<consteletion.Length; i++){
			GameObject newStageConsteletion = Instantiate(consteletion[i].consteletionObject,Vector3.zero,Quaternion.identity);
			newStageConsteletion.transform.parent = thisTransform;
			// Each constellation sits 40 right and 100 below the previous one; toPosition below
			// shifts the group by the opposite amount, so the selected constellation lands at the
			// group's origin.
			newStageConsteletion.transform.localPosition = new Vector3(i * 40,i * -100,0);
			
			_pageMark[i] = Instantiate(pageMark);
			_pageMark[i].transform.parent = pageMarkGroup.transform;
			_pageMark[i].transform.localScale = new Vector3(1F , 1F, 1F);
			_pageMark[i].transform.localPosition = new Vector3(pageMarkInterval * i,0F,0F);
		}
		
		// Centres the row. With 5 marks spanning 4 * 151.2 = 604.8, the group moves left by 302.4.
		float pageMarkMove = ((consteletion.Length-1) * pageMarkInterval) * -0.5f;
		pageMarkGroup.transform.localPosition = new Vector3(pageMarkMove , pageMarkGroup.transform.localPosition.y , 0F);
		
		UpdatePageMark();
		
		// Sets the position directly on first build, so no slide or fade runs; SetStage can
		// project the stage positions at once.
		toPosition = new Vector3((ProjectData.selectConstellation - 1) * -40,(ProjectData.selectConstellation - 1) * 100,0);
		thisTransform.position = toPosition;
		
		SetStage();
	}
	void SetStage(){		
		// Page title is the second '_'-separated part of the prefab name, so the name needs at
		// least one '_'.
		string[] nameParts = consteletion[ProjectData.selectConstellation-1].consteletionObject.name.Split('_');
		labelConsteletionName.text = nameParts[1];
		
		// Arrays are resized to the selected constellation's stage count on every build.
		stageObject = new GameObject[consteletion[ProjectData.selectConstellation - 1].amountStage];
		stageInfo = new GameObject[consteletion[ProjectData.selectConstellation - 1].amountStage];
		for(int i=0; i<consteletion[ProjectData.selectConstellation - 1].amountStage; i++){
			string parseStage = "stage" + (i + 1);
			// Looks up stages by the child names "stage1", "stage2" and so on inside the
			// constellation prefab.
			stageObject[i] = consteletion[ProjectData.selectConstellation - 1].consteletionObject.transform.Find(parseStage).gameObject;
			

			stageInfo[i] = Instantiate(stageInfoUi,Vector3.zero,Quaternion.identity);
			stageInfo[i].transform.parent = stageGroup.transform;
			stageInfo[i].transform.localScale = Vector3.one;
			
			Vector3 objectScreenPos = Camera.main.WorldToScreenPoint(stageObject[i].transform.position);
			// Labels are pinned over the stages' current screen positions, which is why SetStage
			// waits for the page slide to settle.
			stageInfo[i].transform.localPosition = CorrectScreenPos(objectScreenPos);
			
			string recordDisplay = "STAGE " + ProjectData.selectConstellation.ToString() + "-" + (i + 1).ToString();
			stageInfo[i].transform.Find("stageName").gameObject.GetComponent<UILabel>().text = recordDisplay;
			
			string rewardType = "gem";
			string rewardAmount = string.Empty;
			// An empty reward array falls back to a gem type with no amount text; otherwise entry
			// i must exist for each stage and contain an '&'.
			if(consteletion[ProjectData.selectConstellation-1].reward.Length > 0){
				string[] reward = consteletion[ProjectData.selectConstellation-1].reward[i].Split('&');
				rewardType = reward[0];
				rewardAmount = reward[1];
			}
			// A saved record is "&"-separated: 0 play date, 1 score, 2 to 4 the three star flags,
			// 5 reward status, 6 destroy ratio as text. Stages without a record keep the default
			// label.
			if(PlayerPrefs.HasKey(recordDisplay)){
				string[] stageRecord = PlayerPrefs.GetString(recordDisplay).Split('&');
				string destroyRatio = stageRecord[6];
				int score = Convert.ToInt32(stageRecord[1]);
				int rewardOption = Convert.ToInt16(stageRecord[5]);
			
				//destroy ratio
				stageInfo[i].transform.Find("destroyRatio").gameObject.SetActive(true);
				stageInfo[i].transform.Find("destroyRatio").gameObject.GetComponent<UILabel>().text = destroyRatio + "%";
				// Compared as text, so only the exact string "100.0" gets the perfect colour.
				if(destroyRatio == "100.0"){
					stageInfo[i].transform.Find("destroyRatio").gameObject.GetComponent<UILabel>().color = destroyPerfectColor;
				}else{
					stageInfo[i].transform.Find("destroyRatio").gameObject.GetComponent<UILabel>().color = destroyLabelColor;
				}
				//clear mark
				stageInfo[i].transform.Find("clearMark").gameObject.SetActive(true);
				// Record fields 2, 3 and 4 map to the sprites rank1, rank2 and rank3; a positive
				// flag turns that rank white.
				for(int j=2; j<5; j++){
					string parseRank = "rank" + (j - 1);
					stageInfo[i].transform.Find(parseRank).gameObject.SetActive(true);
					if(Convert.ToInt16(stageRecord[j]) > 0){
						stageInfo[i].transform.Find(parseRank).gameObject.GetComponent<UISprite>().color = Color.white;
					}
				}
				
				//reward option
				//reward
				stageInfo[i].transform.Find(rewardType).gameObject.SetActive(false);
				// Field 5 is the reward status. 0 shows the reward greyed
				// out with a glow, 1 offers the claim button, and 2 hides the reward.
				if(rewardOption == 0){
					//알별1개임
					stageInfo[i].transform.Find(rewardType).gameObject.SetActive(true);
					// Status 0 shifts the icon right to sit alone; status 1 shifts it left to make
					// room for the amount and claim button.
					stageInfo[i].transform.Find(rewardType).gameObject.transform.localPosition = new Vector3(62,0,0);
					stageInfo[i].transform.Find(rewardType).gameObject.GetComponent<UISprite>().color = rewardDisableColor;
					stageInfo[i].transform.Find("glow").gameObject.SetActive(true);
				}else if(rewardOption == 1){
					//알별3개임
					stageInfo[i].transform.Find(rewardType).gameObject.SetActive(true);
					stageInfo[i].transform.Find(rewardType).gameObject.transform.localPosition = new Vector3(-38,0,0);
					stageInfo[i].transform.Find("buttonGetReward").gameObject.SetActive(true);
					stageInfo[i].transform.Find("rewardAmount").gameObject.SetActive(true);
					stageInfo[i].transform.Find("rewardAmount").gameObject.GetComponent<UILabel>().text = rewardAmount;
					// Lets the label send the claim back to this object; SetStageNo gives it the
					// zero-based stage index, which GetRewardForStar receives.
					stageInfo[i].GetComponent<StageInfo>().stageManager = this.gameObject;
					stageInfo[i].SendMessage("SetStageNo",i,SendMessageOptions.DontRequireReceiver);
				}
			}//record
		}//amount stage
		// Runs after every stage label exists, because UiCurrentStage indexes stageInfo by the
		// current stage.
		UiCurrentStage();
		
		SetRewardConstellation();
		
		buttonSelectStage.SetActive(true);
		
		// Unlocks input and hides the blocker that the page-change methods raised, then ends the
		// fade in Update.
		ControlPopupCollider(false,0f);
		
		changePage = false;
	}//set stage
	void UiCurrentStage(){
		// When another page is shown, the fighter marker is replaced by an arrow at the screen
		// edge pointing toward the player's current constellation.
		if(ProjectData.selectConstellation != ProjectData.currentConstellation){
			stageSelectionUi.SetActive(false);
			stageSelectionFighter.SetActive(false);
			if(ProjectData.selectConstellation > ProjectData.currentConstellation){
				whereFighter.SetActive(true);
				whereFighter.transform.localPosition = new Vector3(-438,0,0);
				whereFighter.transform.Find("leftArrow").gameObject.SetActive(true);
				whereFighter.transform.Find("rightArrow").gameObject.SetActive(false);
			}else if(ProjectData.selectConstellation < ProjectData.currentConstellation){
				whereFighter.SetActive(true);
				whereFighter.transform.localPosition = new Vector3(438,0,0);
				whereFighter.transform.Find("leftArrow").gameObject.SetActive(false);
				whereFighter.transform.Find("rightArrow").gameObject.SetActive(true);
			}
		}else{
			stageSelectionUi.SetActive(true);
			// Requires currentStage to be between 1 and this constellation's stage count, or the
			// index is out of range.
			stageSelectionUi.transform.localPosition = stageInfo[ProjectData.currentStage - 1].transform.localPosition;
			
			stageSelectionFighter.SetActive(true);
			whereFighter.SetActive(false);
			
			// One-time entry animation after a game: start on the previous stage and let Update
			// fly to the current one.
			if(ProjectData.currentStage > 1 && playOnceFighterUI == true){
				stageSelectionFighter.transform.localPosition = stageInfo[ProjectData.currentStage - 2].transform.localPosition;
				playOnceFighterUI = false;
			}else{
				stageSelectionFighter.transform.localPosition = stageInfo[ProjectData.currentStage - 1].transform.localPosition;
			}
			
			selectionFighterToPos = stageSelectionUi.transform.localPosition;
			Vector3 dest = selectionFighterToPos - stageSelectionFighter.transform.localPosition;
			// Turns the fighter around the z axis only, so its up vector points toward the target.
			stageSelectionFighter.transform.localRotation = Quaternion.Euler (0, 0, Quaternion.FromToRotation (stageSelectionFighter.transform.up, dest).eulerAngles.z);
		}
		
		// While the bonus popup is up, the fighter is drawn 360 units below its target so that
		// Update glides it upward.
		if(popupBonusGame.activeSelf){
			stageSelectionUi.SetActive(true);
			stageSelectionFighter.SetActive(true);
			stageSelectionFighter.transform.localPosition = new Vector3(selectionFighterToPos.x , selectionFighterToPos.y - 360f, selectionFighterToPos.z);
		}
	}
	
	void SetRewardConstellation() {
		MD5 md5 = new MD5CryptoServiceProvider();
	    byte[] key = md5.ComputeHash(Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));
	     
		int parseConstellation = ProjectData.selectConstellation - 1;
    	string keyName = "rc" +  parseConstellation.ToString();
		// The claimed flag is read through SecurityPlayerPrefs with a key derived from an MD5
		// hash, under the name "rc" followed by the zero-based constellation index.
		string claimedFlag = SecurityPlayerPrefs.GetString(keyName,key);
		
		string[] nameParts = consteletion[parseConstellation].consteletionObject.name.Split('_');
		
		int star = 0;
		// Counts one star per positive flag in record fields 2 to 4; stages without a record add
		// nothing, and the maximum is amountStage * 3.
		for(int i=0; i<consteletion[parseConstellation].amountStage; i++){
			string recordDisplay = "STAGE " + (parseConstellation + 1).ToString() + "-" + (i + 1).ToString();
			if(PlayerPrefs.HasKey(recordDisplay)){
				string[] stageRecord = PlayerPrefs.GetString(recordDisplay).Split('&');
				if(Convert.ToInt16(stageRecord[2]) > 0){
					star += 1;
				}
				if(Convert.ToInt16(stageRecord[3]) > 0){
					star += 1;
				}
				if(Convert.ToInt16(stageRecord[4]) > 0){
					star += 1;
				}
			}
			// Message format is "title&stars&maxStars&claimedFlag"; for 10 stages with 17 stars,
			// it reads "title&17&30&flag".
			string constellationRewardInfo = nameParts[1] + "&" + star.ToString() + "&" + (consteletion[parseConstellation].amountStage * 3).ToString() + "&" + claimedFlag;
			rewardManager.SendMessage("SetConstellationReward",constellationRewardInfo,SendMessageOptions.DontRequireReceiver);
		}		
	}
	
	/*
	page control
	*/
	//next
	public void NextPage(){
		// Does nothing on the last page.
		if(ProjectData.selectConstellation < consteletion.Length){
			previoisClick = false;
			changePage = true;
			labelConsteletionName.text = null;
			
			buttonSelectStage.SetActive(false);
			// Labels must be destroyed while selectConstellation still names the old page, since
			// the loop bound is that page's stage count.
			for(int i=0; i<consteletion[ProjectData.selectConstellation-1].amountStage; i++){
				Destroy(stageInfo[i]);
			}
			
			ProjectData.selectConstellation++;
			
			string[] nameParts = consteletion[ProjectData.selectConstellation-1].consteletionObject.name.Split('_');
			labelConsteletionName.text = nameParts[1];
			
			// Pre-selects the progress stage on the player's current page, and stage 1 elsewhere.
			if(ProjectData.selectConstellation == ProjectData.currentConstellation){
				ProjectData.selectStage = ProjectData.currentStage;
			}else{
				ProjectData.selectStage = 1;
			}
			
			// The new target for Update's slide; y grows by 100 per page, matching the offsets set
			// in CreateStage.
			toPosition = new Vector3((ProjectData.selectConstellation - 1) * -40,(ProjectData.selectConstellation - 1) * 100,0);
			
			// Blocks input during the slide; SetStage unlocks it when the labels are rebuilt.
			ControlPopupCollider(true,0.05f);
			
			stageSelectionUi.SetActive(false);
			stageSelectionFighter.SetActive(false);
			
			ChangeBGTexture();
			
			// One second of the slide leaves the page close enough to the target for the labels to
			// be projected.
			Invoke("SetStage",1f);
			
			UpdatePageMark();
			
			SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl","selectConstellation",SendMessageOptions.DontRequireReceiver);
		}
	}	
	//previous
	public void PreviousPage(){
		// Does nothing on the first page.
		if(ProjectData.selectConstellation > 1){
			previoisClick = true;
			changePage = true;
			labelConsteletionName.text = null;
			
			buttonSelectStage.SetActive(false);
			for(int i=0; i<consteletion[ProjectData.selectConstellation-1].amountStage; i++){
				Destroy(stageInfo[i]);
			}
			
			ProjectData.selectStage = 1;
			ProjectData.selectConstellation--;
			
			string[] nameParts = consteletion[ProjectData.selectConstellation-1].consteletionObject.name.Split('_');
			labelConsteletionName.text = nameParts[1];
			
			toPosition = new Vector3((ProjectData.selectConstellation - 1) * -40,(ProjectData.selectConstellation - 1) * 100,0);
			
			ControlPopupCollider(true,0.05f);
			
			stageSelectionUi.SetActive(false);
			stageSelectionFighter.SetActive(false);
			
			ChangeBGTexture();
			
			Invoke("SetStage",1f);
			
			UpdatePageMark();
			
			SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl","selectConstellation",SendMessageOptions.DontRequireReceiver);
		}
	}	
	//current
	//if you retry and back, go current stage
	public void GotoCurrentStage(){
		previoisClick = false;
		changePage = true;
		labelConsteletionName.text = null;
		
		buttonSelectStage.SetActive(false);
		for(int i=0; i<consteletion[ProjectData.selectConstellation-1].amountStage; i++){
			Destroy(stageInfo[i]);
		}
		
		// Jumps straight to the player's progress page, which may be several pages away; the slide
		// and fade still take about one second.
		ProjectData.selectConstellation = ProjectData.currentConstellation;
		
		string[] nameParts = consteletion[ProjectData.selectConstellation-1].consteletionObject.name.Split('_');
		labelConsteletionName.text = nameParts[1];
		
		// Always true after the assignment above, so the progress stage is always selected here.
		if(ProjectData.selectConstellation == ProjectData.currentConstellation){
			ProjectData.selectStage = ProjectData.currentStage;
		}else{
			ProjectData.selectStage = 1;
		}
		
		toPosition = new Vector3((ProjectData.selectConstellation - 1) * -40,(ProjectData.selectConstellation - 1) * 100,0);
		
		ControlPopupCollider(true,0.05f);
		
		stageSelectionUi.SetActive(false);
		stageSelectionFighter.SetActive(false);
		
		ChangeBGTexture();
		
		Invoke("SetStage",1f);
		
		UpdatePageMark();
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl","selectConstellation",SendMessageOptions.DontRequireReceiver);
	}
	
	void UpdatePageMark () {
		// Dims every dot, then whitens the selected one.
		for(int i=0; i<_pageMark.Length; i++){
			_pageMark[i].GetComponent<UISprite>().color = colorPageMark;
		}
		
		_pageMark[ProjectData.selectConstellation - 1].GetComponent<UISprite>().color = Color.white;
		
		// Page 1 disables Previous, the last page disables Next, and pages in between enable both.
		if(ProjectData.selectConstellation < 2){
			buttonNextPage.isEnabled = true;
			buttonPreviousPage.isEnabled = false;
		}else if(ProjectData.selectConstellation >= consteletion.Length){
			buttonNextPage.isEnabled = false;
			buttonPreviousPage.isEnabled = true;
		}else{
			buttonNextPage.isEnabled = true;
			buttonPreviousPage.isEnabled = true;
		}
	}
	
	void ChangeBGTexture(){
		// Odd pages load their texture into the first panel and hide the second; even pages load
		// it into the second panel at full alpha. Update's fade then blends between the two.
		if(ProjectData.selectConstellation % 2 == 0){
			selectFirstPanel = false;
		}else{
			selectFirstPanel = true;
		}
		
		if(selectFirstPanel){
			rendPanelFirst.material.mainTexture = consteletion[ProjectData.selectConstellation - 1].backgroundImage; 
			rendPanelSecond.material.color = new Color(0.5F, 0.5F, 0.5F, 0f); 
		}else{
			rendPanelSecond.material.mainTexture = consteletion[ProjectData.selectConstellation - 1].backgroundImage; 
			rendPanelSecond.material.color = new Color(0.5F, 0.5F, 0.5F, 1f); 
		}
	}

	
	//as close as possible to where you clicked is called
	public void SelectStage(){
		int sel = -1;
		Vector3 offset ;
		float distance;
		
		Vector3 screenClickPos = new Vector3(fp.x,fp.y,0f);
		Vector3 localClickPos = CorrectScreenPos(screenClickPos);
		
		// Hit-tests the tap against every stage label within 80 units; the loop keeps overwriting
		// sel, so when several overlap, the highest index wins.
		for(int i=0; i<consteletion[ProjectData.selectConstellation - 1].amountStage; i++){
			offset = stageInfo[i].transform.localPosition - localClickPos;
			distance = offset.magnitude;
			
			if(distance < 80){
				sel = i;
			}
		}
		
		/*
		장성 표시 구간이면 팝업 오픈
		*/
		if(sel >= 0){
			// Stores the 1-based stage, while the popup receives the zero-based index.
			ProjectData.selectStage = sel + 1;
			PopupDetailStage(sel);
		}
		
		sel = -1;
	}
	
	void PopupDetailStage(int sel){
		// Ignored while another popup holds the input lock.
		if(!ProjectData.buttonClick){
			return;
		}
		
		/*
		detail info file
		*/
		popupDetailStage.SetActive(true);
		// The popup tweens out of the tapped stage's label position.
		popupDetailStage.GetComponent<TweenPosition>().from = stageInfo[sel].transform.localPosition; 
		
		string stageName = "STAGE " + ProjectData.selectConstellation.ToString() + "-" + (sel + 1).ToString();
		
		string rewardType = "gem";
		int rewardAmount = 30;
		//check reward
		if(consteletion[ProjectData.selectConstellation-1].reward.Length > 0){
			string[] reward = consteletion[ProjectData.selectConstellation-1].reward[sel].Split('&');
			rewardType = reward[0];
			rewardAmount = Convert.ToInt32(reward[1]);
		}
		popupDetailStage.SendMessage("SetRewardType",rewardType);
		popupDetailStage.SendMessage("SetRewardAmount",rewardAmount);
		
		//default
		popupDetailStage.transform.Find("ButtonStartGame").gameObject.SetActive(false);
		popupDetailStage.transform.Find("ButtonRetryGame").gameObject.SetActive(false);
		
		// A saved record fills the popup from the same fields SetStage reads.
		if(PlayerPrefs.HasKey(stageName)){
			string[] stageRecord = PlayerPrefs.GetString(stageName).Split('&');
			string playDate = stageRecord[0];
			int score = Convert.ToInt32(stageRecord[1]);
			int starA = Convert.ToInt16(stageRecord[2]);
			int starB = Convert.ToInt16(stageRecord[3]);
			int starC = Convert.ToInt16(stageRecord[4]);
			int rewardOption = Convert.ToInt16(stageRecord[5]);
			string destroyRatio = stageRecord[6];
			
			popupDetailStage.SendMessage("SetDestroyRatio",destroyRatio);
			if(destroyRatio == "100.0"){
				popupDetailStage.transform.Find("LabelRatioDestroy").gameObject.GetComponent<UILabel>().color = destroyPerfectColor;
			}else{
				popupDetailStage.transform.Find("LabelRatioDestroy").gameObject.GetComponent<UILabel>().color = destroyLabelColor;
			}
	
			popupDetailStage.SendMessage("SetStageNo",sel);
			popupDetailStage.SendMessage("SetStageName",stageName);
			popupDetailStage.SendMessage("SetPlayDate",playDate);
			popupDetailStage.SendMessage("SetScore",score);
			popupDetailStage.SendMessage("SetStarA",starA);
			popupDetailStage.SendMessage("SetStarB",starB);
			popupDetailStage.SendMessage("SetStarC",starC);
			popupDetailStage.SendMessage("SetRewardStatus",rewardOption);
			
			// Only the player's progress stage offers Start; any other stage with a record offers
			// Retry.
			if(ProjectData.selectConstellation == ProjectData.currentConstellation && ProjectData.selectStage == ProjectData.currentStage){
				popupDetailStage.transform.Find("ButtonStartGame").gameObject.SetActive(true);
				popupDetailStage.transform.Find("ButtonStartGame").gameObject.GetComponent<UIButton>().isEnabled = true;
				popupDetailStage.transform.Find("ButtonRetryGame").gameObject.SetActive(false);
			}else{
				popupDetailStage.transform.Find("ButtonStartGame").gameObject.SetActive(false);
				popupDetailStage.transform.Find("ButtonRetryGame").gameObject.SetActive(true);
			}
			
			// Saves the previous best so the game scene can compare against it; stages without a
			// record reset these to zero or empty.
			ProjectData.beforeScore = Convert.ToUInt32(score);
			ProjectData.beforeStar = starA + starB + starC;
			ProjectData.beforeDestroyRatio = destroyRatio;
		}else{
			// With no record, the progress stage is playable, while other stages show a disabled
			// Start.
			if(ProjectData.selectConstellation == ProjectData.currentConstellation && ProjectData.selectStage == ProjectData.currentStage){
				popupDetailStage.SendMessage("SetStageName",stageName);
				
				popupDetailStage.transform.Find("ButtonStartGame").gameObject.SetActive(true);
				popupDetailStage.transform.Find("ButtonStartGame").gameObject.GetComponent<UIButton>().isEnabled = true;
				popupDetailStage.transform.Find("ButtonRetryGame").gameObject.SetActive(false);
			}else{
				popupDetailStage.transform.Find("ButtonStartGame").gameObject.SetActive(true);
				popupDetailStage.transform.Find("ButtonStartGame").gameObject.GetComponent<UIButton>().isEnabled = false;
			}
			// -1 tells the popup there is no reward status for an unplayed stage.
			popupDetailStage.SendMessage("SetRewardStatus",-1);
			
			ProjectData.beforeScore = 0;
			ProjectData.beforeStar = 0;
			ProjectData.beforeDestroyRatio = string.Empty;
		}
		
		popupDetailStage.SendMessage("ReplayTween",SendMessageOptions.DontRequireReceiver);
		// Partial dimming and input lock; ClosePopupDetailStage releases both.
		ControlPopupCollider(true,0.4f);
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup","selectStage",SendMessageOptions.DontRequireReceiver);
	}
	public void ClosePopupDetailStage(){
		popupDetailStage.SendMessage("ReverseTween",SendMessageOptions.DontRequireReceiver);
		ControlPopupCollider(false,0f);
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup","closeSelectStage",SendMessageOptions.DontRequireReceiver);
	}
	/*
	detail info reward
	*/
	void GetRewardForStar(int stageNo){
		// stageNo is zero-based, as passed from the stage label; the stage must have a saved
		// record to pay out.
		string stageName = "STAGE " + ProjectData.selectConstellation.ToString() + "-" + (stageNo + 1).ToString();
		if(PlayerPrefs.HasKey(stageName)){
			string rewardType = "gem";
			string rewardAmount = "30";
			if(consteletion[ProjectData.selectConstellation-1].reward.Length > 0){
				string[] reward = consteletion[ProjectData.selectConstellation-1].reward[stageNo].Split('&');
				rewardType = reward[0];
				rewardAmount = reward[1];
			}
			string rewardInfo = rewardType + "&" + rewardAmount;
			rewardManager.SendMessage("GetRewardForStar",rewardInfo,SendMessageOptions.DontRequireReceiver);
			
			string[] stageRecord = PlayerPrefs.GetString(stageName).Split('&');
			// Rewrites the record with field 5 set to "2", which SetStage treats as claimed and
			// hides on later builds.
			string afterRecordInfo = stageRecord[0] + "&" + stageRecord[1] + "&" + stageRecord[2] + "&" + stageRecord[3] + "&" + stageRecord[4] + "&" + "2" + "&" + stageRecord[6];
			PlayerPrefs.SetString(stageName,afterRecordInfo);
			
			// Hides the claim UI immediately, so the label matches the new status without a
			// rebuild.
			stageInfo[stageNo].transform.Find(rewardType).gameObject.SetActive(false);
			stageInfo[stageNo].transform.Find("glow").gameObject.SetActive(false);
			stageInfo[stageNo].transform.Find("buttonGetReward").gameObject.SetActive(false);
			stageInfo[stageNo].transform.Find("rewardAmount").gameObject.SetActive(false);
		}
	}
	
	
	//===== cash mob =====
	void CheckCashMob(){
		cashMobUi.SetActive(false);
		
		MD5 md5 = new MD5CryptoServiceProvider();
	    byte[] key = md5.ComputeHash(Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));
	    // Stores the status value through SecurityPlayerPrefs with a key derived from an MD5 hash.
	    SecurityPlayerPrefs.SetString("statusForCashMob",ProjectData.statusCashMob.ToString(),key);
		
		// Status 0 shows the marker, -1 pays the reward and resets, and -2 resets only; any other
		// value leaves the marker hidden.
		switch(ProjectData.statusCashMob){
			case 0:
				if(ProjectData.cashMobConstellationNo == 0 || ProjectData.cashMobStageNo == 0){
					// The integer Random.Range excludes its maximum. With currentConstellation 3
					// this picks 1, 2 or 3, and the stage is picked the same way. Past the last
					// constellation, the pick stays within the array.
					ProjectData.cashMobConstellationNo = UnityEngine.Random.Range(1, System.Math.Min(ProjectData.currentConstellation, consteletion.Length) + 1);
					ProjectData.cashMobStageNo = UnityEngine.Random.Range(1, consteletion[ProjectData.cashMobConstellationNo - 1].amountStage + 1);
						
					PlayerPrefs.SetInt("constellationNoForCashMob",ProjectData.cashMobConstellationNo);
					PlayerPrefs.SetInt("stageNoForCashMob",ProjectData.cashMobStageNo);
				}
				
				cashMobUi.SetActive(true);
				
				// Repositions the marker every 1.2 seconds to follow page changes.
				InvokeRepeating("RefleshCashMobUI",0.1f ,1.2f);
			break;
			case -1:
				rewardManager.SendMessage("RewardCashMob");
				
				ResetCashMob();
			break;
			case -2:
				ResetCashMob();
			break;
		}
	}
	
	void ResetCashMob(){
		MD5 md5 = new MD5CryptoServiceProvider();
	    byte[] key = md5.ComputeHash(Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));
		
		//폭탄 나오는 확률설정
		ProjectData.statusCashMob = ProjectData.intervalCashMob;
		SecurityPlayerPrefs.SetString("statusForCashMob",ProjectData.statusCashMob.ToString(),key);
			
		ProjectData.cashMobConstellationNo = 0;
		ProjectData.cashMobStageNo = 0;
		
		PlayerPrefs.SetInt("constellationNoForCashMob",ProjectData.cashMobConstellationNo);
		PlayerPrefs.SetInt("stageNoForCashMob",ProjectData.cashMobStageNo);
	}
	
	void RefleshCashMobUI(){
		// On another page the marker sits at the left or right edge with an arrow and a jump
		// button; on the same page it is pinned over the target stage.
		if(ProjectData.cashMobConstellationNo < ProjectData.selectConstellation){
			cashMobUi.transform.localPosition = new Vector3(-430,170,0);
			cashMobUi.transform.Find("leftArrow").gameObject.SetActive(true);
			cashMobUi.transform.Find("rightArrow").gameObject.SetActive(false);
			cashMobUi.transform.Find("buttonGotoCashMob").gameObject.SetActive(true);
		}else if(ProjectData.cashMobConstellationNo > ProjectData.selectConstellation){
			cashMobUi.transform.localPosition = new Vector3(430,170,0);
			cashMobUi.transform.Find("leftArrow").gameObject.SetActive(false);
			cashMobUi.transform.Find("rightArrow").gameObject.SetActive(true);
			cashMobUi.transform.Find("buttonGotoCashMob").gameObject.SetActive(true);
		}else{
			string parseStage = "stage" + ProjectData.cashMobStageNo.ToString();
			// Needs cashMobStageNo within that constellation's stage count, as CheckCashMob
			// guarantees when it picks one.
			GameObject targetStage = consteletion[ProjectData.cashMobConstellationNo - 1].consteletionObject.transform.Find(parseStage).gameObject;

			Vector3 objectScreenPos = Camera.main.WorldToScreenPoint(targetStage.transform.position);
			cashMobUi.transform.localPosition = CorrectScreenPos(objectScreenPos);
			cashMobUi.transform.Find("leftArrow").gameObject.SetActive(false);
			cashMobUi.transform.Find("rightArrow").gameObject.SetActive(false);
			cashMobUi.transform.Find("buttonGotoCashMob").gameObject.SetActive(false);
		}
	}
	
	public void GotoCashMobPage(){
		previoisClick = false;
		changePage = true;
		labelConsteletionName.text = null;
		
		buttonSelectStage.SetActive(false);
		for(int i=0; i<consteletion[ProjectData.selectConstellation-1].amountStage; i++){
			Destroy(stageInfo[i]);
		}
		
		// Jumps to the page holding the marker, using the same destroy, slide and rebuild sequence
		// as the other page changes.
		ProjectData.selectConstellation = ProjectData.cashMobConstellationNo;
		
		string[] nameParts = consteletion[ProjectData.selectConstellation-1].consteletionObject.name.Split('_');
		
		labelConsteletionName.text = nameParts[1];
		
		if(ProjectData.selectConstellation == ProjectData.currentConstellation){
			ProjectData.selectStage = ProjectData.currentStage;
		}else{
			ProjectData.selectStage = 1;
		}
		
		toPosition = new Vector3((ProjectData.selectConstellation - 1) * -40,(ProjectData.selectConstellation - 1) * 100,0);
		
		ControlPopupCollider(true,0.05f);
		
		stageSelectionUi.SetActive(false);
		stageSelectionFighter.SetActive(false);
		
		ChangeBGTexture();
		
		Invoke("SetStage",1f);
		
		UpdatePageMark();
	}
	
	/*
	metero reward video
	*/
	void CheckMeteorReward(){
		bool createMeteor = false;
		// The integer overload excludes the maximum, so 4 to 19 is passed to RewardManager, which
		// decides whether a meteor appears.
		int checkRandomCount = UnityEngine.Random.Range(4,20);
		
		createMeteor = rewardManager.GetComponent<RewardManager>().CheckMeteorReward(checkRandomCount);
		
		if(createMeteor){
			CreateMeteorReward();
		}
	}
	void CreateMeteorReward(){
		// The meteor appears at a random x between 3 and 13 in world space; Update then keeps its
		// tap button over it.
		float posX = UnityEngine.Random.Range(3f,13f);
		meteorForReward.transform.position = new Vector3(posX,-10f,16f);
		meteorForReward.SetActive(true);
		buttonForMeteorReward.SetActive(true);
	}
	public void PopupOpenMeteroReward(){
		Instantiate(effectExplosionMeteor,meteorForReward.transform.position,Quaternion.identity);
		
		meteorForReward.SetActive(false);
		buttonForMeteorReward.SetActive(false);
		popupMeteorReward.SetActive(true);
		popupMeteorReward.transform.Find("gem").gameObject.SetActive(false);
		popupMeteorReward.transform.Find("cash").gameObject.SetActive(false);
		
		// Values run from 0 to 101, so below 51 picks entry 0 about half the time (51/101);
		// otherwise entry 1 is picked.
		float getChance = UnityEngine.Random.Range(0f,101f);
		if(getChance < 51){
			meteorRewardType = rewardMeteor[0].rewardType;
			meteorRewardAmount = rewardMeteor[0].reward;
		}else{
			meteorRewardType = rewardMeteor[1].rewardType;
			meteorRewardAmount = rewardMeteor[1].reward;
		}
		popupMeteorReward.transform.Find(meteorRewardType).gameObject.SetActive(true);
		popupMeteorReward.transform.Find("amountReward").gameObject.GetComponent<UILabel>().text = "+" + meteorRewardAmount.ToString();
		
		popupMeteorReward.transform.Find("Button_rewardWithAd").gameObject.GetComponent<UIButton>().isEnabled = true;
		popupMeteorReward.transform.Find("Button_getReward").gameObject.GetComponent<UIButton>().isEnabled = true;
		
		popupMeteorReward.SendMessage("ReplayTween",SendMessageOptions.DontRequireReceiver);
		ControlPopupCollider(true,0.4f);
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundReward","meteor",SendMessageOptions.DontRequireReceiver);
	}
	public void GetMeteorReward(){
		// "type&amount&0"; the ad path sends double the amount with a final "1".
		string rewardInfo = meteorRewardType + "&" + meteorRewardAmount.ToString() + "&" + "0";
		rewardManager.SendMessage("GetReward",rewardInfo,SendMessageOptions.DontRequireReceiver);
		rewardManager.SendMessage("GetRewardEffect",popupMeteorReward.transform.localPosition,SendMessageOptions.DontRequireReceiver);
		
		PopupCloseMeteorReward();
	}
	public void GetMeteorRewardWithAd(){
		// The completion arrives later through CompleteVideoRewarded, which reads videoRewardType
		// to pay the meteor reward.
		videoRewardType = 2;
		AdMobManager.instanceAdmobManager.ShowRewardBasedVideoAd();
	}
	void PopupCloseMeteorReward(){
		// Disables both buttons before the close tween, so the popup cannot be claimed twice.
		popupMeteorReward.transform.Find("Button_rewardWithAd").gameObject.GetComponent<UIButton>().isEnabled = false;
		popupMeteorReward.transform.Find("Button_getReward").gameObject.GetComponent<UIButton>().isEnabled = false;
		
		popupMeteorReward.SendMessage("ReverseTween",SendMessageOptions.DontRequireReceiver);
		ControlPopupCollider(false,0f);
	}
	
	/*
	random reward
	*/
	public void PopupOpenGacha(){
		if(!ProjectData.buttonClick){
			return;
		}
		
		gachaManager.SetActive(true);
		
		popupGacha.SetActive(true);
		
		popupGacha.SendMessage("ReplayTween",SendMessageOptions.DontRequireReceiver);
		ControlPopupCollider(true,0.4f);
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup","openNormal");
	}
	public void PopupCloseGacha(){
		gachaManager.SetActive(false);
		
		popupGacha.SendMessage("ReverseTween",SendMessageOptions.DontRequireReceiver);
		ControlPopupCollider(false,0f);		
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup","closeNormal");
	}
	void ResetRandomRewardAd(){
		rewardManager.SendMessage("ResetRandomRewardAd");
	}
	/// <summary>
	/// A plain gacha claim pays at once and closes the popup; the ad variant waits for the video
	/// callbacks.
	/// </summary>
	void GetRandomReward(int _type){
		randomRewardType = _type;
		CompleteRandomReward();
		
		gachaManager.SetActive(false);
		
		popupGacha.SendMessage("ReverseTween",SendMessageOptions.DontRequireReceiver);
		ControlPopupCollider(false,0f);	
	}	
	void GetRandomRewardAd(int _type){
		randomRewardType = _type;
		
		videoRewardType = 1;
		AdMobManager.instanceAdmobManager.ShowRewardBasedVideoAd();
	}
	void CompleteRandomReward(){
		rewardManager.SendMessage("GetRandomReward",randomRewardType);
	}
	
	/*
	video reward
	*/
	void VideoRewardOpend(){
		// When the video opens, the popup that started it is closed, so the reward is paid only on
		// completion.
		if(videoRewardType == 1){
			
			gachaManager.SendMessage("DisableButton",SendMessageOptions.DontRequireReceiver);
			PopupCloseGacha();
		}else if(videoRewardType == 2){
			PopupCloseMeteorReward();
		}
	}
	void RewardVideoFailedToLoad(){
	}
	void CompleteVideoRewarded(){
		// Gacha pays its remembered type, and meteor pays double with a final "1".
		if(videoRewardType == 1){
			CompleteRandomReward();
		}else if(videoRewardType == 2){
			string rewardInfo = meteorRewardType + "&" + (meteorRewardAmount * 2).ToString() + "&" + "1";
			rewardManager.SendMessage("GetReward",rewardInfo,SendMessageOptions.DontRequireReceiver);
			rewardManager.SendMessage("GetRewardEffect",popupMeteorReward.transform.localPosition,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	//popupDetailStage -> ButtonStartGame
	//게임 시작(알고 있는 공간에서 시작)
	public void GameStart(){
		// Starts only when progress points at a real stage; past the last constellation, the
		// to-be-continued popup is shown instead.
		if(ProjectData.currentConstellation <= consteletion.Length && ProjectData.currentStage <= consteletion[ProjectData.currentConstellation - 1].amountStage){
			ProjectData.currentStatus = 1;
			
			ProjectData.selectConstellation = ProjectData.currentConstellation;
			ProjectData.selectStage = ProjectData.currentStage;
			
			// The status code set above is read by CheckStatus when the player returns to this
			// scene.
			popupDetailStage.transform.Find("panelFrame").gameObject.GetComponent<TweenAlpha>().enabled = true;
			GotoShop();
		}else{
			PopupOpenToBeContinued();
		}
	}
	//popupDetailStage -> ButtonRetryGame
	//이미 깬 스테이지에서 시작하는 것
	//게임 리트라이
	public void GameRetry(){
		// Retry keeps the selected stage and progress unchanged; on return, CheckStatus shows a
		// new record only for the beforeScore value it checks, and marks the stage.
		ProjectData.currentStatus = 2;
		popupDetailStage.transform.Find("panelFrame").gameObject.GetComponent<TweenAlpha>().enabled = true;
		
		GotoShop();
	}
	
	/*
	Bonus game 시작. 마지막 stage clear하고 호출됨
	*/
	void ReadyBonusGame(){
		// Called from CheckStatus before the page is built; UiCurrentStage later repositions the
		// fighter below the marker while this popup is active.
		popupBonusGame.SetActive(true);
		stageSelectionUi.SetActive(true);
		stageSelectionFighter.SetActive(true);
		bonusGameObject.SetActive(true);
		
		Vector3 objectScreenPos = Camera.main.WorldToScreenPoint(bonusGameObject.transform.position);
		stageSelectionUi.transform.localPosition = CorrectScreenPos(objectScreenPos);
		
		selectionFighterToPos = stageSelectionUi.transform.localPosition;
		
		ControlPopupCollider(true,0.4f);
	}
	public void BonusGameStart() {
		// The bonus game loads the game scene directly, with no shop step.
		ProjectData.currentStatus = 3;
		
		ProjectData.selectConstellation = ProjectData.currentConstellation;
		ProjectData.selectStage = ProjectData.currentStage;
		
		GotoInGame();
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundChangeScene","gameStart",SendMessageOptions.DontRequireReceiver);
	}
	
	/*
	인피니티 모드
	*/
	public void GameStartUnlimited(){
		// beforeScore is loaded with the infinity high score so the game scene compares the run
		// against it.
		ProjectData.currentStatus = (int)GAME_STATUS.ENDLELSS;
		ProjectData.beforeScore = ProjectData.highScoreInfinity;
		popupUnlimitedGame.transform.Find("panelFrame").gameObject.GetComponent<TweenAlpha>().enabled = true;
		
		GotoShop();
	}
	
	/*
	draw scene
	*/
	//shop
	void GotoShop(){
		// Closes the transition first and loads the scene after 0.4 seconds, so the animation can
		// play.
		transitionManager.SendMessage("popupClose",0f,SendMessageOptions.DontRequireReceiver);
		Invoke("GoShop",0.4f);
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundButton","startButton",SendMessageOptions.DontRequireReceiver);
	}
	void GoShop(){
		Application.LoadLevel("5_Shop");
	}
	
	//game
	void GotoInGame(){
		transitionManager.SendMessage("popupClose",0f,SendMessageOptions.DontRequireReceiver);
		Invoke("GoInGame",0.4f);
	}
	void GoInGame(){
		Application.LoadLevel("3_inGame");
		
		//game sound
		int soundNo = UnityEngine.Random.Range(0,SoundManager.instanceSoundManager.ambientMusicClip.Length);
		SoundManager.instanceSoundManager.ambientMusic.clip = SoundManager.instanceSoundManager.ambientMusicClip[soundNo];
		SoundManager.instanceSoundManager.PlayAmbientMusic();
	}
	
	//map
	public void GotoSpaceMap(){
		// Status 5 is stored for the return trip, and a full blocker with input lock covers the
		// half-second wait before the map loads.
		ProjectData.currentStatus = 5;
		
		popupCollider.transform.localPosition = Vector3.zero;
		ControlPopupCollider(true,1f);
		Invoke("GoSpaceMap",0.5f);
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundChangeScene","map",SendMessageOptions.DontRequireReceiver);
	}
	void GoSpaceMap() {
		Application.LoadLevel("4_SpaceMap");
	}
	
	//help
	void GotoHelp(){
		transitionManager.SendMessage("popupClose",0f,SendMessageOptions.DontRequireReceiver);
		// Waits 0.5 seconds for the transition before loading the help scene.
		Invoke("GoInHelp",0.5f);
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundButton","normal",SendMessageOptions.DontRequireReceiver);
	}
	void GoInHelp(){
		Application.LoadLevel("6_Help");
	}

	public void QuitApp(){
		Application.Quit();
	}

	
	
	
	/*
	popupUnlimited
	*/
	public void OpenPopupUnlimited(){
		if(!ProjectData.buttonClick){
			return;
		}
		
		popupUnlimitedGame.transform.Find("lbHighScore").gameObject.GetComponent<UILabel>().text = ProjectData.highScoreInfinity.ToString("n0");
		popupUnlimitedGame.transform.Find("lbLastChallengeDate").gameObject.GetComponent<UILabel>().text = ProjectData.dateInfinity;
		
		// Example: 125 seconds gives 2 minutes and 5 seconds, shown as "02:05".
		float getMin = Mathf.Floor (ProjectData.playTimeInfinity / 60);
	    float getSec = Mathf.RoundToInt(ProjectData.playTimeInfinity % 60);
		string getTimeInfinity = string.Format("{0:00}", getMin) + ":" + string.Format("{0:00}", getSec);
		popupUnlimitedGame.transform.Find("lbPlayTime").gameObject.GetComponent<UILabel>().text = getTimeInfinity;
		
		popupUnlimitedGame.SetActive(true);
		popupUnlimitedGame.SendMessage("ReplayTween",SendMessageOptions.DontRequireReceiver);
		ControlPopupCollider(true,0.4f);
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup","selectStage",SendMessageOptions.DontRequireReceiver);
	}
	public void ClosePopupUnlimited(){
		popupUnlimitedGame.SendMessage("ReverseTween",SendMessageOptions.DontRequireReceiver);
		ControlPopupCollider(false,0f);
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup","closeSelectStage",SendMessageOptions.DontRequireReceiver);
	}
	
	public void PopupOpenNewRecord(){
		popupNewRecord.SetActive(true);
		popupNewRecord.SendMessage("ReplayTween",SendMessageOptions.DontRequireReceiver);
	
		// Coroutine timing: the sound plays after 1 second and the close tween follows 0.4 seconds
		// later.
		StartCoroutine("PopupCloseNewRecord");
	}
	IEnumerator PopupCloseNewRecord(){
		yield return new WaitForSeconds(1f);
		SoundManager.instanceSoundManager.SendMessage("UiSoundReward","newRecord",SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(0.4f);
		popupNewRecord.SendMessage("ReverseTween",SendMessageOptions.DontRequireReceiver);
	}
	public void PopupOpenToBeContinued(){
		if(!ProjectData.buttonClick){
			return;
		}
		
		// Shares the input lock, so it stays up until PopupCloseToBeContinued.
		popupTobeContinued.SetActive(true);
		popupTobeContinued.SendMessage("ReplayTween",SendMessageOptions.DontRequireReceiver);
		ControlPopupCollider(true,0.4f);
	}
	public void PopupCloseToBeContinued(){
		popupTobeContinued.SendMessage("ReverseTween",SendMessageOptions.DontRequireReceiver);
		ControlPopupCollider(false,0f);
	}
	
	/*
	popupSetup
	*/
	public void PopupOpenSetup(){
		if(!ProjectData.buttonClick){
			return;
		}
		
		popupSetup.SetActive(true);
		popupSetup.SendMessage("ReplayTween",SendMessageOptions.DontRequireReceiver);
		// Settings, help, services and exit popups use a darker blocker at alpha 0.8 than the 0.4
		// used by stage popups.
		ControlPopupCollider(true,0.8f);
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup","openNormal",SendMessageOptions.DontRequireReceiver);
	}
	public void PopupCloseSetup(){
		popupSetup.SendMessage("ReverseTween",SendMessageOptions.DontRequireReceiver);
		ControlPopupCollider(false,0f);
		
		// Closes the credits too if they were left open, so they do not reappear with the next
		// settings popup.
		if(popupSetup.transform.Find("CreditsGroup").gameObject.activeSelf){
			popupSetup.transform.Find("CreditsGroup").gameObject.SendMessage("ReverseTween",SendMessageOptions.DontRequireReceiver);
		}
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup","closeNormal",SendMessageOptions.DontRequireReceiver);
	}
	
	/*
	popupSetup->credits
	*/
	public void PopupOpenCredits(){
		popupSetup.transform.Find("CreditsGroup").gameObject.SetActive(true);
		popupSetup.transform.Find("CreditsGroup").gameObject.SendMessage("ReplayTween",SendMessageOptions.DontRequireReceiver);
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundButton","normal",SendMessageOptions.DontRequireReceiver);
	}
	public void PopupCloseCredits(){
		popupSetup.transform.Find("CreditsGroup").gameObject.SendMessage("ReverseTween",SendMessageOptions.DontRequireReceiver);
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundButton","normal",SendMessageOptions.DontRequireReceiver);
	}
	
	/*
	popupHelp
	*/
	public void PopupOpenHelp(){
		if(!ProjectData.buttonClick){
			return;
		}
		
		popupHelp.SetActive(true);
		popupHelp.SendMessage("ReplayTween",SendMessageOptions.DontRequireReceiver);
		ControlPopupCollider(true,0.8f);
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup","openNormal",SendMessageOptions.DontRequireReceiver);
	}
	public void PopupCloseHelp(){
		popupHelp.SendMessage("ReverseTween",SendMessageOptions.DontRequireReceiver);
		ControlPopupCollider(false,0f);
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup","closeNormal",SendMessageOptions.DontRequireReceiver);
	}
	
	/*
	Play Game Services Popup
	*/
	public void PopupOpenPGS(){
		if(!ProjectData.buttonClick){
			return;
		}
		
		popupPGS.SetActive(true);
		popupPGS.SendMessage("ReplayTween",SendMessageOptions.DontRequireReceiver);
		ControlPopupCollider(true,0.8f);
		
		// Resets the services sub-popups and refreshes the saved-time display each time the popup
		// opens.
		gpgManager.SendMessage("ResetSubPopup");
		
		gpgManager.SendMessage("CheckSavedTime");
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup","openNormal",SendMessageOptions.DontRequireReceiver);
	}
	public void PopupClosePGS(){
		//작동중이면 창을 닫지 못하게
		if(!gpgManager.GetComponent<GPGManager>().popupWaiting.activeSelf){
			popupPGS.SendMessage("ReverseTween",SendMessageOptions.DontRequireReceiver);
			ControlPopupCollider(false,0f);
			gpgManager.SendMessage("ResetSubPopup");
			
			SoundManager.instanceSoundManager.SendMessage("UiSoundPopup","closeNormal",SendMessageOptions.DontRequireReceiver);
		}
	}
	void PopupClosePgsCaution(){
		gpgManager.SendMessage("ClosePopupWarning");
	}
	
	/*
	popupAmountCash
	*/
	void PopupOpenAmountCash(){
		popupAmountCash.SetActive(true);
		popupAmountCash.SendMessage("ReplayTween",SendMessageOptions.DontRequireReceiver);
	}
	void PopupCloseAmountCash(){
		popupAmountCash.SendMessage("ReverseTween",SendMessageOptions.DontRequireReceiver);
	}
	void DisplayPopupAmountCash(){
		// Ignored while already shown; otherwise it auto-closes after 2 seconds.
		if(!popupAmountCash.activeSelf){
			popupAmountCash.SetActive(true);
			popupAmountCash.SendMessage("ReplayTween",SendMessageOptions.DontRequireReceiver);
		
			Invoke("PopupCloseAmountCash",2f);
		}
	}
	
	/*
	popupExit
	*/
	public void PopupOpenExit(){
		if(!ProjectData.buttonClick){
			return;
		}
		
		popupExit.SetActive(true);
		popupExit.SendMessage("ReplayTween",SendMessageOptions.DontRequireReceiver);
		ControlPopupCollider(true,0.8f);
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup","closeNormal",SendMessageOptions.DontRequireReceiver);
	}
	public void PopupCloseExit(){
		popupExit.SendMessage("ReverseTween",SendMessageOptions.DontRequireReceiver);
		ControlPopupCollider(false,0f);
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup","closeNormal",SendMessageOptions.DontRequireReceiver);
	}
	
	/*
	popupCollider
	*/
	void ControlPopupCollider(bool status, float alpha){
		// The single input lock: opening sets buttonClick false, which every guarded PopupOpen
		// method checks, and closing sets it back. The blocker's tween target alpha is changed
		// after the tween is restarted.
		if(status){
			ProjectData.buttonClick = false;
			popupCollider.SetActive(true); 
			popupCollider.SendMessage("ReplayTween",SendMessageOptions.DontRequireReceiver);
			popupCollider.GetComponent<TweenAlpha>().to = alpha;
		}else{
			ProjectData.buttonClick = true;
			popupCollider.SendMessage("ReverseTween",SendMessageOptions.DontRequireReceiver);
		}
	}
	/// <summary>
	/// Message-friendly wrapper with one bool argument, using the 0.8 blocker alpha when opening.
	/// </summary>
	void PopupCollider(bool _open){
		if(_open){
			ControlPopupCollider(true,0.8f);
		}else{
			ControlPopupCollider(false,0f);
		}
	}
	
	///////	
	//page control
	public void PageControl () {
		// Arms the touch handling in Update for the next single touch.
		pageControl = true;
	}
	
	//temp game
	public void TempGameStart(){
		// Status 99 goes through the shop like a normal start; CheckStatus has no case for it, so
		// nothing is processed on return.
		ProjectData.currentStatus = 99;
		GotoShop();
	}
	
	//network error
	void NetworkNotReachable(){
		popupNetworkkNotReachable.SetActive(true);
		popupNetworkkNotReachable.SendMessage("ReplayTween",SendMessageOptions.DontRequireReceiver);
		
		// The error popup closes itself after 2 seconds through ClosePopupReward.
		Invoke("ClosePopupReward",2);
	}
	void ClosePopupReward(){
		popupNetworkkNotReachable.SendMessage("ReverseTween",SendMessageOptions.DontRequireReceiver);
	}
	
	//purchase error
	void FailedPurchase(){
		// Only shows the popup; this method never hides it.
		popupFailedPurchase.SetActive(true);
	}
}
