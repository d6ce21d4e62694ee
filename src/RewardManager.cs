/*
 * Keeps the player's achievement and reward state: it builds tiered and repeatable achievement
 * panels, runs a seven-day login reward cycle, a four-hour reward-ad cooldown, a meteor timer and
 * a per-constellation perfect-game reward. Start staggers its setup with Invoke so panels exist
 * before RefleshData counts them and before the popup is hidden. Persistent values go through
 * GetData/SetData or SetConnectData into SecurityPlayerPrefs, most as '&'-joined records. Every
 * credit goes through AddRewardData, which also schedules RefleshData to update the badge and the
 * currency tween. Timers compare against currentDate, which TimeTickTock refreshes once a second.
 */
using UnityEngine;
using System.Collections;
using System;

public class RewardManager : MonoBehaviour {

	public GameObject stageManager;
	public GameObject languageManager;
	public GameObject gpgManager;

	public RewardData rGemAcquire;
	public RewardData rUseBomb;
	public RewardData rBossShooter;
	public RewardData rHonorableDeath;
	public RewardData rItemCollector;

	public GameObject popupReward;
	public GameObject panelGroup;
	public GameObject rewardPanelItem;
	public RewardData cashMob;
	/// <summary>
	/// Number of panels built so far; it sets each panel's vertical slot and its alternating tint,
	/// so it must be zero before the panel builders run.
	/// </summary>
	private int amountPanel;
	/// <summary>
	/// Count of rewards ready to claim, shown on the popup badge; builders add to it and each claim
	/// handler takes one away.
	/// </summary>
	private int sumAttainReward;

	public GameObject popupTimeReward;
	public GameObject effectHaveReward;
	public GameObject effectGetReward;
	public Color repeatRewardPanelColor;

	public GameObject perfectGame;
	public GameObject popupPerfectGame;
	public GameObject buttonRandomRewardAd;
	public UILabel countdownRandomRewardAd;
	/// <summary>
	/// Loaded as the time the ad reward was last used, then shifted four hours ahead to become the
	/// moment it unlocks again.
	/// </summary>
	private DateTime beforeTimeRandomRewardAd;

	public GameObject popupGetReward;

	/// <summary>
	/// Refreshed once a second by TimeTickTock, so every timer check here can lag the clock by up
	/// to a second.
	/// </summary>
	private DateTime currentDate;
	private DateTime oldDate;
	private TimeSpan difference;
	/// <summary>
	/// One-based day within the seven-day login cycle, loaded by GetOldTime.
	/// </summary>
	private int connectDay;

	public UILabel countTimeReward;
	private GameObject countTimeRewardPopup;
	public Color todayColor;
	public Color passedColor;
	public Color getColor;
	public UILabel tempLog;

	private UISlider sliderTimeRewardProgress;

	public RewardData[] starAcquire = new RewardData[1];
	public RewardData[] wingmanCollector = new RewardData[1];
	public RewardData[] fighterCollector = new RewardData[1];
	public RewardData[] superFighter = new RewardData[1];
	public RewardData[] wingmanUpgrade = new RewardData[1];
	public RewardData[] enemyDestroyer = new RewardData[1];
	public RewardData[] infinityHighScore = new RewardData[1];
	public RewardData[] highScore = new RewardData[1];

	/// <summary>
	/// Vertical gap between panels; with 126 the third panel sits at y = -252.
	/// </summary>
	public float spacingPanel = 126f;

	public RewardSimple[] universeConqueror = new RewardSimple[1];

	/// <summary>
	/// Last currency type credited by AddRewardData; RefleshData passes it on for the reward tween.
	/// </summary>
	private string lastRewardType = "none";
	public RewardData[] timeReward = new RewardData[1];

	void Awake(){
		// Set here because Start calls CheckRandomRewardAd before the first TimeTickTock fires at
		// one second.
		currentDate = System.DateTime.Now;
		InvokeRepeating("TimeTickTock",1,1);
	}

	// Use this for initialization
	void Start () {
		amountPanel = 0;
		sumAttainReward = 0;

		CheckRandomRewardAd();

		// The delays fix the order: both panel builders must finish adding to sumAttainReward
		// before RefleshData shows it at 0.4 s, and OffPopupReward hides the popup last.
		Invoke("SetAccumulateReward",0.1f);
		Invoke("SetRepeatReward",0.2f);
		Invoke("RefleshData",0.4f);
		Invoke("OffPopupReward",0.5f);

		// The popup is moved far below the view while panels are built under it, then deactivated
		// at 0.5 s.
		popupReward.transform.localPosition = new Vector3(0,-2000,0);
		SetTimeReward();
		popupTimeReward.SetActive(false);
		popupGetReward.SetActive(false);

		effectHaveReward.SetActive(false);


	}

	void OffPopupReward(){
		popupReward.SetActive(false);
		stageManager.SendMessage("ButtonOnAchievement");
	}
	
