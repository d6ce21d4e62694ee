/*
 * Shows one reward entry in a panel and lets the player claim it. Setup comes through separate
 * setter calls whose order matters. SetRewardManager must come first, since it caches the
 * transform that DisplayData searches. SetValueAccumulate must come before SetRewardArray and
 * SetRewardTypeArray, because currentLevel sizes those arrays. SetRewardData must come last,
 * because it draws the panel at once. GetReward then spends one pending claim per call, updates
 * labels and icons found by child name, and sends an '&'-joined string to the reward manager.
 */
using UnityEngine;

public class RewardPanel : MonoBehaviour {
	
	Transform thisTransform;
	GameObject rewardManager, languageManager;
	public GameObject buttonGet;
	public GameObject effectGetReward;
	
	/// <summary>
	/// achieveType selects the "ra", "rr" or "rc" branch in DisplayData and GetReward; any other
	/// value gets only the shared labels and sends no message on a claim.
	/// </summary>
	string achieveType = string.Empty;
	int achieveNo;
	/// <summary>
	/// attainSum counts claims still pending; the get button is shown only while it is above zero.
	/// </summary>
	int attainSum;
	uint currentValue;
		
	int rewardSum;
	RewardData rData;
	
	/// <summary>
	/// gettedLevel is the index of the next reward to claim in both accumulate arrays, and
	/// currentLevel is their length.
	/// </summary>
	int gettedLevel, currentLevel;
	int[] accumulateReward;
	string[] accumulateRewardType;
	
	int constellationNo;
	string constellationName = string.Empty;
	
	/// <summary>
	/// thisTransform is cached only here, so DisplayData and GetReward fail if this call has not
	/// happened first.
	/// </summary>
	void SetRewardManager (GameObject obj)
	{
		rewardManager = obj;
		thisTransform = transform;
	}
	
	void SetLanguageManager (GameObject obj)
	{
		languageManager = obj;
	}
	
	void SetValue (string str)
	{
		// Expects four '&'-separated fields: type, number, pending claims and current value. For
		// example, "rr&3&2&150" gives type "rr", number 3, two claims and value 150. Fewer fields
		// throw, and the two middle fields must fit a 16-bit integer.
		string[] readStr = str.Split ('&');
		achieveType = readStr [0];
		achieveNo = System.Convert.ToInt16 (readStr [1]);
		attainSum = System.Convert.ToInt16 (readStr [2]);
		currentValue = System.Convert.ToUInt32 (readStr [3]);
	}
	
	/// <summary>
	/// Drawing happens immediately, so every other setter this entry needs must already have run.
	/// </summary>
	void SetRewardData (RewardData rd) {
		rData = rd;
		DisplayData();
	}
	
	void SetValueAccumulate (string str)
	{
		string[] readStr = str.Split ('&');
		gettedLevel = System.Convert.ToInt16 (readStr [0]);
		currentLevel = System.Convert.ToInt16 (readStr [1]);
	}
	
	/// <summary>
	/// Reads exactly currentLevel fields, so the string needs at least that many. With currentLevel
	/// 2, "100&amp;200&amp;300" yields [100, 200].
	/// </summary>
	void SetRewardArray (string _reward) {
		string[] readStr = _reward.Split ('&');
		
		accumulateReward = new int[currentLevel];
		for (int i = 0; i < currentLevel; i++) {
			accumulateReward[i] = System.Convert.ToInt32 (readStr [i]);
		}
	}
	
	/// <summary>
	/// Same length rule as SetRewardArray; each entry must name a child of LabelReward to show as
	/// the icon.
	/// </summary>
	void SetRewardTypeArray (string _reward) {
		string[] readStr = _reward.Split ('&');
		
		accumulateRewardType = new string[currentLevel];
		for (int i = 0; i < currentLevel; i++) {
			accumulateRewardType[i] = readStr [i];
		}
	}
	
