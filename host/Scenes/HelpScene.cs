// Scene 6_Help: built with the objects, components and inspector values its scripts read.
using UnityEngine;
using static Host.Kit;

namespace Host
{
	public static class HelpScene
	{
		public static void Build()
		{
			GameObject root = Obj("UI Root");
			GameObject tabs = Obj("Tabs", root);
			GameObject group = Obj("PanelGroup", root);
			GameObject control = Obj("PanelControl", group);
			GameObject pager = Obj("PageControl", root);
			GameObject help = Obj("TutorialManager");
			// The manager is added before any button because every button below needs it as the
			// target of its handler.
			TutorialManager m = Add<TutorialManager>(help, t =>
			{
				t.panelGroup = group;
				t.panelControl = control;
				t.panelItems = Obj("PanelItems", group);
				t.selectMark = Sprite(tabs, "SelectMark").gameObject;
				t.lbPageNo = Label(pager, "LabelPageNo", "1 / 1");
				t.pageControlGroup = pager;
				// Three panel counts, the same number as the tab buttons built below.
				t.amountPanelByType = new[] { 4, 3, 1 };
				t.transitionManager = Obj("TransitionManager", root, false);
				t.fingerMark = new[] { Obj("FingerMark", Obj("Page1", control)).transform };
				t.effectFingerTracking = FingerEffect();
			});
			// names and handlers are paired by index. Tab i sits at x = -300 + 300·i, so the three
			// tabs land at -300, 0 and 300 on row 800.
			string[] names = { "ButtonControl", "ButtonRules", "ButtonItems" };
			string[] handlers = { "SelectControl", "SelectRules", "SelectItems" };
			for (int i = 0; i < 3; i++)
				Button(tabs, names[i], m, handlers[i]).transform.localPosition = new Vector3(-300f + 300f * i, 800f, 0f);
			// These lookups find the tabs just made by their names. A renamed entry in names makes
			// transform.Find return null, and this line then throws.
			m.buttonControl = Find(tabs, names[0]);
			m.buttonRules = Find(tabs, names[1]);
			m.buttonItemsl = Find(tabs, names[2]);
			Button(pager, "ButtonNext", m, "NextPage");
			Button(pager, "ButtonPrevious", m, "PreviousPage");
			Button(root, "ButtonBack", m, "GotoLobby");
		}

		static GameObject Find(GameObject parent, string name) { return parent.transform.Find(name).gameObject; }

		// The blinking mark over a finger position: a sprite that removes itself.
		public static GameObject FingerEffect()
		{
			return Engine.Prefab("EffectFingerTracking", go =>
			{
				Add<UISprite>(go);
				// The short destoryTime of 0.3 keeps each finger mark brief.
				Add<SelfDestroy>(go, s => s.destoryTime = 0.3f);
			});
		}
	}
}