	//for accumulate reward and repeat reward
	void RefleshData(){

		// A zero count clears the badge text and hides the reward effect.
		if(sumAttainReward>0){
			effectHaveReward.SetActive(true);
			popupReward.transform.Find("lbAttainAmount").GetComponent<UILabel>().text = sumAttainReward.ToString();
		}else{
			effectHaveReward.SetActive(false);
			popupReward.transform.Find("lbAttainAmount").GetComponent<UILabel>().text = string.Empty;
		}

		stageManager.SendMessage("RewardTween",lastRewardType);
		stageManager.SendMessage("SetProperty"); 

	}

	void SetAccumulateReward(){
		// Each tiered category is stored under its own key "ra0" to "ra7" and paired with its tier
		// array and the current statistic.
		CreateAccumulateReward("ra0",starAcquire,System.Convert.ToUInt32(ProjectData.starSum));
		int _ownedWingman = 0;
		//check wingman owned
		for(int i=0;i<ProjectData.wingmanLevel.Length;i++){
			if(ProjectData.wingmanLevel[i]>0){
				_ownedWingman++;
			}
		}		
		CreateAccumulateReward("ra1",wingmanCollector,System.Convert.ToUInt32(_ownedWingman));
		//for gpg achievement
		uint _gpgNumWing = ProjectData.countPlayGame%3;
		// The achievement is sent only when the play count is a multiple of three, for example on
		// the 3rd, 6th or 9th play.
		if(_gpgNumWing == 0){
			gpgManager.SendMessage("UnlockAchievement",_ownedWingman,SendMessageOptions.DontRequireReceiver);
		}

		int _ownedFighter = 0;
		//check fighter owned
		for(int i=0;i<ProjectData.fighterLevel.Length;i++){
			if(ProjectData.fighterLevel[i]>0){
				_ownedFighter++;
			}
		}		
		CreateAccumulateReward("ra2",fighterCollector,System.Convert.ToUInt32(_ownedFighter));
		CreateAccumulateReward("ra3",superFighter,System.Convert.ToUInt32(ProjectData.reinforceFighter));
		CreateAccumulateReward("ra4",wingmanUpgrade,System.Convert.ToUInt32(ProjectData.reinforceWingman));
		CreateAccumulateReward("ra5",enemyDestroyer,ProjectData.removeEnemies);
		CreateAccumulateReward("ra6",infinityHighScore,ProjectData.highScoreInfinity);
		CreateAccumulateReward("ra7",highScore,ProjectData.scoreSum);
		
	}


	/// <summary>
	/// Stored record is name&amp;valuetype&amp;no&amp;complete, where no is tiers already claimed
	/// and complete points one past the last reached tier. Example with goals 10, 50, 100, no 0,
	/// complete 1 and value 60: the loop raises complete to 3, the last tier is not met, so amount
	/// is 3 - 0 - 1 = 2. With value 120 the last tier is met, _haveReward is set and amount becomes
	/// 3.
	/// </summary>
	void CreateAccumulateReward(string index,RewardData[] rData,uint currentValue){
		
		string _inData = GetData(index);
		string[] _inSp = _inData.Split('&');
		
		string _nametype = _inSp[0];
		int _valuetype = System.Convert.ToInt16(_inSp[1]);
		int _no = System.Convert.ToInt16(_inSp[2]);
		int _complete = System.Convert.ToInt16(_inSp[3]);
		
		int _amount = 0;
		ulong _value = currentValue;
		
		bool _haveReward = false;
		// Each pass can advance complete by at most one tier, and there are as many passes as
		// unclaimed tiers.
		for(int i=_no;i<rData.Length;i++){
			if(_complete<rData.Length){
				if(currentValue >= System.Convert.ToUInt32(rData[_complete-1].goalScore)){
					_complete++;
				}
				
			}else{
				// Once complete reaches the array length it can rise no further, so reaching the
				// final tier is tracked by _haveReward.
				if(currentValue >= System.Convert.ToUInt32(rData[_complete-1].goalScore) && _no < _complete){
					_haveReward = true;
				}
			}
		}	
		
		if(!_haveReward){
			_amount = _complete - _no-1;
		}else{
			_amount = _complete - _no;
		}
		
		
		// A panel is skipped only when both counters have reached the tier count, that is, every
		// tier is claimed.
		if(_complete<rData.Length || _no < rData.Length){
			
			amountPanel++;
			
			sumAttainReward += _amount;
			
			// Writes back the advanced complete count, so tiers reached in play are kept even if
			// not yet claimed.
			_inData = _nametype +"&"+_valuetype.ToString() + "&" + _no.ToString() +"&"+_complete.ToString();
			SetData(index,_inData);
			
			
			GameObject _panel = Instantiate(rewardPanelItem);
			_panel.transform.parent = panelGroup.transform;
			_panel.transform.localScale = Vector3.one;
			_panel.transform.localPosition = new Vector3(0,(amountPanel-1)*-spacingPanel,0);
			
			// Odd panel numbers (1st, 3rd, ...) are brightened by 1.2 so rows alternate.
			if(amountPanel % 2 >0){
				_panel.transform.Find("ButtonSelect").GetComponent<UISprite>().color *= 1.2f;
			}
			
			_panel.SendMessage("SetRewardManager",(this.gameObject),SendMessageOptions.DontRequireReceiver);
			_panel.SendMessage("SetLanguageManager",languageManager,SendMessageOptions.DontRequireReceiver);
			
			// Panel value is name&valuetype&claimable amount&current statistic.
			string _valueInfo = _nametype+"&"+_valuetype.ToString()+"&"+_amount.ToString()+"&"+_value.ToString();
			_panel.SendMessage("SetValue",_valueInfo,SendMessageOptions.DontRequireReceiver);

			string _AccumulateStr = _no.ToString()+"&"+_complete.ToString();
			_panel.SendMessage("SetValueAccumulate",_AccumulateStr,SendMessageOptions.DontRequireReceiver);

			string _rewardValueArray = string.Empty;
			string _rewardTypeArray = string.Empty;

			// Builds '&'-terminated lists of every tier's reward and type, for example "100&200&"
			// for two tiers.
			for(int i=0;i<rData.Length;i++){
				_rewardValueArray += rData[i].reward.ToString()+"&";
				_rewardTypeArray += rData[i].rewardType +"&";
			}
			
			_panel.SendMessage("SetRewardArray",_rewardValueArray,SendMessageOptions.DontRequireReceiver);

			_panel.SendMessage("SetRewardTypeArray",_rewardTypeArray,SendMessageOptions.DontRequireReceiver);
			// Hands the panel the tier at complete-1, the one it currently shows.
			_panel.SendMessage("SetRewardData",rData[_complete-1],SendMessageOptions.DontRequireReceiver);
		}
	}

