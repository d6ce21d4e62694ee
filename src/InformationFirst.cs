using UnityEngine;

public class InformationFirst : MonoBehaviour {

	public int constellationNo;
	public int stageNo;
	
	int infoNo = 0;
	public int startTutorialNo; //이 숫자가 나오면 시작해라..!!
	public int finishTutorialNo; // tutorialNo를 이 숫자로 바꾸고, 넘어간다..!!
	
	public GameObject[] infoMain = new GameObject[1];
	public float displayTime = 1.0f;	
	
	/// <summary>
	/// The panel survives only on its own constellation and stage, and only when the saved tutorial
	/// step has not passed startTutorialNo.
	/// </summary>
	void Start () 
	{	//stage와 constellation이 일치하는 것이 없으면 파괴시키삼..! 
		if(ProjectData.selectConstellation != constellationNo)
		{
			Destroy(gameObject);
			return;
		}

		if(ProjectData.selectStage != stageNo)
		{
			Destroy(gameObject);
			return;
		}

		// When tutorialNo is below startTutorialNo, the object stays but nothing is hidden or
		// scheduled.
		if(ProjectData.tutorialNo > startTutorialNo)
		{
			Destroy(gameObject);
		}
		else if(ProjectData.tutorialNo == startTutorialNo)
		{
			for(int i = 0; i < infoMain.Length; i++)
			{
				infoMain[i].SetActive(false);
			}
			Invoke("OnInfoMain", displayTime);
		}
	}
	

	void OnInfoMain()
	{
		infoMain[0].SetActive(true);
		// The step is saved as soon as the first panel shows, so closing the game mid-tutorial
		// does not repeat it.
		ProjectData.tutorialNo = finishTutorialNo; //그리고 튜토리얼 번호 끝냄..
		PlayerPrefs.SetInt("tutorialNo", ProjectData.tutorialNo);
	}
	
	public void NextInfoMain() // 버튼 눌렀을 때, 호출 되는 함수..
	{
		// No bounds check here; each call moves one panel further, and the button for the last
		// panel must not call this.
		infoMain[infoNo].SetActive(false);
		infoNo += 1;
		// Waits 0.3 seconds between hiding one panel and showing the next.
		Invoke("InfoMainActiveOn", 0.3f);
	}

	void InfoMainActiveOn()
	{
		infoMain[infoNo].SetActive(true);
	}

	public void FinishInfoMain() // 버튼을 눌렀을 때, 호출 되는 함수..
	{
		infoMain[infoNo].SetActive(false);
	}

	void Update()
	{
		// GetKey is true on every frame the key is held, so this runs repeatedly; it only hides
		// the current panel.
		if(Input.GetKey(KeyCode.Escape))
		{
			FinishInfoMain();
		}
	}
}
