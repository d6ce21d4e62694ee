// Scene 3_inGame: built with the objects, components and inspector values its scripts read.
// World: enemies come from z 65 (EnemyManager faces -z) toward the fighter near z 0; the finger on
// the touch pad (1080x1920) steers it: x 0..1080 maps to -30..30, y 384..768 (the 0.2..0.4 band) to
// z 4..8, and y 701 and above is the united band. Layers stand for the project's collision matrix.
using System;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using static Host.Kit;

namespace Host
{
	public static partial class GameScene
	{
		/// <summary>
		/// Layers 8 through 15; Build treats every pair not listed in touching as non-colliding.
		/// </summary>
		public const int LayerPlayer = 8, LayerEnemy = 9, LayerBullet = 10, LayerEnemyWeapon = 11, LayerItem = 12,
			LayerBomb = 13, LayerEnemyNoStop = 14, LayerStopWeapon = 15;
		/// <summary>
		/// Each pair is written with the smaller layer first, because Build only tests (a, b) with
		/// a ≤ b. A pair written the other way round would never match.
		/// </summary>
		static readonly int[,] touching = {
			{ LayerPlayer, LayerEnemy }, { LayerPlayer, LayerEnemyWeapon }, { LayerPlayer, LayerItem }, { LayerPlayer, LayerEnemyNoStop },
			{ LayerEnemy, LayerBullet }, { LayerEnemy, LayerBomb }, { LayerEnemy, LayerStopWeapon },
			{ LayerBullet, LayerEnemyNoStop }, { LayerBomb, LayerEnemyWeapon }, { LayerBomb, LayerEnemyNoStop } };

		/// <summary>
		/// The shared effect prefab. Build sets it before any other builder runs, because the
		/// prefab builders here and in Arsenal read it.
		/// </summary>
		static GameObject fx;

		public static void Build()
		{
			// Every pair from 8 to 15 is visited, same-layer pairs included. No pair such as (9,
			// 9) is listed, so enemies pass through enemies. Another example: (8, 10) is absent,
			// so the player never hits its own bullets.
			for (int a = 8; a <= 15; a++)
				for (int b = a; b <= 15; b++)
				{
					bool touch = false;
					for (int i = 0; i < touching.GetLength(0); i++)
						touch |= (touching[i, 0] == a && touching[i, 1] == b);
					// One call per unordered pair is enough, since the ignore flag applies to both
					// orders of the layers.
					Physics.IgnoreLayerCollision(a, b, !touch);
				}

			fx = Engine.Prefab("effect", g => Add<SelfDestroy>(g, s => s.destoryTime = 1f));
			GameObject ui = Obj("UI Root");

			// Camera on a pivot that PlayerController moves.
			GameObject pivot = Obj("CameraPivot");
			GameObject cam = Obj("Main Camera", pivot);
			cam.tag = "MainCamera";
			// The camera sits 80 up and 20 back from the pivot, tilted 70° down, looking along +z
			// toward the incoming enemies.
			cam.transform.localPosition = new Vector3(0f, 80f, -20f);
			cam.transform.localRotation = Quaternion.Euler(70f, 0f, 0f);
			Add<Camera>(cam);
			Add<Bloom>(cam);

			GameObject gmObject = Obj("GameManager");
			gmObject.tag = "GameController";
			GameManager gm = Add<GameManager>(gmObject);
			GameObject pcObject = Obj("PlayerController");
			PlayerController pc = Add<PlayerController>(pcObject);
			GameObject emObject = Obj("EnemyManager");
			emObject.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
			EnemyManager em = Add<EnemyManager>(emObject);
			GameObject imObject = Obj("ItemManager");
			ItemManager im = Add<ItemManager>(imObject);

			// The order is needed: BuildEnemies must fill eCreatorShooter before Arsenal reads its
			// bullet, and BuildPlayer must create data.weaponUnited before United fills it.
			BuildGameManager(gm, ui, cam, pcObject, emObject);
			BuildPlayer(pc, ui, pivot, cam, imObject);
			BuildEnemies(em, im);

			Arsenal();
			Tutorial();
		}

