/*
 * Each public method stores help page 1, 2 or 3 in ProjectData.HelpType and only then asks
 * stageManager by message to open help, so the receiver reads the page just chosen.
 */
using UnityEngine;

public class HelpSelect : MonoBehaviour
{
	public GameObject stageManager;

	public void HelpType1()
	{
		ProjectData.HelpType = 1;
		stageManager.SendMessage("GotoHelp",SendMessageOptions.DontRequireReceiver);
	}
	
	public void HelpType2()
	{
		ProjectData.HelpType = 2;
		stageManager.SendMessage("GotoHelp",SendMessageOptions.DontRequireReceiver);
	}
	
	public void HelpType3()
	{
		ProjectData.HelpType = 3;
		stageManager.SendMessage("GotoHelp",SendMessageOptions.DontRequireReceiver);
	}
}
