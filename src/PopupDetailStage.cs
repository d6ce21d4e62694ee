/*
 * Shows one stage's record in a popup. Other objects fill it by calling the Set methods by name,
 * and ReplayTween and ReverseTween play the position and scale tweens forward or back.
 * CompleteTween does nothing after a forward play. After a reverse it resets the labels, rank
 * marks, reward icons and ratio, then deactivates the popup so the next opening starts from a
 * blank state.
 */
using UnityEngine;

public class PopupDetailStage : MonoBehaviour
{
	public GameObject stageManager;
	
	string rewardType = string.Empty;

	int stageNo;
	int rewardAmount;

	public GameObject effectGetReward;

	public UILabel lbStageName;
	public UILabel lbPlayDate;
	public UILabel lbScore;
	public GameObject destroyRatio;

	public UISprite rank1;
	public UISprite rank2;
	public UISprite rank3;
	public Color firstColor;

	public GameObject popupCollider;

	void SetStageNo(int n)
	{
		stageNo = n;
	}

	void SetStageName(string s)
	{
		lbStageName.text = s;
	}

	void SetPlayDate(string s)
	{
		lbPlayDate.text = s;
	}

	void SetScore(int score)
	{
		// The n0 format adds group separators for the current culture with no decimals, e.g.
		// 1234567 becomes "1,234,567".
		lbScore.text = System.String.Format("{0:n0}",score);
	}
	
	void SetStarA(int n)
	{
		// A mark is only ever brightened here; ResetRankMark sets all three back to firstColor.
		if(n>0) rank1.color = Color.white;
	}
	
	void SetStarB(int n)
	{
		if(n>0) rank2.color = Color.white;
	}
	
	void SetStarC(int n)
	{
		if(n>0) rank3.color = Color.white;
	}

	void SetRewardType(string type)
	{
		rewardType = type;
		
		// type must name a direct child such as "gem", "fStone", "wStone" or "cash"; otherwise
		// Find returns null and the call throws.
		transform.Find(type).gameObject.SetActive(true);
	}

	void SetRewardAmount(int n)
	{
		rewardAmount = n;

		transform.Find("amountReward").GetComponent<UILabel>().text = n.ToString();
	}

	void SetRewardStatus(int n)
	{
		// Status 2 makes the reward icons and amount fully transparent, because Vector4.zero
		// converts to a clear Color. Statuses 0 and 1 leave them as they are.
		switch(n)
		{
		case 0:
			break;
		case 1:
			break;
		case 2:
			transform.Find("gem").GetComponent<UISprite>().color = Vector4.zero;
			transform.Find("fStone").GetComponent<UISprite>().color = Vector4.zero;
			transform.Find("wStone").GetComponent<UISprite>().color = Vector4.zero;
			transform.Find("cash").GetComponent<UISprite>().color = Vector4.zero;
			transform.Find("amountReward").GetComponent<UILabel>().color = Vector4.zero;
			break;
		}
	}

	void SetDestroyRatio(string ratio)
	{
		destroyRatio.SetActive(true);

		// Shows the ratio with a percent sign, e.g. "85" becomes "85%".
		destroyRatio.GetComponent<UILabel>().text = ratio+"%";
	}

	void ResetRankMark()
	{
		rank1.color = firstColor;
		rank2.color = firstColor;
		rank3.color = firstColor;
	}

	void ReplayTween()
	{
		// Lets CompleteTween tell a finished opening from a finished closing.
		toForward = true;

		popupCollider.SetActive(true);
	
		GetComponent<TweenPosition>().PlayForward();
		GetComponent<TweenScale>().PlayForward();
	}

	void ReverseTween()
	{
		toForward = false;

		GetComponent<TweenPosition>().PlayReverse();
		GetComponent<TweenScale>().PlayReverse();
	}

	bool toForward=true;

	public void CompleteTween()
	{
		// After an opening, return at once so the content just filled in is not wiped.
		if(toForward==true)return;

		SetStageName ("NO RECORD");
		SetPlayDate(" ");
		SetScore(0);
		ResetRankMark();
		
		popupCollider.SetActive(false);
		
		// The popup is deactivated before its children are restored; Transform.Find still finds
		// inactive children.
		gameObject.SetActive(false);
		
		// Undoes the transparency from status 2, so the next record's reward is visible again.
		transform.Find("gem").GetComponent<UISprite>().color = Color.white;
		transform.Find("fStone").GetComponent<UISprite>().color = Color.white;
		transform.Find("wStone").GetComponent<UISprite>().color = Color.white;
		transform.Find("cash").GetComponent<UISprite>().color = Color.white;
		transform.Find("amountReward").GetComponent<UILabel>().color = Color.white;
		
		transform.Find("gem").gameObject.SetActive(false);
		transform.Find("fStone").gameObject.SetActive(false);
		transform.Find("wStone").gameObject.SetActive(false);
		transform.Find("cash").gameObject.SetActive(false);
		
		destroyRatio.SetActive(false);
	}
}