		// Parts added in GameScene.*.cs; they run last and find what they need with Engine.Find.
		static partial void Arsenal();
		static partial void Tutorial();

		/// <summary>
		/// The scale tween starts disabled at zero size and grows in 0.2 s. Its finish calls
		/// CompleteTween on the TweenControl added just before it, so the TweenControl must be
		/// added first.
		/// </summary>
		static GameObject Popup(GameObject parent, string name)
		{
			GameObject p = Obj(name, parent);
			Add<TweenControl>(p, t => t.tweenType = 2);
			Add<TweenScale>(p, t => { t.from = Vector3.zero; t.duration = 0.2f; t.enabled = false; t.onFinished.Add(new EventDelegate(p.GetComponent<TweenControl>(), "CompleteTween")); });
			return p;
		}

		/// <summary>
		/// Adds an inactive child named "effect" and returns the same object, so it can wrap an Obj
		/// call inline.
		/// </summary>
		static GameObject WithEffect(GameObject go)
		{
			Obj("effect", go, false);
			return go;
		}

		static void BuildGameManager(GameManager gm, GameObject ui, GameObject cam, GameObject pc, GameObject em)
		{
			gm.bossMaterial = new Material();
			gm.lightObject = Engine.Prefab("light", g => { });
			gm.playerControl = pc;
			gm.enemyManager = em;
			gm.cameraMain = cam;
			gm.backgroundImage = new Texture[4];
			// The textures are named background1 to background4.
			for (int i = 0; i < 4; i++) gm.backgroundImage[i] = new Texture { name = "background" + (i + 1) };
			gm.backgroundPanel = Obj("backgroundPanel");
			Add<Renderer>(gm.backgroundPanel);
			gm.objectNormalGame = Obj("objectNormalGame", null, false);
			GameObject warp = Obj("warp_motion", gm.objectNormalGame);
			Add<Renderer>(warp);
			Add<UVflow>(warp);
			gm.objectBonusGame = Obj("objectBonusGame", null, false);
			gm.backgroundWarpPanel = Obj("backgroundWarpPanel", gm.objectBonusGame);
			Add<Renderer>(gm.backgroundWarpPanel);
			gm.transitionManager = Obj("TransitionManager", ui, false);
			gm.effectGameClear = new[] { fx, fx, fx };
			gm.effGlowGameClear = new[] { fx, fx, fx };

			// HUD
			gm.scoreLabel = Label(ui, "Score");
			gm.lbStageName = Label(ui, "StageName").gameObject;
			gm.sliderProgress = Add<UISlider>(Obj("SliderProgress", ui));
			gm.uiSliderDestroyEnemy = Add<UISlider>(Obj("SliderDestroyEnemy", ui));
			gm.uiLabelDestroyEnemy = Label(ui, "DestroyRatio");
			for (int i = 0; i < 3; i++) gm.statusCurrentStar[i] = WithEffect(Obj("Star" + (i + 1), ui));
			gm.statusGift = WithEffect(Obj("Gift", ui));
			Add<UITexture>(gm.statusGift);
			// The gift's position tween starts disabled; when it ends, it calls
			// DisplayGetRewardGift on the GameManager.
			Add<TweenPosition>(gm.statusGift, t => { t.duration = 0.5f; t.enabled = false; t.onFinished.Add(new EventDelegate(gm, "DisplayGetRewardGift")); });
			gm.labelLog = Label(ui, "Log");
			Button(ui, "ButtonPause", gm, "PauseToggle");

			gm.popupCollider = Obj("PopupCollider", ui);
			gm.popupIntro = Obj("PopupIntro", ui, false);
			gm.lbIntroTitle = Label(gm.popupIntro, "Title");
			gm.popupAppearBoss = Obj("PopupAppearBoss", ui);
			gm.effectGameOver = Obj("EffectGameOver", ui);
			gm.effectNewRecord = Obj("EffectNewRecord", ui);

			GameObject clear = gm.popupGameClear = Obj("PopupGameClear", ui);
			Button(clear, "ButtonHome", gm, "GotoLobbyNormalGame");
			Button(clear, "ButtonRewardAd", gm, "WatchVideoRewardAd");
			// These labels are kept in no field; they exist only under their names in the popup.
			foreach (string n in new[] { "Label_GetGem", "Label_DestroyEnemy", "Label_AddScore", "Label_Score" }) Label(clear, n);
			Obj("rewardDestroyAll", clear, false);
			Obj("effectDoubleGem", clear, false);
			gm.rank1 = Obj("rank1", clear, false);
			gm.rank2 = Obj("rank2", clear, false);
			gm.rank3 = Obj("rank3", clear, false);

			GameObject result = gm.popupGameClearInfinityAndBonus = Obj("PopupResult", ui);
			foreach (string n in new[] { "Label_GetGem", "Label_GetWingmanStone", "Label_GetFighterStone", "Label_Score" }) Label(result, n);
			GameObject infinity = Obj("InfinityMode", result);
			gm.lbPlaytime = Label(infinity, "lbPlaytime");
			gm.lbBeforeScoreInfinity = Label(infinity, "lbBeforeScore");
			gm.lbAmountLestFighter = Label(infinity, "lbAmountLestFighter");
			Button(result, "Button_Home", gm, "GotoLobby");

			GameObject over = gm.popupGameOver = Obj("PopupGameOver", ui);
			Label(over, "Label_GetGem");
			// Restart sits at x 200 and Home at x -200, both 300 below the popup's centre.
			Button(over, "ButtonRestart", gm, "RestartGame").transform.localPosition = new Vector3(200f, -300f, 0f);
			Button(over, "ButtonHome", gm, "GotoLobby").transform.localPosition = new Vector3(-200f, -300f, 0f);

			GameObject pause = gm.popupPause = Popup(ui, "PopupPause");
			Obj("displayTip0", pause, false);
			Obj("displayTip1", pause, false);
			Button(pause, "ButtonResume", gm, "PauseToggle");
			Button(pause, "ButtonHelp", gm, "OpenPopupHelp");
			Button(pause, "ButtonHome", gm, "GotoLobbyFromPause");
			gm.popupHelp = Obj("PopupHelp", ui);
			Obj("normalGameGroup", gm.popupHelp, false);
			Button(gm.popupHelp, "ButtonClose", gm, "ClosePopupHelp");

			// The 3-2-1 before play resumes: each finished scale tween counts one down.
			GameObject count = gm.resumeCountDown = Label(ui, "ResumeCountDown", "", false).gameObject;
			Add<TweenAlpha>(count, t => { t.from = 1f; t.to = 0.3f; t.duration = 0.5f; t.enabled = false; });
			Add<TweenScale>(count, t => { t.from = Vector3.one * 2f; t.duration = 0.5f; t.enabled = false; t.onFinished.Add(new EventDelegate(gm, "ResumeCountDown")); });

			gm.popupNetworkkNotReachable = Popup(ui, "PopupNetworkNotReachable");

			// Infinity relay: one icon per owned fighter is cloned from the template.
			GameObject select = gm.popupSelectFighter = Popup(ui, "PopupSelectFighter");
			Button(select, "ButtonStart", gm, "StartRelayGame");
			GameObject grid = Obj("Grid", select);
			// The selection marker and the template icon share the same grid.
			gm.inventorySelectionFighter = Obj("Selection", grid);
			GameObject icon = gm.inventoryFighter = Obj("inventoryFighter", grid);
			Sprite(icon, "icon");
			Label(icon, "labelStatus");
			Obj("DestoriedMark", icon, false);
			// Clicking an icon calls SelectWeapon on the icon's own ButtonSelectWeapon.
			Add<UIButton>(icon).onClick.Add(new EventDelegate(Add<ButtonSelectWeapon>(icon), "SelectWeapon"));
		}

