/*
 * Runs a rolling reward strip that picks one of eight reward indices at random. Each enable resets
 * the strip, and FixedUpdate scrolls gachaGroup downward at a speed that eases up toward speed,
 * wrapping it back at limitY. The stop button becomes usable only 1.4 s after a reset. Pressing it
 * calls StopRolling, which draws rewardType and arms readyStop. After that, trigger contacts make
 * the strip slow down, and the first contact that arrives below speed 3 halts it, so DoneGacha can
 * highlight the item and show the reward buttons. The reward methods pass the index on to
 * stageManager by message.
 */
using UnityEngine;

public class GachaManager:MonoBehaviour
{
	public GameObject stageManager;
	/// <summary>
	/// Indexed by rewardType, which StopRolling sets anywhere from 0 to 7, so the array assigned in
	/// the editor needs at least eight items.
	/// </summary>
	public GameObject[] gachaItem = new GameObject[1];
	public GameObject gachaGroup;

	public float speed = 10.0f;
	/// <summary>
	/// Distance the strip moves per fixed step. It eases toward speed while rolling and toward 0.5
	/// while stopping.
	/// </summary>
	float _speed = 10.0f;
	bool stopRolling = false;

	public float limitY = -400.0f;

	public GameObject buttonStopRolling;
	public GameObject buttonShowRewardAd;
	public GameObject buttonGetReward;

	public GameObject triggerObject;

	/// <summary>
	/// Colour of an unpicked item, captured from item 0 so ResetGacha can undo the highlight that
	/// DoneGacha applies.
	/// </summary>
	Color panelColor;
	public Color getPanelColor;
	
	public GameObject effectPressButton;

	void Awake()
	{
		panelColor = gachaItem[0].GetComponent<UISprite>().color;
	}

	void OnEnable()
	{
		// Drops a ReadyGacha still pending from an earlier enable, so the 1.4 s lockout starts
		// over.
		CancelInvoke("ReadyGacha");

		ResetGacha();
	}

	void ResetGacha()
	{
		readyStop = false;

		stopRolling = false;
		
		// Both are zeroed so every roll starts from standstill and ramps up again.
		_speed = 0.0f;
		_toValue = 0.0f;
		
		buttonStopRolling.SetActive(true);
		// The stop button stays disabled until ReadyGacha runs 1.4 s later, so the strip is moving
		// before it can be stopped.
		buttonStopRolling.GetComponent<UIButton>().isEnabled = false;
		Invoke("ReadyGacha",1.4f);
		
		for(int i=0;i<gachaItem.Length;i++)
		{
			gachaItem[i].GetComponent<UISprite>().color = panelColor;
		}
		
		// Re-enabled because GetRandomReward disables them; both stay hidden until DoneGacha shows
		// them.
		buttonShowRewardAd.GetComponent<UIButton>().isEnabled = true;
		buttonGetReward.GetComponent<UIButton>().isEnabled = true;
		
		buttonShowRewardAd.SetActive(false);
		buttonGetReward.SetActive(false);
		
		effectPressButton.SetActive(false);
	}
	
	void ReadyGacha()
	{
		buttonStopRolling.GetComponent<UIButton>().isEnabled = true;
	}

	void FixedUpdate()
	{
		if(stopRolling)
		{
			if(_speed>0.6f)
			{
				// Closes 0.72% of the gap to 0.5 each step, e.g. 10 becomes about 9.93. The 0.6
				// cutoff ends the easing just above that floor.
				_speed = Mathf.Lerp(_speed,0.5f,0.0072f);
			}
		}
		else
		{
			// The Lerp factor grows by 0.002 per step and reaches 1 after 500 steps (10 s at the
			// default 0.02 s step). From then on _speed equals speed.
			_toValue+=0.002f;
			_speed = Mathf.Lerp(_speed,this.speed,_toValue);
		}

		float _posY = gachaGroup.transform.localPosition.y-_speed;
		if(_posY <= limitY)
		{
			// Wraps by taking limitY off the overshoot position. With limitY -400, a new y of -405
			// becomes -5, so the 5-unit overshoot is kept.
			gachaGroup.transform.localPosition = new Vector3(0.0f,_posY-limitY,0.0f);
		}
		else
		{
			gachaGroup.transform.localPosition = new Vector3(0.0f,_posY,0.0f);
		}
		
		// Keeps triggerObject on the chosen item every step, so the contacts handled in
		// OnTriggerEnter mark that item passing.
		triggerObject.transform.position = gachaItem[rewardType].transform.position;
	}

