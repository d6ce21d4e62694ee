// Scene 5_Shop: built with the objects, components and inspector values its scripts read.
using UnityEngine;
using static Host.Kit;

namespace Host
{
	public static class ShopScene
	{
		public static void Build()
		{
			GameObject cam = Obj("MainCamera");
			cam.tag = "MainCamera";
			// An orthographic camera with size 20, tagged MainCamera.
			Add<Camera>(cam, c => { c.orthographic = true; c.orthographicSize = 20f; });

			GameObject ui = Obj("UI Root");
			GameObject go = Obj("ShopManager");
			go.tag = "GameController";
			ShopManager m = Add<ShopManager>(go);
			m.transitionManager = Obj("TransitionManager", ui);
			m.purchaseProgressPanel = Obj("PurchaseProgressPanel", ui, false);
			m.bgColorFighter = new Color(0.2f, 0.6f, 1f, 1f);
			m.bgColorWeapon = new Color(1f, 0.5f, 0.2f, 1f);
			m.colorLock = new Color(0.3f, 0.3f, 0.3f, 1f);
			m.invenMaxColor = new Color(1f, 0.85f, 0.2f, 1f);

			// 10 wingmen and 10 fighters: star thresholds, prices (gems; the last two in cash, as a
			// negative cost) and the upgrade steps' gems and stones.
			m.itemPanelWingman = new ContentStatus[10];
			m.itemPanelFighter = new ContentStatus[10];
			m.costShield = new ContentStatusShield[10];
			for (int i = 0; i < 10; i++)
			{
				// Wingmen and fighters get the same Item values at each index.
				m.itemPanelWingman[i] = Item("Wingman " + (i + 1), i);
				m.itemPanelFighter[i] = Item("Fighter " + (i + 1), i);
				ContentStatusShield s = m.costShield[i] = new ContentStatusShield();
				// Shield step l costs 20·(l + 1) gems and 2·(l + 1) stones, from 20 and 2 up to
				// 200 and 20. costGem and costStone are not assigned here, so ContentStatusShield
				// must create them with at least ten entries.
				for (int l = 0; l < 10; l++) { s.costGem[l] = 20 * (l + 1); s.costStone[l] = 2 * (l + 1); }
			}

			// top bar: assets, stage, selected icons, scene buttons
			GameObject top = m.panelTop = Obj("PanelTop", ui);
			m.lbStarSum = Label(top, "lbStarSum");
			// The four currency counts go through Asset so they can pulse; the star count is a
			// plain label.
			m.lbCashSum = Asset(top, "lbCashSum");
			m.lbGemSum = Asset(top, "lbGemSum");
			m.lbfStoneSum = Asset(top, "lbfStoneSum");
			m.lbwStoneSum = Asset(top, "lbwStoneSum");
			m.lbStageSelection = Label(top, "lbStageSelection").gameObject;
			m.iconWingman = Sprite(top, "iconWingman").gameObject;
			m.iconWeapon = Sprite(top, "iconWeapon").gameObject;
			Button(top, "ButtonLobby", m, "GotoLobby");
			Button(top, "ButtonPlay", m, "GameStart");
			Button(top, "ButtonPlayAd", m, "GameStartWithRewardAd");
			m.buttonInventory = Button(top, "ButtonInventory", m, "PopupOpenInventory").gameObject;
			m.displayLockWingman = Flash(top, "DisplayLockWingman");
			m.displayLockFighter = Flash(top, "DisplayLockFighter");
			// The four lack notices, in the order gem, fStone, wStone, cash, each show for one
			// second.
			m.effectLack = new[] { Flash(top, "LackGem"), Flash(top, "LackFStone"), Flash(top, "LackWStone"), Flash(top, "LackCash") };

			// tabs
			GameObject tabs = Obj("PanelTabs", ui);
			m.wingmanTab = Button(tabs, "WingmanTab", m, "SelectTabWingman").gameObject;
			m.fighterTab = Button(tabs, "FighterTab", m, "SelectTabFighter").gameObject;
			m.wingmanTab.transform.localPosition = new Vector3(-200f, 700f, 0f);
			m.fighterTab.transform.localPosition = new Vector3(200f, 700f, 0f);
			// The tab labels carry &index texts and are the only labels handed to this scene's
			// LanguageManager.
			UILabel tabW = Label(m.wingmanTab, "Label", "Wingman&0");
			UILabel tabF = Label(m.fighterTab, "Label", "Fighter&1");
			m.panelTab = Obj("PanelTab", tabs);
			m.tabBg = new[] { Sprite(tabs, "TabBg0").gameObject, Sprite(tabs, "TabBg1").gameObject };

			GameObject lang = m.languageManager = Obj("LanguageManager");
			Add<LanguageManager>(lang, l => l.labelLarge = new[] { tabW.gameObject, tabF.gameObject });

			// page marks: a template the manager clones per weapon into the group; next, previous, swipe
			GameObject page = Obj("PanelPage", ui);
			GameObject mark = m.pageMark = Obj("PageMark", page);
			// The page mark's own click goes to its ButtonSelectWeapon, not to ShopManager.
			ButtonSelectWeapon select = Add<ButtonSelectWeapon>(mark);
			Add<UIButton>(mark).onClick.Add(new EventDelegate(select, "SelectWeapon"));
			Sprite(mark, "icon");
			Add<UITexture>(Obj("glow", mark));
			Obj("rentMark", mark, false);
			Label(mark, "unlockStar", "", false);
			m.pageMarkGroup = Obj("PageMarkGroup", page);
			// The mark group fades in from alpha 0 over 0.3 seconds.
			Add<TweenAlpha>(m.pageMarkGroup, t => { t.from = 0f; t.duration = 0.3f; });
			m.pageSelection = Obj("PageSelection", page);
			m.buttonNextPage = Button(page, "ButtonNext", m, "NextWeapon");
			m.buttonPreviousPage = Button(page, "ButtonPrevious", m, "PreviousWeapon");
			// Pressing and releasing the drag area call TouchOn and TouchOff on ShopManager.
			UIEventTrigger drag = Add<UIEventTrigger>(Obj("DragArea", page));
			drag.onPress.Add(new EventDelegate(m, "TouchOn"));
			drag.onRelease.Add(new EventDelegate(m, "TouchOff"));

			// the two weapon panels with their buttons and status
			m.wingmanPanel = Panel<WingmanPanel>(ui, "WingmanPanel", "Wingman", "PopupLevelUpWingman");
			m.fighterPanel = Panel<FighterPanel>(ui, "FighterPanel", "Fighter", "PopupUpgradeFighter");

			// popups
			m.popupCollider = Popup(ui, "PopupCollider", 3);
			Add<UISprite>(m.popupCollider);
			m.popupWingman = WeaponPopup(ui, "PopupWingman", m, "Wingman");
			m.popupFighter = WeaponPopup(ui, "PopupFighter", m, "Fighter");
			// The name and handler pairs become four plus and minus buttons: power and amount for
			// wingmen, power and shield for fighters.
			m.popupLevelUpWingman = Upgrade(ui, "PopupLevelUpWingman", m, "CostWingmanStone", "ResetUpgradeWingman",
				"PowerUp", "UpgradeWingmanPower", "PowerDown", "SubtractWingmanPower", "AmountUp", "UpgradeWingmanAmount", "AmountDown", "SubtractWingmanAmount");
			m.popupLevelUpWingmanButton = Confirm(ui, "PopupLevelUpWingmanButton", m, "LevelUpWingman", "PopupCloseLevelUpWingman");
			m.popupUpgradeFighter = Upgrade(ui, "PopupUpgradeFighter", m, "CostFighterStone", "ResetUpgradeFighter",
				"PowerUp", "UpgradeFighterPower", "PowerDown", "SubtractFighterPower", "ShieldUp", "UpgradeFighterDefensive", "ShieldDown", "SubtractUpgradeFighterDefensive");
			m.popupUpgradeFighterButton = Confirm(ui, "PopupUpgradeFighterButton", m, "UpgradeFighter", "PopupCloseUpgradeFighter");

			// inventory
			GameObject inven = m.popupInventory = Popup(ui, "PopupInventory", 2);
			// Switched off right after it is built, like the network and store popups, so it shows
			// only when opened.
			inven.SetActive(false);
			Label(inven, "lbWingmanAddSum");
			Label(inven, "lbFighterAddSum");
			Obj("PanelGroupWingman", inven);
			Obj("PanelGroupFighter", inven);
			Button(inven, "ButtonClose", m, "PopupCloseInventory");
			m.itemWingmanInven = InventoryItem("ItemWingmanInven");
			m.itemFighterInven = InventoryItem("ItemFighterInven");

			// effects
			m.effectUnlockweapon = Effect("EffectUnlockWeapon");
			m.effectPurchaseWeapon = Effect("EffectPurchaseWeapon", "purchaseMark", "rentMark");
			m.effectUpgradeWeapon = Effect("EffectUpgradeWeapon");
			m.effectAddAsset = Effect("EffectAddAsset");
			Add<UITexture>(Obj("glowTexture", m.effectAddAsset));
			// Four colors, one per entry.
			m.effectAddAssetColor = new[] { Color.red, Color.red, Color.blue, Color.yellow };

			m.popupNetworkkNotReachable = Popup(ui, "PopupNetworkNotReachable", 2);
			m.popupNetworkkNotReachable.SetActive(false);
			m.popupFailedPurchase = Flash(ui, "PopupFailedPurchase");
			Preview(m, ui);

			// The upgrade lesson on the way to stage 1-2 (tutorialNo 4 → 5): its first page asks for
			// more wingmen, the second for more power; ShopManager turns the pages.
			GameObject lesson = m.TutorialUpgrade = Obj("TutorialUpgrade", ui);
			Add<InformationFirst>(lesson, f =>
			{
				// The lesson belongs to constellation 1, stage 2, and spans tutorial numbers 4 to
				// 5.
				f.constellationNo = 1;
				f.stageNo = 2;
				f.startTutorialNo = 4;
				f.finishTutorialNo = 5;
				f.infoMain = new[] { Obj("Info1", lesson, false), Obj("Info2", lesson, false) };
			});
			// The store comes last because it reads m.languageManager, which is set earlier in
			// Build.
			Store(ui, m, top);
		}