		static void BuildPlayer(PlayerController pc, GameObject ui, GameObject pivot, GameObject cam, GameObject im)
		{
			// The fly-in that hands the ships over to the world when it ends (and again after a relay).
			Add<TweenControl>(pc.gameObject, t => t.tweenType = 0);
			Add<TweenPosition>(pc.gameObject, t =>
			{
				// After a 1 s delay, the ships move from z -40 to z -15 over 1.5 s; DoneIntro runs
				// when they arrive.
				t.from = new Vector3(0f, 0f, -40f); t.to = new Vector3(0f, 0f, -15f); t.delay = 1f; t.duration = 1.5f;
				t.onFinished.Add(new EventDelegate(pc, "DoneIntro"));
			});

			GameObject pd = Obj("PlayerData");
			PlayerData data = Add<PlayerData>(pd);
			pc.playerData = pd;
			pc.itemManager = im;
			pc.cameraPivot = pivot;
			pc.cameraMain = cam;
			// stageLimitX 60 matches the pad's -30..30 range doubled; the fields are set as plain
			// numbers.
			pc.playerSpeed = 8f;
			pc.stageLimitX = 60f;
			pc.playerLimitY = 20f;
			pc.fighterMaterial = new Material();
			pc.wingmanMaterial = new Material();

			pc.fighterMain = Engine.Prefab("FighterMain", g =>
			{
				Collide(g, 2f, LayerPlayer, "Player");
				Add<FighterMain>(g, f => { f.damageEffect = fx; f.damageGlow = Obj("damageGlow", g); });
			});
			pc.defensiveShieldPrefab = Engine.Prefab("DefensiveShield", g =>
			{
				Collide(g, 4f, LayerPlayer, "Player");
				GameObject mesh = Obj("mesh", g);
				Add<Renderer>(mesh);
				Add<WeaponDefensiveShield>(g, s => { s.damageEffect = fx; s.meshObject = mesh; s.baseColor = new Color(0f, 1f, 1f); s.invincibleColor = new Color(1f, 1f, 0f); });
			});
			pc.weaponStopEnemy = Engine.Prefab("WeaponStopEnemy", g =>
			{
				// A radius of 80 on LayerStopWeapon reaches only LayerEnemy, so meteors on
				// LayerEnemyNoStop and enemy bullets are untouched. It lives 0.3 s.
				Collide(g, 80f, LayerStopWeapon, "Untagged");
				Add<WeaponStopEnemy>(g, w => w.effectStopEnemy = fx);
				Add<SelfDestroy>(g, s => s.destoryTime = 0.3f);
			});
			pc.wingmanClearEnemy = Engine.Prefab("WingmanClearEnemy", g =>
			{
				// A radius of 150 on LayerBullet meets LayerEnemy and LayerEnemyNoStop; it is gone
				// after 0.3 s.
				Collide(g, 150f, LayerBullet, "Untagged");
				Add<EnemyClearForInfinityGame>(g, w => w.effectDestroy = fx);
				Add<SelfDestroy>(g, s => s.destoryTime = 0.3f);
			});
			pc.explosionWeapon = Engine.Prefab("WeaponBomb", g =>
			{
				Collide(g, 1f, LayerBomb, "Untagged");
				Add<WeaponBomb>(g, w => { w.effectRay = fx; w.power = 10; w.destoryTime = 0.6f; });
				// The bomb grows to 60 times its size in 0.4 s and is removed at 0.6 s.
				Add<TweenScale>(g, t => { t.to = Vector3.one * 60f; t.duration = 0.4f; });
			});
			pc.invincibleMissile = Engine.Prefab("InvincibleMissile", g =>
			{
				Collide(g, 2f, LayerBomb, "Untagged");
				Add<WeaponInvincibleMissile>(g, w => { w.missileMaterial = new Material(); w.speed = 2f; w.speedColorChange = 0.5f; });
			});
			pc.effectGameover = fx;
			pc.effectPlayerOutro = fx;

			// HUD of the player: touch pad, finger, shield, lives, united gauge, bomb, counts.
			pc.panelTouchpad = Sprite(ui, "TouchPad");
			// Press and release on the pad reach PlayerController through these two delegates.
			UIEventTrigger pad = Add<UIEventTrigger>(pc.panelTouchpad.gameObject);
			pad.onPress.Add(new EventDelegate(pc, "PressTouchPad"));
			pad.onRelease.Add(new EventDelegate(pc, "ReleaseTouchPad"));
			pc.fingerPos = Obj("FingerPos", ui);
			pc.sliderDefensiveShield = Add<UISlider>(Obj("SliderShield", ui));
			pc.lbDefensiveShield = Label(ui, "lbShield");
			pc.effLackDef = Obj("effLackDef", ui);
			pc.effDestroyMark = Obj("effDestroyMark", ui);
			pc.lifeMark = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				pc.lifeMark[i] = Sprite(ui, "lifeMark" + (i + 1)).gameObject;
				Add<TweenScale>(pc.lifeMark[i], t => { t.from = Vector3.zero; t.enabled = false; });
			}
			// Eleven counters, countInvincible0 to countInvincible10, all start inactive.
			pc.displayCountInvincible = new GameObject[11];
			for (int i = 0; i < 11; i++) pc.displayCountInvincible[i] = Obj("countInvincible" + i, ui, false);
			pc.effectInvinciblePanel = Popup(ui, "effectInvinciblePanel");
			pc.uWeaponSlider = Add<UISlider>(Obj("SliderUnited", ui));
			pc.uWeaponSliderR = Add<UISlider>(Obj("SliderUnitedR", ui));
			pc.weaponFireLine = Add<UIButton>(Obj("WeaponFireLine", ui));
			pc.uiUnitedMark = Obj("UnitedMark", ui);
			pc.bombSlider = Add<UISlider>(Obj("SliderBomb", ui));
			pc.labelBomb = Label(ui, "lbBomb");
			pc.effectFullBomb = Obj("effectFullBomb", ui);
			pc.effectReadyBomb = Obj("effectReadyBomb", ui);
			pc.effectReadyBombFinger = Obj("effectReadyBombFinger", ui);
			pc.labelCountGem = Label(ui, "lbCountGem");
			pc.effectCountGem = Obj("effectCountGem", ui);
			pc.objectStone = Obj("Stones", ui);
			pc.labelCountWingmanStone = Label(pc.objectStone, "lbCountWingmanStone");
			pc.effectCountWStone = Obj("effectCountWStone", pc.objectStone);
			pc.labelCountFighterStone = Label(pc.objectStone, "lbCountFighterStone");
			pc.effectCountFStone = Obj("effectCountFStone", pc.objectStone);