	//this function for one repeat rewarad, perfect game, 
	void GetAccumulateReward(string _reward){
		//disable attain count
		sumAttainReward--;
		// Message fields 0 to 3 rebuild the stored record, fields 4 and 5 are the currency type
		// and amount.
		string[] _ars = _reward.Split('&');
		// The key is the first two fields joined with no separator, so a record beginning "ra&3"
		// is saved under "ra3".
		string _index = _ars[0]+_ars[1];
		string _inData = _ars[0] + "&" + _ars[1]+"&"+_ars[2]+"&"+_ars[3]; 
		
		SetData(_index,_inData);
		string _type = _ars[4];
		int _value = System.Convert.ToInt32(_ars[5]);

		AddRewardData(_type,_value);

	}


	//repeat achievement list
	//			accumulate total repeat value
	
	void SetRepeatReward(){

		//gem acquire
		CreateRepeatReward("rr0",rGemAcquire,ProjectData.countGetGem);
		//use bomb
		CreateRepeatReward("rr1",rUseBomb,ProjectData.countBomb);
		//destory boss
		CreateRepeatReward("rr3",rBossShooter,ProjectData.destoriedBoss);
		//honorable death
		CreateRepeatReward("rr4",rHonorableDeath,ProjectData.destoriedFighter);
		//get item
		CreateRepeatReward("rr5",rItemCollector,ProjectData.countGetItem);

		// The per-session counters are cleared after being folded into storage, so the next call
		// adds only new events.
		ProjectData.countGetGem = 0;
		ProjectData.countBomb = 0;
		ProjectData.destroiedEnemy = 0;
		ProjectData.destoriedBoss = 0;
		ProjectData.destoriedFighter = 0;
		ProjectData.countGetItem = 0;
	}

	/// <summary>
	/// Record is name&amp;valuetype&amp;amount&amp;complete, where amount is claims waiting and
	/// complete is progress toward the next one.
	/// </summary>
	void CreateRepeatReward(string index,RewardData rData,int addValue){

		amountPanel++;
		
		string _inData = GetData(index);
		string[] _inSp = _inData.Split('&');
		
		string _nametype = _inSp[0];
		int _valuetype = System.Convert.ToInt16(_inSp[1]);
		//amount = complete means that waitng list
		int _amount = System.Convert.ToInt16(_inSp[2]);
		int _complete = System.Convert.ToInt32(_inSp[3]);

		// With nothing new the stored record is shown unchanged and not rewritten.
		if(addValue > 0){

			// Example with goal 10: stored progress 7 plus 25 new gives 32, so amount grows by 3
			// and progress becomes 2.
			_complete += addValue;

			if(_complete >= rData.goalScore){
				_amount += _complete/rData.goalScore;
				_complete %= rData.goalScore;
			}
			//save changed value
			_inData = _nametype + "&" + _valuetype.ToString() + "&" + _amount.ToString()+"&"+_complete.ToString();
			SetData(index,_inData);

		}

		// Every waiting claim of this achievement counts toward the badge.
		sumAttainReward += _amount;

		GameObject _panel = Instantiate(rewardPanelItem);
		_panel.transform.parent = panelGroup.transform;
		_panel.transform.localScale = Vector3.one;
		_panel.transform.localPosition = new Vector3(0,(amountPanel-1)*-spacingPanel,0);
		//repeat achievement
		_panel.transform.Find("ButtonSelect").GetComponent<UISprite>().color = repeatRewardPanelColor;
		
		if(amountPanel % 2 >0){
			_panel.transform.Find("ButtonSelect").GetComponent<UISprite>().color *= 1.2f;
		}
		
		_panel.SendMessage("SetRewardManager",(this.gameObject),SendMessageOptions.DontRequireReceiver);
		_panel.SendMessage("SetLanguageManager",languageManager,SendMessageOptions.DontRequireReceiver);
		_panel.SendMessage("SetValue",_inData,SendMessageOptions.DontRequireReceiver);
		//send reward data to popup
		_panel.SendMessage("SetRewardData",rData,SendMessageOptions.DontRequireReceiver);
	}