		// The ship preview: the chosen fighter firing its wingman's bullets and its united weapon, the
		// wingmen flying into formation, the shield, the bomb gauge and the formation chart.
		static void Preview(ShopManager m, GameObject ui)
		{
			// The preview manager and its player objects are built at the scene root, not under
			// the UI.
			GameObject go = m.previewFighterManager = Obj("PreviewFighterManager");
			PreviewFighterManager p = Add<PreviewFighterManager>(go);
			p.gameManager = m.gameObject;
			GameObject player = Obj("Player");
			p.playerTransform = player.transform;
			p.playerTrackingTransform = Obj("PlayerTracking").transform;
			p.trackingTarget = p.playerTrackingTransform.gameObject;
			// One self-destroying effect is shared by the main fighter, every bullet and every
			// wingman.
			GameObject fx = Effect("effect");
			GameObject main = p.fighterMain = Obj("FighterMain", player);
			Add<SphereCollider>(main, c => c.radius = 2f);
			Add<FighterMain>(main, f => { f.playerController = go; f.damageGlow = Obj("damageGlow", main); f.damageEffect = fx; });
			// An empty prefab: the lambda adds nothing to it.
			p.defensiveShieldPrefab = Engine.Prefab("DefensiveShield", g => { });
			p.bombValueSlider = Add<UISlider>(Obj("BombValueSlider", ui));
			p.bombValue = Label(ui, "BombValue");
			p.displayFormation = Obj("DisplayFormation", ui);
			for (int i = 0; i < 4; i++) Sprite(p.displayFormation, "wPos" + i);

			// PlayerData: 10 fighters and their united weapons, 10 wingmen and their bullets (the
			// preview has nothing to hit, so the bullets fly without colliders).
			PlayerData d = Add<PlayerData>(p.playerData = Obj("PlayerData"));
			d.fighter = new GameObject[10];
			d.bombStartValue = new float[10];
			d.weaponUnited = new weaponUnited[10];
			d.wingman = new wingman[10];
			d.intervalRatioForLevel = new float[10];
			GameObject mark = Engine.Prefab("unitedMark", g => { });
			for (int i = 0; i < 10; i++)
			{
				int n = i + 1;
				d.fighter[i] = Engine.Prefab("fighter" + n, g => { });
				// bombStartValue rises 0.05 per fighter, from 0.2 to 0.65 for the tenth.
				// intervalRatioForLevel falls from 1 to 0.55.
				d.bombStartValue[i] = 0.2f + 0.05f * i;
				d.intervalRatioForLevel[i] = 1f - 0.05f * i;
				GameObject weapon = Effect("weaponUnited" + n);
				weapon.tag = "Bullet";
				// Every united weapon shares the one unitedMark, has an interval of 1.5 and uses
				// sound number i.
				d.weaponUnited[i] = new weaponUnited { weaponObject = weapon, markObject = mark, soundNo = i, interval = 1.5f };
				// Each wingman's bullets have speed 120 and offTime 0.8, and use the shared effect
				// as their explosion.
				GameObject bullet = Engine.Prefab("bullet" + n, g => Add<BulletObjectFull>(g, b => { b.speed = 120f; b.offTime = 0.8f; b.explosion = fx; }));
				d.wingman[i] = new wingman
				{
					intervalBullet = 0.25f, bulletObject = bullet, soundNo = i,
					wingmanObject = Engine.Prefab("wingman" + n, g =>
					{
						Add<SphereCollider>(g, c => c.radius = 1.5f);
						Add<Wingman>(g, w => { w.CreateEffect = fx; w.damageEffect = fx; });
					})
				};
			}
		}