			// PlayerData: 10 fighters with their united weapons, 10 wingmen with their bullets.
			data.fighter = new GameObject[10];
			// These arrays run in parallel by fighter index 0..9; the loop below fills every slot.
			data.bombStartValue = new float[10];
			data.weaponUnited = new weaponUnited[10];
			data.wingman = new wingman[10];
			data.intervalRatioForLevel = new float[10];
			GameObject mark = Engine.Prefab("unitedMark", g => { });
			for (int i = 0; i < 10; i++)
			{
				int n = i + 1;
				data.fighter[i] = Engine.Prefab("fighter" + n, g => { });
				data.bombStartValue[i] = 0.2f;
				// The ratio falls by 0.05 per fighter: 1 for fighter 1, down to 0.55 for fighter
				// 10.
				data.intervalRatioForLevel[i] = 1f - 0.05f * i;
				// Its weaponObject comes from United (GameScene.Arsenal.cs).
				data.weaponUnited[i] = new weaponUnited { markObject = mark, soundNo = i, interval = 1f };
				GameObject bullet = Engine.Prefab("bullet" + n, g =>
				{
					Collide(g, 1f, LayerBullet, "Untagged");
					// At speed 120 with an offTime of 0.8 s, each wingman bullet covers about 96
					// units.
					Add<BulletObjectFull>(g, b => { b.speed = 120f; b.power = 1; b.offTime = 0.8f; b.explosion = fx; });
				});
				data.wingman[i] = new wingman
				{
					intervalBullet = 0.25f, bulletObject = bullet, soundNo = i,
					wingmanObject = Engine.Prefab("wingman" + n, g =>
					{
						Collide(g, 1.5f, LayerPlayer, "Player");
						Add<Wingman>(g, w => { w.CreateEffect = fx; w.damageEffect = fx; });
					})
				};
			}
		}