	//this function for one repeat rewarad
	void GetRepeatReward(string _reward){
		//disable attain count
		sumAttainReward--;
		// Same layout as in GetAccumulateReward: fields 0 to 3 are the stored record, 4 and 5 the
		// currency and amount.
		string[] _rrs = _reward.Split('&');
		string _index = _rrs[0]+_rrs[1];
		string _inData = _rrs[0] + "&" + _rrs[1]+"&"+_rrs[2]+"&"+_rrs[3]; 
		
		SetData(_index,_inData);
		string _type = _rrs[4];
		int _value = System.Convert.ToInt32(_rrs[5]);
		
		AddRewardData(_type,_value);
	}

	void RewardCashMob(){
		string _type = cashMob.rewardType;
		int _value = cashMob.reward;
		// The trailing "1" makes GetReward show the amount popup as well as crediting it.
		_type = _type + "&" + _value.ToString() +"&"+ "1";
		GetReward(_type);
	}
	/*  achievement popup   */
	public void PopupOpenReward(){
		// Ignored while ProjectData.buttonClick is false; the other popup openers use the same
		// gate.
		if(!ProjectData.buttonClick){
			return;
		}
		popupReward.SetActive(true);
		popupReward.SendMessage("ReplayTween",SendMessageOptions.DontRequireReceiver);
		
		stageManager.SendMessage("PopupOpenAmountCash",SendMessageOptions.DontRequireReceiver);
		//popup collider
		stageManager.SendMessage("PopupCollider",true);

		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup","openNormal");
	}
	
	public void PopupCloseReward(){
		popupReward.SendMessage("ReverseTween",SendMessageOptions.DontRequireReceiver);
		
		stageManager.SendMessage("PopupCloseAmountCash",SendMessageOptions.DontRequireReceiver);
		stageManager.SendMessage("PopupCollider",false);
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup","closeNormal");
	}


	/*  perfect game reward  */
	void SetConstellationReward(string _data){

		// selectConstellation is one-based; this index picks the universeConqueror entry.
		int _constellation = ProjectData.selectConstellation-1;

		// Message layout is title&mission score&goal score&claimed flag.
		string[] _cs = _data.Split('&');

		int _missionScore = System.Convert.ToInt32(_cs[1]);
		int _goalScore = System.Convert.ToInt32(_cs[2]);
		string _getComplete = _cs[3];

		// Every element is reset to the unfinished, unclaimed look first, then the cases below
		// switch on what applies.
		perfectGame.GetComponent<UIButton>().enabled = true;
		perfectGame.transform.Find("EffectReward").gameObject.SetActive(false);
		//default invisable perfect game
		perfectGame.transform.Find("LabelPerfect").gameObject.SetActive(false);
		perfectGame.transform.Find("SliderProgress").gameObject.GetComponent<UISlider>().alpha = 1;
		
		//default invisable popup
		popupPerfectGame.transform.Find("ButtonGetReward").gameObject.SetActive(false);
		popupPerfectGame.transform.Find("gem").gameObject.SetActive(false);
		popupPerfectGame.transform.Find("fStone").gameObject.SetActive(false);
		popupPerfectGame.transform.Find("wStone").gameObject.SetActive(false);
		popupPerfectGame.transform.Find("cash").gameObject.SetActive(false);

		popupPerfectGame.transform.Find("SliderProgress").gameObject.GetComponent<UISlider>().alpha = 1;
		popupPerfectGame.transform.Find("LabelPerfect").gameObject.SetActive(false);
		//caclulate progress
		string _progress = _missionScore.ToString() +"/"+ _goalScore.ToString();

		perfectGame.transform.Find("LabelProgress").gameObject.GetComponent<UILabel>().text = _progress;

		// "0" means not yet claimed; the slider shows mission over goal, for example 3 of 5 gives
		// 0.6.
		if(_getComplete == "0"){
			//update if button display
			popupPerfectGame.transform.Find("LabelProgress").gameObject.GetComponent<UILabel>().text = _progress;
			float _calcPro = ((float)_missionScore)/(_goalScore);
			perfectGame.transform.Find("SliderProgress").gameObject.GetComponent<UISlider>().value = _calcPro;
			popupPerfectGame.transform.Find("SliderProgress").gameObject.GetComponent<UISlider>().value = _calcPro;

			// The claim button and effect appear only when the score equals the goal exactly.
			if(_missionScore == _goalScore){
				popupPerfectGame.transform.Find("ButtonGetReward").gameObject.SetActive(true);
				perfectGame.transform.Find("EffectReward").gameObject.SetActive(true);
				//change label displaying 
				perfectGame.transform.Find("LabelPerfect").gameObject.SetActive(true);
				perfectGame.transform.Find("SliderProgress").gameObject.GetComponent<UISlider>().alpha = 0;
				popupPerfectGame.transform.Find("SliderProgress").gameObject.GetComponent<UISlider>().alpha = 0;
				popupPerfectGame.transform.Find("LabelPerfect").gameObject.SetActive(true);
			}
		}else{
			//change label displaying 
			perfectGame.transform.Find("LabelPerfect").gameObject.SetActive(true);
			perfectGame.transform.Find("SliderProgress").gameObject.GetComponent<UISlider>().alpha = 0;
			// Any flag other than "0" shows the reward as done and disables the button.
			perfectGame.GetComponent<UIButton>().enabled = false;
		}

		popupPerfectGame.transform.Find("LabelTitle").gameObject.GetComponent<UILabel>().text = _cs[0];
		popupPerfectGame.transform.Find("LabelReward").gameObject.GetComponent<UILabel>().text = "+" + universeConqueror[_constellation].reward.ToString("n0");
		// The reward type is also the name of the icon child to show.
		popupPerfectGame.transform.Find(universeConqueror[_constellation].rewardType).gameObject.SetActive(true);
	}

