// Scene 2_Lobby, its panels: achievements, login calendar, constellation reward, gacha (RewardManager,
// RewardPanel, GachaManager), the currency store (PurchaseManager, PurchasePanel), settings
// (SetupOptions), languages (LanguageManager), help (HelpSelect) and Play Games (GPGManager), hooked
// onto the lobby base's StageManager. Labels "text&index" go through the LanguageManager.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using static Host.Kit;

namespace Host
{
	public static partial class LobbyScene
	{
		/// <summary>
		/// Implements LobbyScene's partial hook by handing the whole panel build to
		/// LobbyPanels.Build.
		/// </summary>
		static partial void Panels() { LobbyPanels.Build(); }
	}

	static class LobbyPanels
	{
		/// <summary>
		/// Icons turns each name into an inactive sprite child that has the same name and image.
		/// </summary>
		static readonly string[] assets = { "gem", "cash", "wStone", "fStone" };

		// A popup that TweenControl opens (ReplayTween) and closes (ReverseTween, then switched off).
		static GameObject Popup(GameObject parent, string name, bool active = false, int tweenType = 2)
		{
			GameObject go = Obj(name, parent, active);
			TweenControl control = Add<TweenControl>(go, c => c.tweenType = tweenType);
			// Type 0 slides in from 2000 units below. Any other type scales up from 0.8 of full
			// size.
			UITweener tween = tweenType == 0 ? Add<TweenPosition>(go, t => t.from = new Vector3(0f, -2000f, 0f)) : (UITweener)Add<TweenScale>(go, t => t.from = new Vector3(0.8f, 0.8f, 1f));
			tween.duration = 0.2f;
			// The tween is switched off so nothing plays on load. When it finishes, it calls
			// CompleteTween on the same TweenControl.
			tween.enabled = false;
			tween.onFinished.Add(new EventDelegate(control, "CompleteTween"));
			return go;
		}

		static void Icons(GameObject parent)
		{
			// Each icon child starts inactive, so a panel shows no asset icon until something
			// switches one on.
			foreach (string a in assets) Sprite(parent, a, a, false);
		}

		static GameObject At(GameObject go, float x, float y)
		{
			go.transform.localPosition = new Vector3(x, y, 0f);
			return go;
		}

		static RewardData Reward(string name, string description, int goal, string type, int reward)
		{
			return new RewardData { name = name, description = description, goalScore = goal, rewardType = type, reward = reward };
		}

		// Accumulated tiers: goal i pays rewards[i] of types[i % types.Length].
		static RewardData[] Tiers(string name, string description, int[] goals, string[] types, int[] rewards)
		{
			// Types repeat by i % types.Length. starAcquire's goals 3, 9, 15, 21, 27 over {gem,
			// cash} pay gem 100, cash 5, gem 300, cash 10, gem 1000. rewards needs at least as
			// many entries as goals, and an empty types array makes the modulo throw.
			return goals.Select((g, i) => Reward(name, description, g, types[i % types.Length], rewards[i])).ToArray();
		}