		/// <summary>
		/// The layer and tag are set first, then a sphere collider of the given radius is added.
		/// </summary>
		static void Collide(GameObject g, float radius, int layer, string tag)
		{
			g.layer = layer;
			g.tag = tag;
			Add<SphereCollider>(g, c => c.radius = radius);
		}

		/// <summary>
		/// The item type number is what sets items apart: 1 to 7 go to ItemManager, 8 and 9 are the
		/// stones, and gems use 0.
		/// </summary>
		static GameObject Item(string name, int type)
		{
			return Engine.Prefab(name, g =>
			{
				Collide(g, 2.5f, LayerItem, "Untagged");
				Add<Item>(g, i => { i.itemType = type; i.speed = 12f; i.effect = fx; });
				Add<ParticleSystem>(g);
				Obj("glow", g);
			});
		}

		/// <summary>
		/// With exp true (the meteor's drops), endSpeed is 13; with exp false (the bonus stream),
		/// it is 30.
		/// </summary>
		static GameObject Gem(bool exp)
		{
			return Engine.Prefab("itemGem", g =>
			{
				Collide(g, 2.5f, LayerItem, "Untagged");
				Obj("mesh", g);
				Add<ItemGem>(g, i => { i.itemType = 0; i.effect = fx; i.exp = exp; i.endSpeed = exp ? 13f : 30f; });
			});
		}

