/*
 * Keeps the stage number it receives by message, and on GetReward asks stageManager to grant that
 * stage's star reward, then spawns effectGetReward as a sibling at this object's local position
 * with unit scale.
 */
using UnityEngine;

public class StageInfo : MonoBehaviour
{
	public GameObject stageManager;
	
	int stageNo;

	public GameObject effectGetReward;

	void SetStageNo(int n)
	{
		stageNo = n;
	}

	public void GetReward()
	{
		stageManager.SendMessage("GetRewardForStar",stageNo,SendMessageOptions.DontRequireReceiver);
		
		GameObject objEffect = Instantiate (effectGetReward);
		objEffect.transform.parent = transform.parent.transform;
		objEffect.transform.localPosition = transform.localPosition;
		objEffect.transform.localScale = Vector3.one;
	}
}
