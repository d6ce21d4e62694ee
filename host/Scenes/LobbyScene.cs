// Scene 2_Lobby: built with the objects, components and inspector values its scripts read.
// The camera sits at (0,0,-20) looking along +z with a 60° field of view on a 1080x1920 screen, so a
// stage at world (x,y,0) is drawn at screen (540 + 83.1x, 960 + 83.1y); a stage label's local
// position is its screen position less (540,960). Tapping the stage map (buttonSelectStage) at a
// label's screen position opens that stage (stage1..3 at about 291 627, 540 960, 789 1293);
// a swipe of more than 288 px changes the page.
using UnityEngine;
using static Host.Kit;

namespace Host
{
	public static partial class LobbyScene
	{
		static readonly string[] rewardTypes = { "gem", "fStone", "wStone", "cash" };

		public static void Build()
		{
			GameObject cam = Obj("Main Camera");
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0f, 0f, -20f);
			Add<Camera>(cam);

			GameObject ui = Obj("UI Root");
			StageManager sm = Add<StageManager>(Obj("StageManager"));

			// Constellations: prefabs "c_Name" with stage1..stage3 (the map reads the prefabs' stage positions).
			string[] names = { "1_Aries", "2_Taurus", "3_Gemini" };
			sm.consteletion = new StageManager.StageConsteletion[names.Length];
			for (int c = 0; c < names.Length; c++)
			{
				GameObject prefab = Engine.Prefab(names[c], p =>
				{
					for (int s = 0; s < 3; s++) Obj("stage" + (s + 1), p).transform.localPosition = new Vector3(-3f + 3f * s, -4f + 4f * s, 0f);
				});
				sm.consteletion[c] = new StageManager.StageConsteletion
				{
					consteletionObject = prefab,
					amountStage = 3,
					backgroundImage = new Texture { name = "bg" + (c + 1) },
					reward = new[] { "gem&30", "wStone&10", "fStone&" + (10 * (c + 1)) }
				};
			}

			// World: background panels, bonus planet, infinity cube, meteor.
			sm.bgPanelFirst = Obj("bgPanelFirst");
			Add<Renderer>(sm.bgPanelFirst);
			sm.bgPanelSecond = Obj("bgPanelSecond");
			Add<Renderer>(sm.bgPanelSecond);
			sm.bonusGameObject = Obj("bonusGameObject");
			sm.bonusGameObject.transform.position = new Vector3(0f, 7f, 0f);
			sm.infinityCubic = Obj("infinityCubic");
			Obj("infinityOn", sm.infinityCubic);
			sm.meteorForReward = Obj("meteorForReward");
			sm.effectExplosionMeteor = Effect("effectExplosionMeteor");

			// Player info and assets (an asset label pulses with its TweenScale when paid).
			sm.lbScoreSum = Label(ui, "lbScoreSum");
			sm.lbStarSum = Label(ui, "lbStarSum");
			GameObject assets = Obj("Assets", ui);
			GameObject[] assetLabels = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				assetLabels[i] = Label(assets, "lb" + char.ToUpper(rewardTypes[i][0]) + rewardTypes[i].Substring(1) + "Sum").gameObject;
				Add<TweenScale>(assetLabels[i], t => { t.from = Vector3.one; t.to = Vector3.one * 1.2f; t.duration = 0.2f; t.enabled = false; });
			}
			sm.lbGemSum = assetLabels[0];
			sm.lbfStoneSum = assetLabels[1];
			sm.lbwStoneSum = assetLabels[2];
			sm.lbCashSum = assetLabels[3];
			sm.effectAddAsset = Effect("effectAddAsset", p => Add<UITexture>(Obj("glowTexture", p)));
			sm.effectAddAssetColor = new[] { Color.blue, Color.red, Color.green, Color.yellow };

			// Page control.
			sm.labelConsteletionName = Label(ui, "labelConsteletionName");
			sm.buttonNextPage = Button(ui, "buttonNextPage", sm, "NextPage");
			sm.buttonPreviousPage = Button(ui, "buttonPreviousPage", sm, "PreviousPage");
			Button(ui, "buttonCurrentStage", sm, "GotoCurrentStage");
			sm.pageMark = Engine.Prefab("pageMark", p => Add<UISprite>(p));
			sm.pageMarkGroup = Obj("pageMarkGroup", ui);
			sm.colorPageMark = Color.gray;
			sm.buttonSelectStage = Obj("buttonSelectStage", ui);
			Add<UIEventTrigger>(sm.buttonSelectStage).onPress.Add(new EventDelegate(sm, "PageControl"));