		// An enemy: its mover (a plain Enemy flying at the fighter's line when none is given), its
		// status, a gun when given a bullet; it leaves after 12 s.
		static GameObject Enemy(string name, int hp, int point, GameObject bullet, int layer = LayerEnemy, Action<GameObject> mover = null)
		{
			return Engine.Prefab(name, g =>
			{
				Collide(g, 2.5f, layer, "Enemy");
				if (mover != null) mover(g); else Add<Enemy>(g, e => { e.speed = 15f; e.colStart = 0.2f; });
				// countEnemy is true only for the plain Enemy mover. Callers with their own mover,
				// such as Foe, set it again where needed.
				Add<EnemyBase>(g, b => { b.hp = hp; b.getPoint = point; b.explosion = fx; b.damage = 10; b.countEnemy = mover == null; });
				Add<SelfDestroy>(g, s => s.destoryTime = 12f);
				if (bullet != null)
				{
					GameObject pos = Obj("firePos", g);
					// The gun starts 1 s after spawn and fires every 2 s from a child firePos.
					Add<EnemyWeaponFire>(g, w => { w.bullet = bullet; w.firePos = new[] { pos }; w.fireStart = 1f; w.fireInterval = 2f; });
				}
			});
		}

		static void Meteors(GameObject g)
		{
			// Adds four inactive children, meteor1 to meteor4.
			for (int i = 1; i <= 4; i++) Obj("meteor" + i, g, false);
		}

		static GameObject Creator(string name, float tick, params GameObject[] enemies)
		{
			// The enemies array is stored as given, so later SetWave calls change the list the
			// creator holds.
			return Engine.Prefab(name, g => Add<EnemyCreator>(g, c => { c.enemy = enemies; c.createTick = tick; }));
		}