	void SetValueConstellation (string str)
	{
		string[] readStr = str.Split ('&');
		// constellationNo is zero-based here and shown one-based by DisplayData.
		constellationNo = System.Convert.ToInt32 (readStr [0]);
		constellationName = readStr [1];
	}
	
	/// <summary>
	/// Shared labels are filled first; the branch for achieveType then overrides the reward text
	/// and icon or toggles extra objects.
	/// </summary>
	void DisplayData () {
		GameObject labelTitle = thisTransform.Find ("LabelTitle").gameObject;
		labelTitle.GetComponent<UILabel> ().text = rData.name;
		
		// DontRequireReceiver means nothing fails if the language manager has no handler for this
		// message.
		languageManager.SendMessage ("ChangeLabelToSpriteLarge", labelTitle, SendMessageOptions.DontRequireReceiver);
		
		GameObject labelDescription = thisTransform.Find ("LabelDescription").gameObject;
		labelDescription.GetComponent<UILabel>().text = rData.description;
		
		languageManager.SendMessage ("ChangeLabelToSpriteSmall", labelDescription, SendMessageOptions.DontRequireReceiver);
		
		GameObject labelProgress = thisTransform.Find ("LabelProgress").gameObject;
		labelProgress.GetComponent<UILabel>().text = currentValue.ToString() + " / " + rData.goalScore.ToString();
		
		// The cast makes the division floating-point, so current value 150 against goal 200 gives
		// 0.75 instead of a truncated 0.
		float progressValue = (float)currentValue / rData.goalScore;
		GameObject sliderProgress = thisTransform.Find ("SliderProgress").gameObject;
		sliderProgress.GetComponent<UISlider>().value = progressValue;
		
		GameObject labelReward = thisTransform.Find ("LabelReward").gameObject;
		labelReward.GetComponent<UILabel>().text = "+" + rData.reward.ToString("n0");
		
		// rData.rewardType must name an existing child of LabelReward, because Find returns null
		// for an unknown name.
		Transform targetIcon = labelReward.transform.Find (rData.rewardType);
		targetIcon.gameObject.SetActive (true);
		
		if (attainSum > 0) {
			thisTransform.Find ("LabelAttainSum").gameObject.GetComponent<UILabel>().text = attainSum.ToString();
			buttonGet.SetActive (true);
		} else {
			thisTransform.Find ("LabelAttainSum").gameObject.GetComponent<UILabel>().text = string.Empty;
			buttonGet.SetActive (false);
		}
		
		switch (achieveType) {
			// Hides the default icon and shows the reward for the next unclaimed level instead,
			// with currentLevel in parentheses beside the title.
			case "ra":
				targetIcon.gameObject.SetActive (false);
				
				targetIcon = labelReward.transform.Find (accumulateRewardType[gettedLevel]);
				targetIcon.gameObject.SetActive (true);
				labelReward.GetComponent<UILabel>().text = "+" + accumulateReward[gettedLevel].ToString();
				
				thisTransform.Find ("LabelTitle/LabelAccumulateLevel").gameObject.GetComponent<UILabel>().text = "(" + currentLevel.ToString() + ")";
				thisTransform.Find ("LabelTargetAmount").gameObject.GetComponent<UILabel>().text = rData.goalScore.ToString("n0");
				
				thisTransform.Find ("repeatMark").gameObject.SetActive (false);
				break;
			case "rr":
				thisTransform.Find ("LabelTitle/LabelAccumulateLevel").gameObject.SetActive (false);
				thisTransform.Find ("LabelTargetAmount").gameObject.SetActive (false);
				thisTransform.Find ("repeatMark").gameObject.SetActive (true);
				break;
			case "rc":
				// A constellationNo of 0 shows as "(1)".
				thisTransform.Find ("LabelTitle/LabelAccumulateLevel").gameObject.GetComponent<UILabel>().text = "(" + (constellationNo + 1).ToString() + ")";
				thisTransform.Find ("LabelTargetAmount").gameObject.GetComponent<UILabel>().text = constellationName;
				
				thisTransform.Find ("repeatMark").gameObject.SetActive (false);
				break;
		}
	}
	