			// Stage labels: one per stage of the page, under stageGroup.
			sm.stageGroup = Obj("stageGroup", ui);
			GameObject effectGetReward = Effect("effectGetReward");
			sm.stageInfoUi = Engine.Prefab("stageInfoUi", p =>
			{
				StageInfo info = Add<StageInfo>(p, s => s.effectGetReward = effectGetReward);
				Label(p, "stageName");
				Label(p, "destroyRatio", "", false);
				Obj("clearMark", p, false);
				for (int r = 1; r <= 3; r++) Sprite(p, "rank" + r, "star", false).color = Color.gray;
				foreach (string t in rewardTypes) Sprite(p, t, t, false);
				Obj("glow", p, false);
				Button(p, "buttonGetReward", info, "GetReward").gameObject.SetActive(false);
				Label(p, "rewardAmount", "", false);
			});
			sm.destroyLabelColor = Color.white;
			sm.destroyPerfectColor = Color.yellow;
			sm.rewardDisableColor = Color.gray;
			sm.stageSelectionUi = Obj("stageSelectionUi", ui);
			sm.stageSelectionFighter = Sprite(ui, "stageSelectionFighter", "fighter").gameObject;
			sm.whereFighter = Obj("whereFighter", ui);
			Obj("leftArrow", sm.whereFighter);
			Obj("rightArrow", sm.whereFighter);
			sm.markChallengedStage = Obj("markChallengedStage", ui);

			// Input block behind popups: fades in to the given alpha, and switches off once faded out.
			GameObject collider = Obj("popupCollider", ui);
			Add<UISprite>(collider).alpha = 0f;
			TweenControl cc = Add<TweenControl>(collider, t => t.tweenType = 3);
			Add<TweenAlpha>(collider, t => { t.from = 0f; t.duration = 0.2f; t.enabled = false; t.onFinished.Add(new EventDelegate(cc, "CompleteTween")); });
			sm.popupCollider = collider;
			sm.transitionManager = Obj("transitionManager", ui);

			// Stage detail popup.
			GameObject detail = Obj("popupDetailStage", ui);
			PopupDetailStage pd = Add<PopupDetailStage>(detail);
			Add<TweenPosition>(detail, t => { t.duration = 0.3f; t.enabled = false; });
			Add<TweenScale>(detail, t => { t.from = Vector3.zero; t.duration = 0.3f; t.enabled = false; t.onFinished.Add(new EventDelegate(pd, "CompleteTween")); });
			Add<TweenAlpha>(Sprite(detail, "panelFrame").gameObject, t => t.enabled = false);
			Button(detail, "ButtonStartGame", sm, "GameStart");
			Button(detail, "ButtonRetryGame", sm, "GameRetry");
			Button(detail, "ButtonClose", sm, "ClosePopupDetailStage");
			foreach (string t in rewardTypes) Sprite(detail, t, t, false);
			Label(detail, "amountReward");
			pd.stageManager = sm.gameObject;
			pd.lbStageName = Label(detail, "lbStageName", "NO RECORD");
			pd.lbPlayDate = Label(detail, "lbPlayDate");
			pd.lbScore = Label(detail, "lbScore", "0");
			pd.destroyRatio = Label(detail, "LabelRatioDestroy", "", false).gameObject;
			pd.firstColor = Color.gray;
			pd.rank1 = Sprite(detail, "rank1", "star");
			pd.rank2 = Sprite(detail, "rank2", "star");
			pd.rank3 = Sprite(detail, "rank3", "star");
			pd.rank1.color = pd.rank2.color = pd.rank3.color = pd.firstColor;
			pd.popupCollider = collider;
			pd.effectGetReward = effectGetReward;
			sm.popupDetailStage = detail;

			// Bonus game offer, infinity mode, records, to-be-continued, exit, network notice.
			sm.popupBonusGame = Popup(ui, "popupBonusGame");
			Button(sm.popupBonusGame, "ButtonBonusGameStart", sm, "BonusGameStart");