		static ContentStatus Item(string title, int i)
		{
			// Star thresholds are 0 for the first three, then 3·(i - 2), so i = 3 needs 3 and i =
			// 9 needs 21. Prices are 100·(i + 1) up to 800 at i = 7, then -500 and -1000 for i = 8
			// and 9.
			ContentStatus c = new ContentStatus { title = title, unlockStar = i < 3 ? 0 : 3 * (i - 2), purchaseCost = i < 8 ? 100 * (i + 1) : -500 * (i - 7) };
			// Five upgrade steps. Step l costs (50 + 10·i)·(l + 1) gems, such as 350 for i = 2, l
			// = 4, and 5·(l + 1) stones. ContentStatus must create these arrays with at least five
			// entries.
			for (int l = 0; l < 5; l++) { c.costGem[l] = (50 + 10 * i) * (l + 1); c.costStone[l] = 5 * (l + 1); }
			return c;
		}

		// An asset count on the top bar: it grows for a moment when the asset is added.
		static GameObject Asset(GameObject parent, string name)
		{
			GameObject go = Label(parent, name).gameObject;
			// Starts disabled at 1.3 times size, so the pulse plays only when something starts it.
			Add<TweenScale>(go, t => { t.from = Vector3.one * 1.3f; t.duration = 0.3f; t.enabled = false; });
			return go;
		}