	bool readyStop = false;
	int rewardType=0;

	void OnTriggerEnter(Collider Coll)
	{
		// Contacts count only after StopRolling has armed readyStop. The first one starts the
		// slowdown, and only a contact at a speed under 3 halts the strip, so the item may pass
		// several times first.
		if(readyStop)
		{
			stopRolling = true;

			if(_speed<3.0f)
			{
				_speed = 0.0f;
				Invoke("DoneGacha",0.6f);
			}
		}
	}

	void DoneGacha()
	{
		gachaItem[rewardType].GetComponent<UISprite>().color = getPanelColor;
		
		buttonStopRolling.SetActive(false);
		buttonShowRewardAd.SetActive(true);
		buttonGetReward.SetActive(true);
		
		SoundManager.instanceSoundManager.PlayEtcAudio(3);
	}

	public void GetRandomReward()
	{
		DisableButton();
		
		stageManager.SendMessage("GetRandomReward",rewardType,SendMessageOptions.DontRequireReceiver);
	}

	public void GetRandomRewardAd()
	{
		// The ad variant offsets the index by 100, e.g. type 3 is sent as 103.
		int index = rewardType+100;

		stageManager.SendMessage("GetRandomRewardAd",index,SendMessageOptions.DontRequireReceiver);
	}

	float _toValue=0.0f;

	void DisableButton()
	{
		buttonShowRewardAd.GetComponent<UIButton>().isEnabled = false;
		buttonGetReward.GetComponent<UIButton>().isEnabled = false;
	}

	public void StopRolling()
	{
		readyStop = true;
				
		buttonStopRolling.GetComponent<UIButton>().isEnabled = false;
		
		effectPressButton.SetActive(true);
		
		stageManager.SendMessage("ResetRandomRewardAd");
		
		// The default layout puts the two reward buttons side by side. Types 6 and 7 override it
		// below.
		buttonShowRewardAd.transform.localPosition = new Vector3(-190.0f,-450.0f,0.0f);
		buttonGetReward.transform.localPosition = new Vector3(190.0f,-450.0f,0.0f);
		
		// A float drawn from 0 to 100.1. The chain maps below 30 to 0, below 55 to 1, below 70 to
		// 2, below 82 to 3, below 89 to 4, below 96 to 5 and below 99.8 to 6, with the rest going
		// to 7; e.g. 87.4 gives 4.
		float _rnd = Random.Range(0.0f,100.1f);
		
		if(_rnd< 30.0f * 1.0f)
		{
			rewardType = 0;
		}
		else if(_rnd< 55.0f * 1.0f)
		{
			rewardType = 1;
		}
		else if(_rnd< 70.0f * 1.0f)
		{
			rewardType = 2;
		}
		else if(_rnd< 82.0f * 1.0f)
		{
			rewardType = 3;
		}
		else if(_rnd< 89.0f * 1.0f)
		{
			rewardType = 4;
		}
		else if(_rnd< 96.0f * 1.0f)
		{
			rewardType = 5;
		}
		else
		{
			if(_rnd<99.8f)
			{
				rewardType = 6;
			}
			else
			{
				rewardType = 7;
			}
			
			// For types 6 and 7 the ad button is parked far off to the left and the plain button
			// is centred, so only the plain reward is offered.
			buttonShowRewardAd.transform.localPosition = new Vector3(-5000.0f,-450.0f,0.0f);
			buttonGetReward.transform.localPosition = new Vector3(0.0f,-450.0f,0.0f);
		}
		
		SoundManager.instanceSoundManager.SendMessage ("UiSoundGamePlaying", "destroy70");
	}
}
