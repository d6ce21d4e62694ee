// Scene 7_Tutorial: built with the objects, components and inspector values its scripts read.
using UnityEngine;
using static Host.Kit;

namespace Host
{
	public static class TutorialScene
	{
		public static void Build()
		{
			GameObject root = Obj("UI Root");
			GameObject panel = Obj("PanelControl", root);
			// Five pages are built, matching amountPanel and the "1 / 5" label below, so these
			// three must change together.
			Transform[] marks = new Transform[5];
			for (int i = 0; i < 5; i++)
			{
				// Each page gets a FingerMark child 200 units below its centre, and fingerMark
				// keeps the marks in page order, with Page1 first.
				marks[i] = Obj("FingerMark", Obj("Page" + (i + 1), panel)).transform;
				marks[i].localPosition = new Vector3(0f, -200f, 0f);
			}
			GameObject tutorial = Obj("TutorialFirst");
			TutorialFirst t = Add<TutorialFirst>(tutorial, f =>
			{
				f.panelControl = panel;
				f.amountPanel = 5;
				f.lbPageNo = Label(root, "LabelPageNo", "1 / 5");
				f.outro = Obj("Outro", root, false);
				f.labelControls = Label(root, "LabelControls", "Controls").gameObject;
				f.labelItems = Label(root, "LabelItems", "Items").gameObject;
				f.fingerMark = marks;
				f.effectFingerTracking = HelpScene.FingerEffect();
			});
			Button(root, "ButtonNext", t, "NextPage");
			Button(root, "ButtonPrevious", t, "PreviousPage");
			// Only the start button is stored on TutorialFirst; the next and previous buttons are
			// not kept on it.
			t.buttonStart = Button(root, "ButtonStart", t, "GotoStartGame");
		}
	}
}