		public static void Build()
		{
			// StageManager must already be in the scene: FindAll()[0] throws if there is none, and
			// the first one found is used if there are several.
			GameObject ui = Engine.Find("UI Root");
			StageManager sm = Engine.FindAll<StageManager>()[0];
			GameObject smo = sm.gameObject;
			GameObject root = Obj("LobbyPanels", ui);
			// One one-second reward effect is shared by the reward panel prefab and by
			// RewardManager.
			GameObject effectGet = Engine.Prefab("EffectGetReward", p => Add<SelfDestroy>(p, s => s.destoryTime = 1f));
			LanguageManager language = Add<LanguageManager>(Obj("LanguageManager", root));
			GameObject lm = language.gameObject;

			// Notices and the purchase progress.
			GameObject amountCash = Popup(root, "PopupAmountCash");
			Label(amountCash, "LabelAmountCash", "CASH&1");
			GameObject failed = Popup(root, "PopupFailedPurchase");
			Label(failed, "LabelFailedPurchase", "PURCHASE FAILED&2");
			// Closing goes through the popup's own TweenControl, so the popup plays its reverse
			// tween instead of vanishing at once.
			Button(failed, "ButtonCloseFailedPurchase", failed.GetComponent<TweenControl>(), "ReverseTween");
			// The progress panel is a plain inactive object, not a tweened popup, and is handed to
			// StageManager at the end.
			GameObject progress = Obj("PurchaseProgressPanel", root, false);

			// Gacha: the rolled group runs down through the window (GachaManager's collider); the
			// trigger follows the chosen item, so the roll stops with that item in the window.
			GameObject gacha = Popup(root, "PopupGacha");
			GameObject group = Obj("GachaGroup", gacha);
			string[] gachaSprites = { "gem200", "gem500", "cash15", "cash30", "wStone5", "fStone5", "stones10", "jackpot" };
			GameObject[] items = new GameObject[gachaSprites.Length];
			// Item i is placed at y = 50·i, so the eight items stack from 0 to 350 in array order,
			// the same order as gachaItem.
			for (int i = 0; i < items.Length; i++) items[i] = At(Sprite(group, "GachaItem" + i, gachaSprites[i]).gameObject, 0f, i * 50f);
			GameObject trigger = Obj("GachaTrigger", gacha);
			Add<SphereCollider>(trigger, c => c.radius = 12f);
			GameObject window = Obj("GachaManager", gacha);
			Add<SphereCollider>(window, c => c.radius = 12f);
			GachaManager gm = Add<GachaManager>(window, g =>
			{
				g.stageManager = smo;
				g.gachaItem = items;
				g.gachaGroup = group;
				g.triggerObject = trigger;
				g.getPanelColor = Color.yellow;
				g.effectPressButton = Obj("EffectPressButton", gacha, false);
			});
			// These buttons are made after the component because each needs gm as its target;
			// their objects are then stored back on gm.
			gm.buttonStopRolling = Button(gacha, "ButtonStopGacha", gm, "StopRolling").gameObject;
			gm.buttonShowRewardAd = Button(gacha, "ButtonGachaAd", gm, "GetRandomRewardAd").gameObject;
			gm.buttonGetReward = Button(gacha, "ButtonGachaGet", gm, "GetRandomReward").gameObject;
			// Closing the gacha is handled by StageManager, not by GachaManager.
			Button(gacha, "ButtonCloseGacha", sm, "PopupCloseGacha");

			// Rewards.
			GameObject rmo = Obj("RewardManager", root);
			RewardManager rm = Add<RewardManager>(rmo);
			UIButton achievement = Button(root, "ButtonAchievement", rm, "PopupOpenReward");
			// Unlike the other popups, this one starts active and slides (type 0) instead of
			// scaling.
			GameObject popupReward = Popup(root, "PopupAchievement", true, 0);
			Label(popupReward, "LabelAchievement", "ACHIEVEMENTS&3");
			Label(popupReward, "lbAttainAmount");
			Button(popupReward, "ButtonCloseAchievement", rm, "PopupCloseReward");
			// This prefab later becomes RewardManager's rewardPanelItem, next to the PanelGroup
			// made under the achievement popup.
			GameObject panel = Engine.Prefab("RewardPanelItem", p =>
			{
				RewardPanel rp = Add<RewardPanel>(p, r => r.effectGetReward = effectGet);
				Sprite(p, "ButtonSelect", "panel");
				// LabelAccumulateLevel is a child of LabelTitle, not of the panel itself.
				Label(Label(p, "LabelTitle").gameObject, "LabelAccumulateLevel");
				Label(p, "LabelDescription");
				Label(p, "LabelProgress");
				Add<UISlider>(Obj("SliderProgress", p));
				Icons(Label(p, "LabelReward").gameObject);
				Label(p, "LabelAttainSum");
				Label(p, "LabelTargetAmount");
				Obj("repeatMark", p, false);
				// The Get button needs rp as its target, so it is made after the component and
				// stored back on it.
				rp.buttonGet = Button(p, "ButtonGet", rp, "GetReward").gameObject;
			});

			GameObject timeReward = Popup(root, "PopupTimeReward");
			GameObject count = Label(timeReward, "countTimeRewardPopup").gameObject;
			Obj("glow", count, false);
			GameObject slider = Obj("SliderProgress", count);
			Add<UISlider>(slider);
			Add<UISprite>(slider);
			for (int i = 1; i <= 7; i++)
			{
				// Day i sits at x = -300 + 100·i, so days 1 to 7 run from -200 to 400 on one row.
				GameObject day = At(Sprite(timeReward, "RewardData" + i, "day").gameObject, -300f + 100f * i, 0f);
				Label(day, "name");
				Icons(day);
				Label(day, "rewardAmount");
				// Each day also gets the four inactive asset icons and an inactive gift sprite.
				Sprite(day, "gift", "gift", false);
			}
			Button(timeReward, "ButtonCloseTimeReward", rm, "PopupCloseTimeReward");
			UIButton timeButton = Button(root, "ButtonTimeReward", rm, "PopupOpenTimeReward");

			UIButton perfect = Button(root, "PerfectGame", rm, "PopupOpenPerfectGame");
			GameObject popupPerfect = Popup(root, "PopupPerfectGame");
			// The button and its popup get the same three children, so both carry the same
			// progress slider and label.
			foreach (GameObject p in new[] { perfect.gameObject, popupPerfect })
			{
				Obj("LabelPerfect", p, false);
				Add<UISlider>(Obj("SliderProgress", p));
				Label(p, "LabelProgress");
			}
			Obj("EffectReward", perfect.gameObject, false);
			// The collect button starts hidden.
			Button(popupPerfect, "ButtonGetReward", rm, "GetConstellationReward").gameObject.SetActive(false);
			Icons(popupPerfect);
			Label(popupPerfect, "LabelTitle");
			Label(popupPerfect, "LabelReward");
			Button(popupPerfect, "ButtonClosePerfectGame", rm, "PopupClosePerfectGame");

			// The random reward button opens the gacha through StageManager. Its rewardOn child
			// starts inactive.
			UIButton random = Button(root, "ButtonRandomReward", sm, "PopupOpenGacha");
			Obj("rewardOn", random.gameObject, false);
			GameObject getReward = Popup(root, "PopupGetReward");
			Icons(getReward);
			Label(getReward, "amountReward");

			// universeConqueror gets one entry per constellation, so StageManager's consteletion
			// array must already be set when this runs.
			int constellations = sm.consteletion.Length;
			rm.stageManager = smo;
			rm.languageManager = lm;
			rm.popupReward = popupReward;
			rm.panelGroup = Obj("PanelGroup", popupReward);
			rm.rewardPanelItem = panel;
			rm.popupTimeReward = timeReward;
			rm.effectHaveReward = Obj("EffectHaveReward", achievement.gameObject);
			rm.effectGetReward = effectGet;
			rm.repeatRewardPanelColor = new Color(0.6f, 0.8f, 1f);
			rm.perfectGame = perfect.gameObject;
			rm.popupPerfectGame = popupPerfect;
			rm.buttonRandomRewardAd = random.gameObject;
			rm.countdownRandomRewardAd = Label(random.gameObject, "LabelCountdownRandomReward");
			rm.popupGetReward = getReward;
			rm.countTimeReward = Label(timeButton.gameObject, "LabelCountTimeReward");
			rm.todayColor = Color.white;
			rm.passedColor = Color.gray;
			rm.getColor = Color.yellow;
			rm.tempLog = Label(root, "LabelRewardLog");
			// Type lists for Tiers: gem alone, the two stones alternating, or gem and cash
			// alternating.
			string[] gem = { "gem" }, stones = { "wStone", "fStone" }, mixed = { "gem", "cash" };
			rm.starAcquire = Tiers("STAR COLLECTOR&10", "Collect stars&11", new[] { 3, 9, 15, 21, 27 }, mixed, new[] { 100, 5, 300, 10, 1000 });
			rm.wingmanCollector = Tiers("WINGMAN COLLECTOR&12", "Own wingmen&13", new[] { 2, 4, 6, 8, 10 }, gem, new[] { 200, 400, 600, 800, 1000 });
			rm.fighterCollector = Tiers("FIGHTER COLLECTOR&14", "Own fighters&15", new[] { 2, 4, 6, 8, 10 }, gem, new[] { 200, 400, 600, 800, 1000 });
			// Over {wStone, fStone}, the goals 1, 5, 10, 20, 40 pay wStone 5, fStone 5, wStone 10,
			// fStone 10, wStone 20.
			rm.superFighter = Tiers("SUPER FIGHTER&16", "Upgrade fighters&17", new[] { 1, 5, 10, 20, 40 }, stones, new[] { 5, 5, 10, 10, 20 });
			rm.wingmanUpgrade = Tiers("WINGMAN UPGRADE&18", "Level up wingmen&19", new[] { 1, 5, 10, 20, 40 }, stones, new[] { 5, 5, 10, 10, 20 });
			rm.enemyDestroyer = Tiers("ENEMY DESTROYER&20", "Destroy enemies&21", new[] { 100, 500, 1000, 5000, 10000 }, gem, new[] { 100, 200, 300, 500, 1000 });
			// Four goals over {gem, cash}: gem 200 at 10000, cash 10 at 50000, gem 500 at 100000,
			// cash 30 at 500000.
			rm.infinityHighScore = Tiers("INFINITY MASTER&22", "Infinity mode high score&23", new[] { 10000, 50000, 100000, 500000 }, mixed, new[] { 200, 10, 500, 30 });
			rm.highScore = Tiers("HIGH SCORER&24", "Total score&25", new[] { 10000, 100000, 500000, 1000000 }, mixed, new[] { 200, 10, 500, 30 });
			// Single goals are plain RewardData entries, not tier arrays.
			rm.rGemAcquire = Reward("GEM HUNTER&26", "Pick up gems&27", 500, "gem", 50);
			rm.rUseBomb = Reward("BOMBER&28", "Drop bombs&29", 20, "gem", 50);
			rm.rBossShooter = Reward("BOSS SHOOTER&30", "Destroy bosses&31", 5, "wStone", 5);
			rm.rHonorableDeath = Reward("HONORABLE DEATH&32", "Lose fighters&33", 10, "fStone", 5);
			rm.rItemCollector = Reward("ITEM COLLECTOR&34", "Pick up items&35", 50, "gem", 100);
			rm.cashMob = Reward("CASH MOB", "", 1, "cash", 10);
			// Even c pays gem 1000·(c + 1) and odd c pays cash 20·(c + 1). So c = 0 gives gem
			// 1000, c = 1 gives cash 40 and c = 2 gives gem 3000.
			rm.universeConqueror = Enumerable.Range(0, constellations).Select(c => new RewardSimple { rewardType = c % 2 == 0 ? "gem" : "cash", reward = c % 2 == 0 ? 1000 * (c + 1) : 20 * (c + 1) }).ToArray();
			string[] dayTypes = { "gem", "cash", "gem", "wStone", "gem", "fStone", "cash" };
			int[] dayRewards = { 100, 5, 200, 10, 300, 10, 20 };
			// Day d (0 to 6) pays dayTypes[d] and dayRewards[d] with a goal of 1; for example, day
			// 4 (d = 3) pays wStone 10. Both arrays must keep seven entries.
			rm.timeReward = Enumerable.Range(0, 7).Select(d => Reward("DAY " + (d + 1), "", 1, dayTypes[d], dayRewards[d])).ToArray();

			// Currency store: tabs, panels made from purchaseList, the lack effect.
			GameObject pmo = Obj("PurchaseManager", root);
			PurchaseManager pm = Add<PurchaseManager>(pmo);
			GameObject popupPurchase = Popup(root, "PopupPurchase");
			Obj("SelectionTab", popupPurchase);
			pm.tabCash = At(Button(popupPurchase, "TabCash", pm, "SelectTabCash").gameObject, -300f, 700f);
			pm.tabGem = At(Button(popupPurchase, "TabGem", pm, "SelectTabGem").gameObject, 0f, 700f);
			pm.tabItem = At(Button(popupPurchase, "TabItem", pm, "SelectTabItems").gameObject, 300f, 700f);
			Button(popupPurchase, "ButtonClosePurchase", pm, "PopupClosePurchaser");
			// A factory for the two product prefabs. height sets the sprite height, and unique
			// chooses the single-offer children and description instead of the amount labels.
			System.Func<string, int, bool, GameObject> item = (name, height, unique) => Engine.Prefab(name, p =>
			{
				p.tag = "Respawn";
				Add<UISprite>(p).height = height;
				PurchasePanel pp = Add<PurchasePanel>(p);
				Label(p, "LabelItemName");
				if (unique)
				{
					Obj("noAds1", p, false);
					Obj("rookiePackage1", p, false);
					Label(p, "LabelDescription", "No more ads, with cash and gems&36", false);
				}
				else
				{
					Label(p, "LabelDisplayAmount");
					Icons(Label(p, "LabelAmount").gameObject);
				}
				GameObject buy = Button(p, "ButtonPurchase", pp, "PurchaseProduct").gameObject;
				Label(buy, "LabelPrice");
				Label(buy, "LabelCurrencyUnit", "BUY&37");
				Sprite(buy, "iconCoin", "cash", false);
			});
			pm.mainManager = smo;
			pm.languageManager = lm;
			pm.popupPurchase = popupPurchase;
			pm.itemPurchase = item("ItemPurchase", 140, false);
			pm.itemPurchaseUnique = item("ItemPurchaseUnique", 300, true);
			pm.panelGroup = Obj("PanelGroup", popupPurchase);
			pm.panelColorCoin = Color.yellow;
			pm.panelColorGem = Color.blue;
			pm.effectLackCoin = Obj("EffectLackCoin", popupPurchase, false);
			// The lack effect switches itself off one second after it is shown.
			Add<SelfSetActiveOff>(pm.effectLackCoin, s => s.offTime = 1f);
			Button(root, "ButtonPurchaseCash", pm, "PopupOpenPurchaseCoin");
			Button(root, "ButtonPurchaseGem", pm, "PopupOpenPurchaseGem");
			Button(root, "ButtonPurchaseStone", pm, "PopupOpenPurchaseStone");

			// Settings: options on/off (the "on" button shows while the option is off), languages, credits, links.
			GameObject setup = Popup(root, "PopupSetup");
			Label(setup, "LabelSetup", "SETTINGS&4");
			SetupOptions so = Add<SetupOptions>(Obj("SetupOptions", root), s =>
			{
				s.popupSetup = setup;
				s.addressMarket = "market://details?id=APP_ID_PLACEHOLDER";
				s.addressReview = "https://play.google.com/store/apps/details?id=APP_ID_PLACEHOLDER";
				s.addressSocial = "https://www.facebook.com/SOCIAL_PAGE_PLACEHOLDER";
			});
			string[] options = { "Sound", "Music", "Bloom", "Viblation" };
			GameObject[] onButtons = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				// Each option's Off and On buttons call handlers built from its name; Sound gives
				// SoundOff and SoundOn. Renaming an entry in options therefore changes the handler
				// names too.
				Button(setup, "Button" + options[i] + "Off", so, options[i] + "Off");
				onButtons[i] = Button(setup, "Button" + options[i] + "On", so, options[i] + "On").gameObject;
			}
			so.buttonSoundOn = onButtons[0];
			so.buttonMusicOn = onButtons[1];
			so.buttonBloomOn = onButtons[2];
			so.buttonViblationOn = onButtons[3];
			string[] languages = { "English", "Korean", "ChineseSimplified", "ChineseTraditional", "Japanese", "Spanish", "Russian", "Portuguese", "Turkish", "Thai", "Vietnamese", "German", "French" };
			so.languageButton = new Transform[languages.Length];
			for (int i = 0; i < languages.Length; i++)
				so.languageButton[i] = At(Button(setup, "Button" + languages[i], so, "SetLanguage" + languages[i]).gameObject, -300f + 200f * (i % 4), -200f - 100f * (i / 4)).transform;
			so.languageSelection = Sprite(setup, "LanguageSelection", "selection").gameObject;
			// The credits popup is nested in the settings popup, but StageManager opens and closes
			// it.
			GameObject credits = Popup(setup, "CreditsGroup");
			Label(credits, "LabelCredits", "CREDITS&5");
			Button(credits, "ButtonCloseCredits", sm, "PopupCloseCredits");
			Button(setup, "ButtonCredits", sm, "PopupOpenCredits");
			Button(setup, "ButtonMarket", so, "GotoMarket");
			Button(setup, "ButtonReview", so, "GotoReview");
			Button(setup, "ButtonSocial", so, "GotoSocial");
			Button(setup, "ButtonCloseSetup", sm, "PopupCloseSetup");
			Button(root, "ButtonSetup", sm, "PopupOpenSetup");