		// A notice that shows itself for a second.
		static GameObject Flash(GameObject parent, string name)
		{
			GameObject go = Obj(name, parent);
			Add<SelfSetActiveOff>(go, s => s.offTime = 1f);
			return go;
		}

		// A popup that TweenControl opens (ReplayTween) and closes (ReverseTween, then hides it).
		static GameObject Popup(GameObject parent, string name, int type)
		{
			GameObject p = Obj(name, parent);
			TweenControl control = Add<TweenControl>(p, c => c.tweenType = type);
			// Type 0 slides with no start position set, type 3 fades in from alpha 0, and any
			// other type scales up from nothing.
			UITweener tween = type == 0 ? Add<TweenPosition>(p) : type == 3 ? Add<TweenAlpha>(p, a => a.from = 0f) : (UITweener)Add<TweenScale>(p, s => s.from = Vector3.zero);
			tween.duration = 0.2f;
			// Disabled so the popup does not animate on load; CompleteTween runs when the tween
			// finishes.
			tween.enabled = false;
			tween.onFinished.Add(new EventDelegate(control, "CompleteTween"));
			return p;
		}

		static GameObject Panel<T>(GameObject parent, string name, string kind, string levelUp) where T : MonoBehaviour
		{
			GameObject panel = Obj(name, parent);
			T relay = Add<T>(panel);
			Add<TweenAlpha>(Label(panel, "LabelTitle").gameObject, t => { t.from = 0f; t.duration = 0.3f; });
			GameObject status = Obj("Status", panel);
			Add<UISlider>(Obj("SliderPower", status));
			// Only the wingman panel shows an amount. Any other kind gets a defensive slider and a
			// shield label.
			if (kind == "Wingman") Label(status, "LabelAmountWingman");
			else { Add<UISlider>(Obj("SliderDefensive", status)); Label(status, "LabelShield"); }
			GameObject group = Obj("ButtonGroup", panel);
			// Handler names are built from kind; Wingman gives PopupUnlockWingman,
			// PopupRentWingman and PopupPurchaseWingman, looked up on the T component.
			Button(group, "Button_Unlock", relay, "PopupUnlock" + kind);
			Button(group, "Button_Rent", relay, "PopupRent" + kind);
			Button(group, "Button_Purchase", relay, "PopupPurchase" + kind);
			Button(group, "Button_LevelUp", relay, levelUp);
			// The maxLevel button is given no handler.
			Button(group, "maxLevel", relay);
			GameObject detail = Obj("statusDetail", panel);
			Label(detail, "LabelStrong");
			Label(detail, "LabelInterval");
			Label(panel, "labelAddPower");
			return panel;
		}

