// Scene 3_inGame, part: the first stage's information popups (InformationFirst). They show once,
// on stage 1-1 when the player comes from the tutorial (tutorialNo 3), and move tutorialNo to 4;
// each page's button leads to the next, the last one closes them.
using UnityEngine;
using static Host.Kit;

namespace Host
{
	public static partial class GameScene
	{
		static partial void Tutorial()
		{
			GameObject info = Obj("InformationFirst", Engine.Find("UI Root"));
			GameObject[] pages = new GameObject[3];
			for (int i = 0; i < pages.Length; i++) pages[i] = Obj("Info" + (i + 1), info, false);
			InformationFirst first = Add<InformationFirst>(info, f =>
			{
				f.constellationNo = 1;
				f.stageNo = 1;
				f.startTutorialNo = 3;
				f.finishTutorialNo = 4;
				f.infoMain = pages;
			});
			for (int i = 0; i < pages.Length - 1; i++) Button(pages[i], "ButtonInfoNext" + (i + 1), first, "NextInfoMain");
			Button(pages[pages.Length - 1], "ButtonInfoClose", first, "FinishInfoMain");
		}
	}
}