	public void PopupOpenPerfectGame(){
		if(!ProjectData.buttonClick){
			return;
		}
		popupPerfectGame.SetActive(true);
		popupPerfectGame.SendMessage("ReplayTween",SendMessageOptions.DontRequireReceiver);
		
		stageManager.SendMessage("PopupCollider",true);
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup","openNormal");
	}
	
	public void PopupClosePerfectGame(){
		popupPerfectGame.SendMessage("ReverseTween",SendMessageOptions.DontRequireReceiver);
		
		stageManager.SendMessage("PopupCollider",false);
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup","closeNormal");
	}

	public void GetConstellationReward(){
		int _constellation = ProjectData.selectConstellation-1;
		
		int _getConstellationReward = universeConqueror[_constellation].reward;
		string _getConstellationType = universeConqueror[_constellation].rewardType;

		// Marks this constellation as claimed under "rc" plus its zero-based index, for example
		// "rc2" for the third.
		SetData("rc"+_constellation.ToString(),"1");
		AddRewardData(_getConstellationType,_getConstellationReward);
		
		PopupClosePerfectGame();

		// The entry is switched to the claimed look without waiting for SetConstellationReward to
		// run again.
		perfectGame.transform.Find("SliderProgress").gameObject.GetComponent<UISlider>().alpha = 0;
		perfectGame.GetComponent<UIButton>().enabled = false;
		perfectGame.transform.Find("EffectReward").gameObject.SetActive(false);
		
		GameObject _effectGet = Instantiate(effectGetReward);
		_effectGet.transform.parent = perfectGame.transform;
		_effectGet.transform.localPosition = Vector3.zero;
		_effectGet.transform.localScale = Vector3.one;
		SoundManager.instanceSoundManager.SendMessage("UiSoundReward","getReward");
	}

	//random reward ad
	void CheckRandomRewardAd(){
		// The button starts disabled and is enabled only once four hours have passed since the
		// stored use time.
		buttonRandomRewardAd.GetComponent<UIButton>().isEnabled = false;
		buttonRandomRewardAd.transform.Find("rewardOn").gameObject.SetActive(false);

		// The stored value is a DateTime.ToBinary number.
		long _preTime = System.Convert.ToInt64(GetData("dateRandomReward"));
		beforeTimeRandomRewardAd = System.DateTime.FromBinary(_preTime);

		TimeSpan _checkDay = currentDate.Subtract(beforeTimeRandomRewardAd);
		// Whole hours, truncated, so 3 h 59 m still counts as 3 and keeps the button locked.
		int _remainHour = (int)_checkDay.TotalHours;

		if(_remainHour < 4){
			beforeTimeRandomRewardAd = beforeTimeRandomRewardAd.AddHours(4);
			// CountRandomRewardAd cancels this repeat before calling back here, so one countdown
			// runs at a time.
			InvokeRepeating("CountRandomRewardAd",1,1);
		}else{
			buttonRandomRewardAd.GetComponent<UIButton>().isEnabled = true;
			buttonRandomRewardAd.transform.Find("rewardOn").gameObject.SetActive(true);
			countdownRandomRewardAd.text = string.Empty;
		}
	}

	void CountRandomRewardAd(){

		// Time left until the unlock moment; 1 h 2 m 5 s is shown as "01:02:05".
		TimeSpan _calcTime = beforeTimeRandomRewardAd.Subtract(currentDate);
		int _calcHour = (int)_calcTime.TotalHours;

		// Once the remaining time is no longer positive, the countdown stops and the recheck
		// enables the button.
		if(_calcHour < 4 && _calcTime.TotalSeconds > 0){
			string _str = string.Format("{0:D2}:{1:D2}:{2:D2}",_calcTime.Hours,_calcTime.Minutes,_calcTime.Seconds);
			
			countdownRandomRewardAd.text = _str;
		}else{
			CancelInvoke("CountRandomRewardAd");
			CheckRandomRewardAd();
			SoundManager.instanceSoundManager.SendMessage("UiSoundGamePlaying","destroy70");
		}
	}