			// Help: the three help types lead to 6_Help.
			GameObject help = Popup(root, "PopupHelp");
			Label(help, "LabelHelp", "HELP&6");
			// HelpSelect sits on the help popup itself. Its three handlers stand for the three
			// help types.
			HelpSelect hs = Add<HelpSelect>(help, h => h.stageManager = smo);
			Button(help, "ButtonHelpControl", hs, "HelpType1");
			Button(help, "ButtonHelpRules", hs, "HelpType2");
			Button(help, "ButtonHelpItems", hs, "HelpType3");
			Button(help, "ButtonCloseHelp", sm, "PopupCloseHelp");
			Button(root, "ButtonHelp", sm, "PopupOpenHelp");

			// Play Games: login, achievements, leaderboards, cloud save/load/delete with their warning and waiting popups.
			GameObject pgs = Popup(root, "PopupPGS");
			Label(pgs, "LabelPGS", "PLAY GAMES&7");
			GPGManager gpg = Add<GPGManager>(Obj("GPGManager", root));
			Button(pgs, "ButtonLogin", gpg, "Login");
			Button(pgs, "ButtonAchievementsUI", gpg, "ShowAchievementUI");
			// Each leaderboard button wires its own select handler together with the shared
			// ShowLeaderboardUI.
			Button(pgs, "ButtonLeaderboardHighScore", gpg, "SelectLeaderBoardHighScore", "ShowLeaderboardUI");
			Button(pgs, "ButtonLeaderboardInfinity", gpg, "SelectLeaderBoardInfinity", "ShowLeaderboardUI");
			Button(pgs, "ButtonSaveCloud", gpg, "OpenPopupWarningSave");
			Button(pgs, "ButtonDeleteCloud", gpg, "DeleteCloudData");
			Button(pgs, "ButtonClosePGS", sm, "PopupClosePGS");
			// The warning and waiting popups are nested in the Play Games popup. The warning's
			// buttons run the cloud save and load, while opening it goes through
			// OpenPopupWarningSave or OpenPopupWarningLoad.
			GameObject warning = Popup(pgs, "PopupWarning");
			Label(warning, "LabelWarning", "LOCAL DATA WILL BE REPLACED&8");
			Button(warning, "buttonSaveData", gpg, "SaveToCloud");
			Button(warning, "buttonLoadData", gpg, "LoadFromCloud");
			Button(warning, "ButtonCloseWarning", sm, "PopupClosePgsCaution");
			GameObject waiting = Popup(pgs, "PopupWaiting");
			// The waiting popup's five state children all start inactive.
			foreach (string n in new[] { "iconSave", "iconLoad", "failedCloud", "progress", "successCloud" }) Obj(n, waiting, false);
			Button(waiting, "ButtonCloseWaiting", gpg, "ClosePopupWaiting");
			GameObject notice = Popup(root, "PopupNoticeLogin");
			Button(notice, "ButtonCloseNotice", gpg, "PopupCloseNoticeLoginGameCenter");
			gpg.stageManager = smo;
			gpg.showLog = Label(pgs, "LabelLog");
			// The load button is kept on GPGManager, so it is made here instead of with the other
			// Play Games buttons.
			gpg.buttonLoadDataPopupOpen = Button(pgs, "ButtonLoadCloud", gpg, "OpenPopupWarningLoad");
			gpg.labelSavedTime = Label(pgs, "LabelSavedTime");
			gpg.popupWarning = warning;
			gpg.popupWaiting = waiting;
			gpg.popupNoticeNeedLogin = notice;
			// RewardManager gets the GPGManager object only now, because it did not exist yet when
			// rm was filled.
			rm.gpgManager = gpg.gameObject;
			Button(root, "ButtonPGS", sm, "PopupOpenPGS");

			// Every "text&index" label of the lobby: text in English, else the sprite of that index.
			Regex indexed = new Regex("&[0-9]+$");
			// This search must follow every label built above. Only labels whose text ends in &
			// and digits, such as HELP&6, match, and any label created later is left out.
			language.labelLarge = Engine.FindAll<UILabel>().Where(l => indexed.IsMatch(l.text)).Select(l => l.gameObject).ToArray();

			// StageManager is wired last, once every panel and manager it points at exists.
			sm.gpgManager = gpg.gameObject;
			sm.purchaseManager = pmo;
			sm.purchaseProgressPanel = progress;
			sm.rewardManager = rmo;
			sm.popupSetup = setup;
			sm.popupHelp = help;
			sm.popupPGS = pgs;
			sm.popupAmountCash = amountCash;
			sm.popupFailedPurchase = failed;
			sm.gachaManager = window;
			sm.popupGacha = gacha;
			sm.buttonAchievement = achievement;
		}
	}
}