		// The unlock / purchase / rent popup of a weapon kind; its groups' buttons confirm.
		static GameObject WeaponPopup(GameObject parent, string name, ShopManager m, string kind)
		{
			GameObject p = Popup(parent, name, 0);
			Label(p, "CostCash");
			Label(p, "CostGem");
			// Each group has its own confirm button. The rent group's button is named ButtonAd and
			// calls Rent + kind + ForAd.
			Button(Obj("UnlockGroup", p), "ButtonOk", m, "Unlock" + kind);
			Button(Obj("PurchaseGroup", p), "ButtonOk", m, "Purchase" + kind);
			Button(Obj("RentGroup", p), "ButtonAd", m, "Rent" + kind + "ForAd");
			Button(p, "ButtonClose", m, "PopupClose" + kind);
			return p;
		}

		// The level-up popup: running costs, reset and plus/minus buttons (name, handler pairs).
		static GameObject Upgrade(GameObject parent, string name, ShopManager m, string stone, string reset, params string[] steps)
		{
			GameObject p = Popup(parent, name, 2);
			Label(p, "CostGem");
			Label(p, stone);
			Button(p, "ButtonReset", m, reset);
			// steps is read two at a time, as a button name followed by its handler. An odd count
			// makes steps[i + 1] run past the end.
			for (int i = 0; i < steps.Length; i += 2) Button(p, steps[i], m, steps[i + 1]);
			return p;
		}