	void ResetRandomRewardAd(){
		// Saves the current time as the last use; the recheck one second later disables the button
		// and starts a new countdown.
		SetData("dateRandomReward",currentDate.ToBinary().ToString());
		Invoke("CheckRandomRewardAd",1);
	}

	public void GetRandomReward(int _no){

		// Codes 100 to 105 are the fixed item rewards and 0 to 7 the random outcomes; any other
		// code credits nothing.
		switch(_no){
			//item index - add 100
		case 100:
			AddRewardData("gem",400);
			break;
		case 101:
			AddRewardData("gem",1000);
			break;
		case 102:
			AddRewardData("cash",30);
			break;
		case 103:
			AddRewardData("cash",60);
			break;
		case 104:
			AddRewardData("wStone",10);
			break;
		case 105:
			AddRewardData("fStone",10);
			break;
			//random reward
		case 0:
			AddRewardData("gem",200);
			break;
		case 1:
			AddRewardData("gem",500);
			break;
		case 2:
			AddRewardData("cash",15);
			break;
		case 3:
			AddRewardData("cash",30);
			break;
		case 4:
			AddRewardData("wStone",5);
			break;
		case 5:
			AddRewardData("fStone",5);
			break;
		case 6:
			AddRewardData("wStone",10);
			// Every AddRewardData overwrites lastRewardType, so RefleshData would tween only the last
			// type. The extra tweens show the earlier types.
			stageManager.SendMessage("RewardTween","wStone");
			AddRewardData("fStone",10);
			break;
		case 7:
			AddRewardData("cash",100);
			stageManager.SendMessage("RewardTween","cash");
			AddRewardData("gem",1000);
			stageManager.SendMessage("RewardTween","gem");
			AddRewardData("wStone",20);
			stageManager.SendMessage("RewardTween","wStone");
			AddRewardData("fStone",20);
			break;
		}

		
	}

	/// <summary>
	/// Returns true and restarts the timer when at least minuteCheck whole minutes passed since the
	/// stored time, for example 45 minutes against 30; otherwise the stored time stays.
	/// </summary>
	public bool CheckMeteorReward(int minuteCheck){
		bool _getMeteorRew = false;

		long _preTime = System.Convert.ToInt64(GetData("timeMeteorReward"));
		DateTime _checkTime = System.DateTime.FromBinary(_preTime);
		TimeSpan _timeOut = currentDate.Subtract(_checkTime);
		int _inMinute = (int)_timeOut.TotalMinutes;

		if(_inMinute >= minuteCheck){
			_getMeteorRew = true;
			SetData("timeMeteorReward",currentDate.ToBinary().ToString());
		}
		return _getMeteorRew;
	}

	//for getting  reward 
	/*  received reward data little different time reward by showing the amount 
	 * 
	*/
	private void GetReward(string _reward){
		// Message layout is type&amount&show flag; a flag above zero shows the amount popup, and
		// the amount is credited either way.
		string[] _rs = _reward.Split('&');
		
		string _rewardType = _rs[0];
		int _addNum = System.Convert.ToInt32(_rs[1]);
		int _valueOn = System.Convert.ToInt32(_rs[2]);
		
		if(_valueOn > 0){
			
			popupGetReward.transform.Find("gem").gameObject.SetActive(false);
			popupGetReward.transform.Find("cash").gameObject.SetActive(false);
			popupGetReward.transform.Find("fStone").gameObject.SetActive(false);
			popupGetReward.transform.Find("wStone").gameObject.SetActive(false);
			// The reward type is also the name of the icon child, so only the matching icon stays
			// visible.
			popupGetReward.transform.Find(_rewardType).gameObject.SetActive(true);
			popupGetReward.transform.Find("amountReward").gameObject.GetComponent<UILabel>().text = "+ " + _addNum.ToString("n0");
			popupGetReward.SetActive(true);
			popupGetReward.SendMessage("ReplayTween",SendMessageOptions.DontRequireReceiver);
			
			// The popup tweens closed after 2.4 s without any input.
			Invoke("ClosePopupReward",2.4f);
			
		}
		//easy reward
		AddRewardData(_rewardType,_addNum);
	}
	
	void ClosePopupReward(){
		popupGetReward.SendMessage("ReverseTween",SendMessageOptions.DontRequireReceiver);
	}
	
	//for fly number
	void GetRewardEffect(Vector3 v){
		// The effect gets no parent, so its local position is also its world position.
		GameObject _eff = Instantiate(effectGetReward);
		_eff.transform.localPosition = v;
		_eff.transform.localScale = Vector3.one;
	}


	//time reward

	void TimeTickTock(){
		currentDate = System.DateTime.Now;
	}
	void SetTimeReward(){

		// Old time and day must be loaded before CheckTimeReward runs at 0.8 s.
		GetOldTime();
		Invoke("CheckTimeReward",0.8f);

	}