		static void BuildEnemies(EnemyManager em, ItemManager im)
		{
			GameObject enemyBullet = Engine.Prefab("enemyBullet", g =>
			{
				Collide(g, 1f, LayerEnemyWeapon, "Untagged");
				Add<EnemyBullet>(g, b => { b.damage = 10; b.speed = 0.5f; b.explosion = fx; });
				Add<SelfDestroy>(g, s => s.destoryTime = 5f);
			});
			// Enemy variants per type string of the stage tables (the "no" column picks one): the plain
			// ones here, the waves' own movers and the bosses from Arsenal (GameScene.Arsenal.cs).
			em.eCreatorTracker = Creator("eCreatorTracker", 0.3f, Enemy("tracker0", 1, 200, null), Enemy("tracker1", 1, 200, null));
			// Slot 1 is left null; Arsenal fills it with the helix fighter.
			em.eCreatorFighter = Creator("eCreatorFighter", 0.3f, Enemy("fighter0", 1, 200, null), null);
			em.eCreatorShooter = Creator("eCreatorShooter", 0.5f, Enemy("shooter0", 1, 200, enemyBullet), Enemy("shooter1", 1, 200, enemyBullet));
			// A GameObject[] passed to the params parameter becomes the array itself, so each
			// creator holds a one-slot array of null that Arsenal fills.
			em.eCreatorBomb = Creator("eCreatorBomb", 0.5f, new GameObject[1]);
			em.eCreatorRotate = Creator("eCreatorRotate", 0.3f, new GameObject[1]);
			em.eCreatorStopShooter = Creator("eCreatorStopShooter", 0.5f, new GameObject[1]);
			em.eCreatorUnique = Creator("eCreatorUnique", 0.5f, new GameObject[2]);
			em.eCreatorBoss = Creator("eCreatorBoss", 0.5f, new GameObject[3]);
			em.eCreatorMiddleBoss = Creator("eCreatorMiddleBoss", 0.5f, new GameObject[1]);

			// Item waves: 0 a gem meteor (its gems drop when shot), 1 and 2 the stones, 3 the cash mob.
			GameObject gem = Gem(true);
			// On LayerEnemyNoStop the gem meteor meets the player, bullets and bombs, but not the
			// stop weapon.
			GameObject gemMeteor = Enemy("enemyGem", 3, 10, null, LayerEnemyNoStop, g => { Meteors(g); Add<EnemyGem>(g, e => { e.gem = gem; e.speed = 12f; }); });
			GameObject wStone = Item("itemWingmanStone", 8), fStone = Item("itemFighterStone", 9);
			GameObject cashMob = Enemy("enemyCashMob", 5, 100, null, LayerEnemy, g => Add<EnemyCashMob>(g, e => e.speed = 8f));
			// The argument order sets the wave index: 0 gem meteor, 1 wingman stone, 2 fighter
			// stone, 3 cash mob.
			em.eCreatorItem = Creator("eCreatorItem", 0.3f, gemMeteor, wStone, fStone, cashMob);

			// Bonus stage: gems and stones stream from a wandering point, meteors fly at the fighter.
			em.eCreatorItemBonus = Engine.Prefab("eCreatorItemBonus", g =>
			{
				GameObject meteor = Enemy("enemyMeteor", 1, 0, null, LayerEnemy, m => { Meteors(m); Add<EnemyMeteor>(m, e => e.speed = 30f); });
				// Shortened from Enemy's 12 s to 6 s after the prefab is built.
				meteor.GetComponent<SelfDestroy>().destoryTime = 6f;
				Add<ItemCreatorBonus>(g, c =>
				{
					c.createPos = Obj("createPos", g).transform;
					c.itemBonusGem = Gem(false);
					c.itemBonusWingmanStone = wStone;
					c.itemBonusFighterStone = fStone;
					c.enemyMeteor = meteor;
				});
			});

			// Item types 1 to 7, in the same order as ItemManager's fields.
			im.itemLife = Item("itemLife", 1);
			im.itemWingman = Item("itemWingman", 2);
			im.itemWeapon = Item("itemWeapon", 3);
			im.itemShield = Item("itemShield", 4);
			im.itemInvincible = Item("itemInvincible", 5);
			im.itemChargeBomb = Item("itemChargeBomb", 6);
			im.itemStopEnemy = Item("itemStopEnemy", 7);
		}
	}
}