		static GameObject Confirm(GameObject parent, string name, ShopManager m, string ok, string close)
		{
			GameObject p = Popup(parent, name, 2);
			Button(p, "ButtonOk", m, ok);
			Button(p, "ButtonClose", m, close);
			return p;
		}

		static GameObject InventoryItem(string name)
		{
			return Engine.Prefab(name, go =>
			{
				Add<UISprite>(go);
				Sprite(go, "icon");
				Sprite(go, "iconLock", "", false);
				Sprite(go, "iconRent", "", false);
				Label(go, "no");
				Label(go, "name");
				// Three inactive marks, each with an lbAddPower label of the same number.
				for (int i = 1; i <= 3; i++) { Obj("mark" + i, go, false); Label(go, "lbAddPower" + i); }
			});
		}

		// An effect that removes itself after a second.
		static GameObject Effect(string name, params string[] children)
		{
			return Engine.Prefab(name, go =>
			{
				Add<SelfDestroy>(go, s => s.destoryTime = 1f);
				// Extra names become inactive children, such as purchaseMark and rentMark on the
				// purchase effect.
				foreach (string c in children) Obj(c, go, false);
			});
		}

		// The shop's own currency store: PurchaseManager with its popup, tabs and product panels,
		// opened from the top bar; ShopManager is its main manager.
		static void Store(GameObject ui, ShopManager m, GameObject top)
		{
			// This PurchaseManager sits at the scene root and has ShopManager as its main manager.
			GameObject go = m.purchaseManager = Obj("PurchaseManager");
			PurchaseManager p = Add<PurchaseManager>(go);
			p.mainManager = m.gameObject;
			p.languageManager = m.languageManager;
			p.panelColorCoin = Color.yellow;
			p.panelColorGem = Color.red;
			GameObject popup = p.popupPurchase = Popup(ui, "PopupPurchase", 2);
			// The popup starts off and is opened by the three top-bar buttons below.
			popup.SetActive(false);
			Obj("SelectionTab", popup);
			p.tabCash = Button(popup, "TabCash", p, "SelectTabCash").gameObject;
			p.tabGem = Button(popup, "TabGem", p, "SelectTabGem").gameObject;
			p.tabItem = Button(popup, "TabItem", p, "SelectTabItems").gameObject;
			p.panelGroup = Obj("PanelGroup", popup);
			Button(popup, "ButtonClose", p, "PopupClosePurchaser");
			p.effectLackCoin = Flash(popup, "LackCoin");
			p.itemPurchase = Product("ItemPurchase");
			p.itemPurchaseUnique = Product("ItemPurchaseUnique");
			Button(top, "ButtonAddCash", p, "PopupOpenPurchaseCoin");
			Button(top, "ButtonAddGem", p, "PopupOpenPurchaseGem");
			Button(top, "ButtonAddStone", p, "PopupOpenPurchaseStone");
		}

		static GameObject Product(string name)
		{
			return Engine.Prefab(name, go =>
			{
				// Product panels carry the Respawn tag, as the lobby's product prefabs do.
				go.tag = "Respawn";
				Add<UISprite>(go);
				PurchasePanel panel = Add<PurchasePanel>(go);
				Label(go, "LabelItemName");
				Label(go, "LabelDisplayAmount");
				GameObject amount = Label(go, "LabelAmount").gameObject;
				// Unlike the lobby factory, this prefab holds both layouts: inactive asset icons
				// under the amount, plus the inactive unique-offer children and description.
				foreach (string t in new[] { "cash", "gem", "wStone", "fStone" }) Obj(t, amount, false);
				Obj("noAds1", go, false);
				Obj("rookiePackage1", go, false);
				Label(go, "LabelDescription", "", false);
				GameObject buy = Button(go, "ButtonPurchase", panel, "PurchaseProduct").gameObject;
				Label(buy, "LabelPrice");
				Label(buy, "LabelCurrencyUnit");
				Sprite(buy, "iconCoin", "", false);
			});
		}
	}
}