	public void GetReward ()
	{
		// Does nothing when no claim is pending.
		if (attainSum > 0) {
			attainSum--;
			
			string giveStr = string.Empty;
			
			switch (achieveType) {
				case "ra":
					// The level advances first, so the claimed level is gettedLevel - 1 in the
					// message, while gettedLevel now points at the reward to preview next.
					gettedLevel++;

					// All four icon children are hidden before one is shown again, since the
					// previous level may have used a different type.
					thisTransform.Find ("LabelReward/gem").gameObject.SetActive (false);
					thisTransform.Find ("LabelReward/cash").gameObject.SetActive (false);
					thisTransform.Find ("LabelReward/wStone").gameObject.SetActive (false);
					thisTransform.Find ("LabelReward/fStone").gameObject.SetActive (false);

					// Once every level is claimed, the preview stays on the last reward. With
					// three levels, claiming at gettedLevel 2 makes it 3, and index 2 is shown
					// again.
					if (gettedLevel < accumulateReward.Length) {
						thisTransform.Find ("LabelReward/" + accumulateRewardType[gettedLevel]).gameObject.SetActive (true);
						thisTransform.Find ("LabelReward").gameObject.GetComponent<UILabel>().text = "+" + accumulateReward[gettedLevel].ToString("n0");	
					} else {
						
						thisTransform.Find ("LabelReward/" + accumulateRewardType[gettedLevel - 1]).gameObject.SetActive (true);
						thisTransform.Find ("LabelReward").gameObject.GetComponent<UILabel>().text = "+" + accumulateReward[gettedLevel - 1].ToString("n0");	
					}

					
					// Sends type, number, new gettedLevel, currentLevel, and the claimed reward's
					// type and amount, for example "ra&0&1&3&gem&500".
					giveStr = achieveType + "&" + 
						          achieveNo.ToString() + "&" + 
							      gettedLevel.ToString() + "&" +
							      currentLevel.ToString() + "&" +
								  accumulateRewardType[gettedLevel - 1] + "&" +
								  accumulateReward[gettedLevel - 1].ToString ();
				
					rewardManager.SendMessage ("GetAccumulateReward", giveStr, SendMessageOptions.DontRequireReceiver);
					break;
				case "rr":
					// Carries attainSum after the decrement above.
					giveStr = achieveType + "&" + 
						      achieveNo.ToString() + "&" + 
						      attainSum.ToString() + "&" +
						      currentValue.ToString() + "&" +
						      rData.rewardType + "&" +
					          rData.reward.ToString();
				
					rewardManager.SendMessage ("GetRepeatReward", giveStr, SendMessageOptions.DontRequireReceiver);
					break;
				case "rc":
					// There is no separator between type and number, so constellation 3 produces
					// "rc3&" followed by reward type and amount, the same form as the rc keys
					// written by SetupData.
					giveStr = achieveType + constellationNo.ToString() + "&" +
						      rData.rewardType + "&" +
						      rData.reward.ToString();
				
					rewardManager.SendMessage ("GetConstellationReward", giveStr, SendMessageOptions.DontRequireReceiver);
					break;
			}
			
			thisTransform.Find ("LabelAttainSum").gameObject.GetComponent<UILabel>().text = attainSum.ToString();
			
			// The effect is placed beside the button under the same parent; localScale is reset
			// after parenting so it does not keep a scale adjusted for the new parent.
			GameObject effectObject = Instantiate (effectGetReward);
			
			effectObject.transform.parent = buttonGet.transform.parent.transform;
			effectObject.transform.localPosition = buttonGet.transform.localPosition;
			effectObject.transform.localScale = Vector3.one;
			
			// On the last claim the count label is cleared rather than left at 0, matching what
			// DisplayData shows for no pending claims.
			if (attainSum == 0) {
				thisTransform.Find ("LabelAttainSum").gameObject.GetComponent<UILabel>().text = string.Empty;
				buttonGet.SetActive (false);
			}
		}
	}
}