			GameObject bottom = Obj("BottomGroup", ui);
			Add<UiSpriteSizeForAdmob>(bottom);
			UISprite frame = Sprite(ui, "bgMapFrame", "frame");
			frame.width = 1080;
			frame.height = 1920;
			Add<UiSpriteSizeForAdmob>(frame.gameObject, a => a.changeSize = true);
			sm.buttonInfinity = Button(bottom, "buttonInfinity", sm, "OpenPopupUnlimited").gameObject;
			Label(sm.buttonInfinity, "lbInfinityLife");
			Label(sm.buttonInfinity, "lbCountdownRecharge");
			sm.popupUnlimitedGame = Popup(ui, "popupUnlimitedGame");
			foreach (string n in new[] { "lbHighScore", "lbLastChallengeDate", "lbPlayTime" }) Label(sm.popupUnlimitedGame, n);
			Add<TweenAlpha>(Sprite(sm.popupUnlimitedGame, "panelFrame").gameObject, t => t.enabled = false);
			Button(sm.popupUnlimitedGame, "ButtonStartUnlimited", sm, "GameStartUnlimited");
			Button(sm.popupUnlimitedGame, "ButtonClose", sm, "ClosePopupUnlimited");

			sm.popupNewRecord = Popup(ui, "popupNewRecord");
			Label(sm.popupNewRecord, "description");
			sm.popupTobeContinued = Popup(ui, "popupTobeContinued");
			Button(sm.popupTobeContinued, "ButtonClose", sm, "PopupCloseToBeContinued");
			sm.popupExit = Popup(ui, "popupExit");
			Button(sm.popupExit, "ButtonQuit", sm, "QuitApp");
			Button(sm.popupExit, "ButtonCancel", sm, "PopupCloseExit");
			Button(bottom, "ButtonExit", sm, "PopupOpenExit");
			Button(bottom, "ButtonSpaceMap", sm, "GotoSpaceMap");
			sm.popupNetworkkNotReachable = Popup(ui, "popupNetworkNotReachable");

			// Cash mob target marker and the meteor reward.
			sm.cashMobUi = Obj("cashMobUi", ui);
			Obj("leftArrow", sm.cashMobUi);
			Obj("rightArrow", sm.cashMobUi);
			Button(sm.cashMobUi, "buttonGotoCashMob", sm, "GotoCashMobPage");
			sm.buttonForMeteorReward = Button(ui, "buttonForMeteorReward", sm, "PopupOpenMeteroReward").gameObject;
			sm.rewardMeteor = new[]
			{
				new StageManager.RewardSimple { rewardType = "gem", reward = 10 },
				new StageManager.RewardSimple { rewardType = "cash", reward = 100 }
			};
			sm.popupMeteorReward = Popup(ui, "popupMeteorReward");
			Sprite(sm.popupMeteorReward, "gem", "gem", false);
			Sprite(sm.popupMeteorReward, "cash", "cash", false);
			Label(sm.popupMeteorReward, "amountReward");
			Button(sm.popupMeteorReward, "Button_rewardWithAd", sm, "GetMeteorRewardWithAd");
			Button(sm.popupMeteorReward, "Button_getReward", sm, "GetMeteorReward");

			Panels();
		}

		// A popup that TweenControl scales in (ReplayTween) and out (ReverseTween), switched off once out.
		static GameObject Popup(GameObject parent, string name)
		{
			GameObject p = Obj(name, parent);
			TweenControl c = Add<TweenControl>(p, t => t.tweenType = 2);
			Add<TweenScale>(p, t => { t.from = Vector3.zero; t.duration = 0.3f; t.enabled = false; t.onFinished.Add(new EventDelegate(c, "CompleteTween")); });
			return p;
		}

		// A short-lived effect prefab that removes itself a second after it appears.
		static GameObject Effect(string name, System.Action<GameObject> fill = null)
		{
			return Engine.Prefab(name, p => { Add<SelfDestroy>(p, s => s.destoryTime = 1f); if (fill != null) fill(p); });
		}

		// The lobby panels (LobbyScene.Panels.cs) run last and find what they need with Engine.Find.
		static partial void Panels();
	}
}