	//set time stamp(old time and connectDay) n=0:reset 1:time 2:day
	void SetConnectData(int n){
		// The key is the MD5 digest of a fixed string, the same key GetData and SetData use, so
		// these values can be read either way.
		System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] key =  md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));

		// 0 starts a new cycle at day 1 from now, 1 only moves the stored time, 2 advances and
		// saves the day; connectTime therefore stays the cycle start while days go up.
		switch(n){
		case 0:
			SecurityPlayerPrefs.SetString("connectTime", currentDate.ToBinary().ToString(),key);
			SecurityPlayerPrefs.SetString("connectDay","1",key);
			break;
		case 1:
			SecurityPlayerPrefs.SetString("connectTime", currentDate.ToBinary().ToString(),key);
			break;
		case 2:
			connectDay ++;
			SecurityPlayerPrefs.SetString("connectDay",connectDay.ToString(),key);
			break;
		}
	}

	void GetOldTime(){
		System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] key =  md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));

		long _preTime = System.Convert.ToInt64(SecurityPlayerPrefs.GetString("connectTime",key));

		oldDate = System.DateTime.FromBinary(_preTime);
		connectDay = System.Convert.ToInt16(SecurityPlayerPrefs.GetString("connectDay",key));
	}

	void CheckTimeReward(){

		countTimeRewardPopup = popupTimeReward.transform.Find("countTimeRewardPopup").gameObject;
		countTimeRewardPopup.transform.Find("glow").gameObject.SetActive(false);
		sliderTimeRewardProgress = countTimeRewardPopup.transform.Find("SliderProgress").gameObject.GetComponent<UISlider>();
		// A day past 7 means the cycle ended, so it restarts at day 1.
		if(connectDay < 8){
			for(int i=0;i<timeReward.Length;i++){
				// Reward slots are children named RewardData1, RewardData2 and so on, matched to
				// timeReward in order.
				string _rData = "RewardData"+(i+1).ToString();
				Transform _rewardData = popupTimeReward.transform.Find(_rData).transform;
				_rewardData.Find("name").GetComponent<UILabel>().text = timeReward[i].name;
				// Days before today show their reward on the passed colour; today gets the glow
				// marker; later days show a closed gift.
				if(i < connectDay-1){
					_rewardData.GetComponent<UISprite>().color = passedColor;
					
					_rewardData.transform.Find(timeReward[i].rewardType).gameObject.SetActive(true);
					_rewardData.Find("rewardAmount").GetComponent<UILabel>().text = "+" + timeReward[i].reward.ToString();
				}else if(i == connectDay-1){
					_rewardData.transform.Find("gift").gameObject.SetActive(true);
					
					_rewardData.transform.Find("gift").GetComponent<UISprite>().color = Color.white;
					countTimeRewardPopup.transform.localPosition = _rewardData.localPosition;
					countTimeRewardPopup.transform.Find("glow").gameObject.SetActive(true);
					_rewardData.Find("name").GetComponent<UILabel>().color = Color.white;
				}else{
					_rewardData.transform.Find("gift").gameObject.SetActive(true);
				}

				if(connectDay == 7){
					countTimeRewardPopup.transform.Find("SliderProgress").gameObject.GetComponent<UISprite>().height = 156;
				}

			}

			//check date
			difference = currentDate.Subtract(oldDate);
			// Whole days since the cycle start decide the case. With connectDay 3: 2.5 days gives
			// 2, so the countdown runs; 3.4 days gives 3, so today's reward is granted; 4 or more
			// days restarts the cycle.
			int _different = (int)difference.TotalDays;
			
			//today
			int _day = connectDay;
			//next day
			int _nday = connectDay+1;
			
			//day before
			if(_different < _day){
				InvokeRepeating("CountTimeReward",0.2f,1);
			}else if(_different < _nday){
				CancelInvoke("CountTimeReward");
				countTimeReward.text = "-";
				// The coroutine reads connectDay before its first yield, so it takes today's day
				// before SetConnectData(2) raises it.
				StartCoroutine("GetTimeReward");
				//store new connect day for reward
				SetConnectData(2);
				
			}else{
				CancelInvoke("CountTimeReward");
				countTimeReward.text = "-";
				SetConnectData(0);
			}
		}else{
			SetConnectData(0);
		}
	}
	
	void CountTimeReward(){
		// Today's reward is due 24 hours times connectDay after the cycle start.
		TimeSpan _timeOut = oldDate.AddHours(24*connectDay).Subtract(currentDate);
		
		string _str = string.Format("{0:D2}:{1:D2}:{2:D2}",_timeOut.Hours,_timeOut.Minutes,_timeOut.Seconds);
		
		countTimeRewardPopup.GetComponent<UILabel>().text = _str;
		countTimeReward.text = "[ Day "+ connectDay.ToString()+" ] " + _str;
		
		double _needTime = _timeOut.TotalSeconds;
		
		// Fraction of the last 24 hours gone by; 6 hours left gives 0.75.
		float _progressFraction = (24*3600 - (float)_needTime) / (24*3600);
		
		sliderTimeRewardProgress.value = _progressFraction;
		
		// When the due time passes, CheckTimeReward runs again and takes the granting branch.
		if(_needTime < 0){
			CancelInvoke("CountTimeReward");
			CheckTimeReward();
		}
	}

	IEnumerator GetTimeReward(){
		// Captured before the yield, while connectDay is still the day being rewarded.
		int _no = connectDay;
		yield return new WaitForSeconds(0.5f);

		PopupOpenTimeReward();

		//flag attain
		string _rData = "RewardData" + _no.ToString();
		Transform _rewardData = popupTimeReward.transform.Find(_rData).transform;
		
		_rewardData.GetComponent<UISprite>().color = getColor;
		countTimeRewardPopup.transform.Find("glow").gameObject.SetActive(false);
		_rewardData.transform.Find(timeReward[_no-1].rewardType).gameObject.SetActive(true);
		_rewardData.Find("rewardAmount").GetComponent<UILabel>().text = "+" + timeReward[_no-1].reward.ToString();
		_rewardData.Find("name").GetComponent<UILabel>().color = Color.white;
		_rewardData.transform.Find("gift").gameObject.SetActive(false);
		
		yield return new WaitForSeconds(0.9f);
		
		AddRewardData(timeReward[_no-1].rewardType,timeReward[connectDay-2].reward);
		// Day 7 adds a 5000 gem bonus on top of the day's reward.
		if(_no == 7){
			AddRewardData("gem",5000);
		}
		
		GameObject _eff = Instantiate(effectGetReward);
		_eff.transform.parent = _rewardData.parent;
		Vector3 _posEff = new Vector3(_rewardData.transform.Find(timeReward[_no-1].rewardType).transform.localPosition.x,_rewardData.transform.localPosition.y,0);
		_eff.transform.localPosition = _posEff;
		_eff.transform.localScale = Vector3.one;
		
		yield return new WaitForSeconds(1.5f);
		
		_rewardData.GetComponent<UISprite>().color = todayColor;
		
		stageManager.SendMessage("SetProperty");

		// After day 7 the day count has moved past 7, so a new cycle starts.
		if(connectDay > 7){
			SetConnectData(0);
		}
		yield return new WaitForSeconds(1);
		// Closes the popup only if it is still fully open, for example not already closed by the
		// player.
		if(popupTimeReward.transform.localScale.x > 0.99f){
			PopupCloseTimeReward();
		}


	}

	
	public void PopupOpenTimeReward(){
		if(!ProjectData.buttonClick){
			return;
		}
		popupTimeReward.SetActive(true);
		popupTimeReward.SendMessage("ReplayTween",SendMessageOptions.DontRequireReceiver);
		//popup collider
		if(!stageManager.GetComponent<StageManager>().popupCollider.activeSelf){
			stageManager.SendMessage("PopupCollider",true);
		}


		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup","openNormal");
	}
	
	public void PopupCloseTimeReward(){
		popupTimeReward.SendMessage("ReverseTween",SendMessageOptions.DontRequireReceiver);
		
		if(stageManager.GetComponent<StageManager>().popupCollider.activeSelf){
			stageManager.SendMessage("PopupCollider",false);
		}
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup","closeNormal");
	}

	/// <summary>
	/// For Desiging Star Achievement
	/// </summary>
	/// <param name="_reward">_reward.</param>
	void GetRewardForStar(string _reward){
		string[] _rs = _reward.Split('&');
		string _type = _rs[0];
		int _value = System.Convert.ToInt32(_rs[1]);
		
		AddRewardData(_type,_value);
	}


	/// <summary>
	/// Adds to the stored total rather than the in-memory one, then writes the sum to both; an
	/// unknown type credits nothing but still sets lastRewardType and refreshes.
	/// </summary>
	void AddRewardData(string type, int value){
		int _addSum = 0;
		lastRewardType = type;

		switch(type){
		case "gem":
			_addSum = System.Convert.ToInt32(GetData("gemSum"));
			_addSum += value;
			ProjectData.gemSum = _addSum;
			SetData("gemSum",_addSum.ToString());
			break;
		case "fStone":
			_addSum = System.Convert.ToInt32(GetData("fStoneSum"));
			_addSum += value;
			ProjectData.fStoneSum = _addSum;
			SetData("fStoneSum",_addSum.ToString());
			break;
		case "wStone":
			_addSum = System.Convert.ToInt32(GetData("wStoneSum"));
			_addSum += value;
			ProjectData.wStoneSum = _addSum;
			SetData("wStoneSum",_addSum.ToString());
			break;
		case "cash":
			_addSum = System.Convert.ToInt32(GetData("cashSum"));
			_addSum += value;
			ProjectData.cashSum = _addSum;
			SetData("cashSum",_addSum.ToString());
			
			stageManager.SendMessage("DisplayPopupAmountCash",SendMessageOptions.DontRequireReceiver);
			break;
		default:
			break;
		}
		// RefleshData after 0.1 s updates the badge and tweens lastRewardType.
		Invoke("RefleshData",0.1f);
		SoundManager.instanceSoundManager.SendMessage("UiSoundReward","getReward");
	}
	
	string GetData(string index){
		
		// The key is rebuilt on each call and must match the one used by SetData and
		// SetConnectData.
		System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] key =  md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));
		
		return SecurityPlayerPrefs.GetString(index,key);
	}
	
	void SetData(string index, string value){
		System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] key =  md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));
		
		SecurityPlayerPrefs.SetString(index,value,key);
	}

}
