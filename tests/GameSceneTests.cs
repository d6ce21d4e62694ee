/*
 * Drives the 3_inGame scene through scripted input on the simulated engine and checks what the
 * game writes to ProjectData, PlayerPrefs and its UI labels. Each test sets ProjectData fields
 * first, then Stage seeds the random generator and loads the scene, so waves, drops and scores
 * repeat from run to run. Play feeds commands such as wait, press, move, release, click, key and
 * pause. Bullets and items are spawned from the prefabs the scene's own managers hold, so they
 * behave as the game's own do. The waits follow the stage timings, so moving a wave or a popup
 * delay moves these numbers.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

// 3_inGame as the lobby and shop start it: ProjectData set, then the scene loaded.
public class GameSceneTests : GameTest
{
	/// <summary>
	/// The infinity high score is read back with this key through SecurityPlayerPrefs and compared
	/// with the plain value, so it has to be the key the game writes with.
	/// </summary>
	static readonly byte[] key = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));

	/// <summary>
	/// The tests pass status 1 and 2 for normal stages, 3 for the bonus stage and 4 for infinity
	/// mode; the seed 7 fixes every random choice, which is what makes exact scores such as 6630
	/// checkable.
	/// </summary>
	void Stage(int status, int constellation = 1, int stage = 1, int fighter = 1)
	{
		Random.InitState(7);
		ProjectData.currentStatus = status;
		ProjectData.selectConstellation = constellation;
		ProjectData.selectStage = stage;
		ProjectData.fighterSelect = fighter;
		ProjectData.wingmanSelect = 1;
		// The short wait lets the loaded scene's objects start before a test looks at them.
		Play("load 3_inGame", "wait 0.1");
	}

	static GameObject Fighter { get { return Engine.FindAll<FighterMain>().Last().gameObject; } }
	static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }
	static bool Active(string path) { return Find(path).activeInHierarchy; }

	// Puts a prefab the scene holds where the fighter is, as if it flew there.
	static GameObject AtFighter(GameObject prefab)
	{
		// The copy lands on the fighter, so its pickup or hit runs in the next frame without any
		// flying.
		return (GameObject)Object.Instantiate(prefab, Fighter.transform.position, Quaternion.identity);
	}

	static ItemManager Items { get { return Engine.FindAll<ItemManager>()[0]; } }

	[Fact]
	public void NormalStagePlaysFromIntroToClearThenHomeSavesTheRecord()
	{
		ProjectData.beforeScore = 0;
		ProjectData.beforeStar = 0;
		int gems = ProjectData.gemSum;
		Stage(1);
		Play("wait 1.2");
		Assert.Equal("STAGE 1-1", Text("PopupIntro/Title"));
		Play("press TouchPad 540 500", "wait 3.5");
		Assert.NotEmpty(Engine.FindAll<EnemyBase>());
		Assert.Contains(Engine.FindAll<BulletObjectFull>(), b => b.gameObject.activeSelf);
		Play("wait 10");
		Assert.True(int.Parse(Text("Score").Replace(",", "")) > 0);
		Assert.True(Find("SliderProgress").GetComponent<UISlider>().value > 0.2f);
		Play("wait 20");
		Assert.True(Active("PopupGameClear"));
		Assert.True(Active("EffectNewRecord"));
		float ratio = float.Parse(Text("PopupGameClear/Label_DestroyEnemy").TrimEnd('%'));
		// One star each at 50, 70 and 90 percent destroyed: 78.6 gives {1, 1, 0}, two stars.
		int[] stars = { ratio >= 50 ? 1 : 0, ratio >= 70 ? 1 : 0, ratio >= 90 ? 1 : 0 };
		Assert.True(stars.Sum() >= 2);
		Assert.Equal(stars[2] == 1, Active("PopupGameClear/rank3"));
		Assert.Equal("x " + stars.Sum(), Text("PopupGameClear/Label_AddScore").Split('\n')[0]);
		Assert.True(Active("PopupGameClear/ButtonHome"));
		// The gem label shows the caught count, then markup and the stage's total of five.
		Assert.Equal(ProjectData.countGetGem + "[666666]/5", Text("PopupGameClear/Label_GetGem"));
		// Values read before going home, since the click changes them: with respawn 2 and no
		// interstitial shown, the prefs must then hold 3.
		int respawn = ProjectData.admobRespawn, shown = InterstitialAd.shown, starSum = ProjectData.starSum;
		int got = ProjectData.countGetGem;
		string score = Text("PopupGameClear/Label_Score").Replace(",", "");
		Play("click PopupGameClear/ButtonHome", "wait 1");
		Assert.Equal("2_Lobby", Engine.loadedScene);
		string[] record = PlayerPrefs.GetString("STAGE 1-1").Split('&');
		Assert.Equal(score, record[1]);
		// The record splits on '&' into a first field left unchecked, the score, the three stars,
		// a 1 or 0 for all three, then the ratio.
		Assert.Equal(stars.Select(n => n.ToString()).Concat(new[] { stars.Sum() == 3 ? "1" : "0" }), record.Skip(2).Take(4));
		Assert.Equal(starSum + stars.Sum(), ProjectData.starSum);
		Assert.Equal(gems + got, ProjectData.gemSum);
		// AdMobManager.CheckAdmobValue was asked: one more game counted, or the interstitial shown.
		Assert.Equal(InterstitialAd.shown > shown ? 0 : respawn + 1, PlayerPrefs.GetInt("admobRespawn"));
	}

	[Fact]
	public void AReplayKeepsTheBestScoreAndTheBestStarsOfTheRecord()
	{
		// Fewer stars (78.6%: two) for a higher score: the three stars stay, and so does the total.
		PlayerPrefs.SetString("STAGE 1-1", "2026.12.01&10&1&1&1&1&95.0");
		ProjectData.beforeScore = 10;
		ProjectData.beforeStar = 3;
		ProjectData.starSum = 3;
		Stage(2);
		// 33 seconds carries the stage through to its clear popup.
		Play("press TouchPad 540 500", "wait 33", "click PopupGameClear/ButtonHome", "wait 1");
		// The seeded run scores 6630, above the stored 10, so the score is replaced while the
		// stored three stars stay.
		Assert.Equal(new[] { "6630", "1", "1", "1", "1" }, PlayerPrefs.GetString("STAGE 1-1").Split('&').Skip(1).Take(5));
		Assert.Equal(3, ProjectData.starSum);

		// More stars (100%: three) for a lower score: the score stays.
		PlayerPrefs.SetString("STAGE 1-1", "2026.12.01&20000&1&1&0&0&80.0");
		ProjectData.beforeScore = 20000;
		ProjectData.beforeStar = 2;
		Stage(2);
		Play("wait 33", "click PopupGameClear/ButtonHome", "wait 1");
		Assert.Equal(new[] { "20000", "1", "1", "1", "1" }, PlayerPrefs.GetString("STAGE 1-1").Split('&').Skip(1).Take(5));
		// The stored record had two stars and this run earns three, so the star total rises by
		// one: 3 + 1 = 4.
		Assert.Equal(4, ProjectData.starSum);
	}

	static PlayerController Player { get { return Engine.FindAll<PlayerController>()[0]; } }
	static EnemyManager Enemies { get { return Engine.FindAll<EnemyManager>()[0]; } }
	static GameObject Wave(GameObject creator, int no) { return creator.GetComponent<EnemyCreator>().enemy[no]; }
	/// <summary>
	/// Every hit in these tests uses the bullet of the shooter creator's first wave.
	/// </summary>
	static GameObject EnemyBullet { get { return Wave(Enemies.eCreatorShooter, 0).GetComponent<EnemyWeaponFire>().bullet; } }

	// An enemy bullet that reaches the ship, then the ship's second of grace.
	void Hit(GameObject ship)
	{
		Object.Instantiate(EnemyBullet, ship.transform.position, Quaternion.identity);
		Play("wait 1.1");
	}

	[Fact]
	public void LastStageOfAConstellationEndsWithItsBossAndTheWarning()
	{
		// Constellation 3, stage 3: the warning popup must open between 11.5 and 12.5 seconds in.
		Stage(1, 3, 3);
		Play("wait 11.5");
		Assert.False(Active("PopupAppearBoss"));
		Play("wait 1");
		Assert.True(Active("PopupAppearBoss"));
		// The boss is the clone of the boss creator's third wave.
		EnemyBase boss = Engine.FindAll<EnemyBase>().Single(e => e.name == Wave(Enemies.eCreatorBoss, 2).name + "(Clone)");
		// Its gun swings at its set speed (no randomSpeed): a frame closes 2 * dt of the way to its end.
		Transform gun = boss.transform.Find("gun");
		Play("wait 1");
		// Each one-hundredth-second wait is expected to run one frame; at 60 frames a second a
		// step covers 2/60 of the gap, e.g. from yaw 10 toward 40 it turns 1 degree.
		for (int i = 0; i < 60; i++)
		{
			float yaw = Yaw(gun);
			Play("wait 0.01");
			// A negative step means the gun is swinging toward -40, a positive one toward 40.
			float step = Yaw(gun) - yaw, end = step < 0f ? -40f : 40f;
			// Within a degree of its end the gap is too small for the ratio to be checked to three
			// places.
			if (Mathf.Abs(end - yaw) > 1f) Assert.Equal(2f * Engine.FrameTime, step / (end - yaw), 3);
		}
	}

	/// <summary>
	/// Maps Unity's 0 to 360 angles to -180 to 180, so 350 becomes -10 and the limits compare as
	/// -40 and 40.
	/// </summary>
	static float Yaw(Transform t) { float y = t.localRotation.eulerAngles.y; return y > 180f ? y - 360f : y; }

	[Fact]
	public void EveryItemTypeTakesEffectWhenTheFighterPicksItUp()
	{
		// With no shield level the first hit takes a life, which is what turns lifeMark3 off.
		ProjectData.fighterDefensive[0] = 0;
		int picked = ProjectData.countGetItem;
		Stage(1);
		// A touch at x 1000 brings the fighter to about x 25, away from the stage's waves.
		Play("press TouchPad 1000 500", "wait 3");
		Assert.InRange(Fighter.transform.position.x, 24f, 27f);
		ItemManager items = Items;
		GameObject gem = Wave(Enemies.eCreatorItem, 0).GetComponent<EnemyGem>().gem;
		AtFighter(gem);
		Play("wait 0.1");
		Assert.Equal(1, ProjectData.countGetGem);
		Assert.Equal("1", Text("lbCountGem"));

		Hit(Fighter);
		Assert.False(Active("lifeMark3"));
		AtFighter(items.itemLife);
		Play("wait 0.1");
		Assert.Equal(3, ProjectData._fighterLife);
		Assert.True(Active("lifeMark3"));

		AtFighter(items.itemWeapon);
		Play("wait 0.1");
		// The weapon item raises every one of the fighter's bullets to level 2.
		Assert.All(Engine.FindAll<BulletObjectFull>(), b => Assert.Equal(2, b.level));

		GameObject wingman = Engine.FindAll<Wingman>().Single().gameObject;
		Hit(wingman);
		// A hit on the wingman disables it and flags the wingman item as wanted.
		Assert.False(wingman.activeSelf);
		Assert.True(ProjectData.createWingmanItem);
		AtFighter(items.itemWingman);
		Play("wait 0.1");
		Assert.True(wingman.activeSelf);
		Assert.False(ProjectData.createWingmanItem);

		AtFighter(items.itemShield);
		Play("wait 0.1");
		Assert.Equal(15, ProjectData._fighterDefensive);
		Assert.Single(Engine.FindAll<WeaponDefensiveShield>());
		Assert.Equal("15", Text("lbShield"));

		AtFighter(items.itemChargeBomb);
		Play("wait 0.1");
		Assert.Equal("100", Text("lbBomb"));
		Assert.True(Active("effectFullBomb"));

		AtFighter(Wave(Enemies.eCreatorItem, 1));
		AtFighter(Wave(Enemies.eCreatorItem, 2));
		Play("wait 0.1");
		Assert.Equal("1", Text("Stones/lbCountWingmanStone"));
		Assert.Equal("1", Text("Stones/lbCountFighterStone"));

		AtFighter(items.itemStopEnemy);
		Play("wait 0.1");
		Assert.Contains(Engine.FindAll<Enemy>(), e => e.speed == 0f);
		// Enemies still far ahead, at z 60 or more, may keep their speed; every nearer one must
		// stop.
		Assert.All(Engine.FindAll<Enemy>().Where(e => e.transform.position.z < 60f), e => Assert.Equal(0f, e.speed));

		AtFighter(items.itemInvincible);
		Play("wait 0.6");
		Assert.True(Fighter.GetComponent<FighterMain>().invincible);
		// After 0.6 seconds the invincibility counter has moved from 10 down to 9.
		Assert.True(Active("countInvincible9"));
		Assert.False(Active("countInvincible10"));
		Assert.NotEmpty(Engine.FindAll<WeaponInvincibleMissile>());
		Play("wait 11");
		Assert.False(Fighter.GetComponent<FighterMain>().invincible);
		Assert.Equal(picked + 9, ProjectData.countGetItem);
	}

	[Fact]
	public void CashMobAppearsOnItsStageOnceAndIsMarkedWhenGone()
	{
		ProjectData.statusCashMob = 0;
		ProjectData.cashMobConstellationNo = 1;
		ProjectData.cashMobStageNo = 2;
		Stage(1, 1, 2);
		// Starting the chosen stage marks the cash mob as being in play (-2); its death marks it
		// gone (-1).
		Assert.Equal(-2, ProjectData.statusCashMob);
		EnemyCashMob mob = null;
		// Polls for up to 100 seconds, one second at a time, until the mob spawns.
		for (int i = 0; i < 100 && mob == null; i++)
		{
			Play("wait 1");
			mob = Engine.FindAll<EnemyCashMob>().FirstOrDefault();
		}
		Assert.NotNull(mob);
		// 100 damage is enough to take the mob down, as the status check that follows shows.
		mob.GetComponent<EnemyBase>().ApplyDamage(100);
		Play("wait 0.1");
		Assert.Equal(-1, ProjectData.statusCashMob);
	}

	[Fact]
	public void ReleaseDropsAFullOrPartialBombAndTheTopBandFiresTheUnitedWeapon()
	{
		Stage(1);
		Play("press TouchPad 540 500", "wait 3");
		AtFighter(Items.itemChargeBomb);
		// An enemy 30 units ahead of the fighter, inside the bomb's reach.
		GameObject enemy = (GameObject)Object.Instantiate(Wave(Enemies.eCreatorTracker, 0), Fighter.transform.position + new Vector3(0f, 0f, 30f), Enemies.transform.rotation);
		int destroyed = ProjectData.destroiedEnemy;
		Play("wait 0.1", "release", "wait 0.3");
		WeaponBomb full = Engine.FindAll<WeaponBomb>().Single();
		// A full bomb lives 0.6 seconds.
		Assert.Equal(0.6f, full.destoryTime, 3);
		Assert.False(enemy);
		Assert.Equal(destroyed + 1, ProjectData.destroiedEnemy);
		Assert.Equal(1, ProjectData.countBomb);
		// The bombed enemy's 200 points already charge 1%.
		Assert.Equal("1", Text("lbBomb"));
		Play("wait 0.5");

		// Points charge the bomb (0.00005 a point); a partial charge c drops a bomb of 0.8c its size.
		GameManager.instanceGameManager.GetPoint(8000);
		float c = Player.chargeBomb;
		// 8000 points charge 0.4, and the earlier kills add the rest of the range.
		Assert.InRange(c, 0.4f, 0.42f);
		Play("press TouchPad 540 500", "wait 0.1", "release", "wait 0.1");
		WeaponBomb partial = Engine.FindAll<WeaponBomb>().Single();
		// With c near 0.41 the bomb lives about 0.6 * 0.8 * 0.41 = 0.197 seconds and scales to
		// about 19.7.
		Assert.Equal(0.6f * 0.8f * c, partial.destoryTime, 3);
		Assert.Null(partial.effectRay);
		Assert.Equal(60f * 0.8f * c, partial.GetComponent<TweenScale>().to.x, 3);
		Play("wait 0.5");
		GameManager.instanceGameManager.GetPoint(1000);
		Play("press TouchPad 540 500", "wait 0.1", "release", "wait 0.1");
		// 1000 points charge only 0.05: the release drops no bomb, and the 5 percent stays on the
		// gauge.
		Assert.Empty(Engine.FindAll<WeaponBomb>());
		Assert.Equal("5", Text("lbBomb"));
		// Points that take the charge past full in one go ready the full bomb.
		GameManager.instanceGameManager.GetPoint(20000);
		// 20000 points add 1.0 on top of the 5 percent, and the label shows 100.
		Assert.Equal("100", Text("lbBomb"));
		Play("press TouchPad 540 500", "wait 0.1", "release", "wait 0.1");
		Assert.Equal(0.6f, Engine.FindAll<WeaponBomb>().Single().destoryTime, 3);
		Assert.Equal(2, ProjectData.countBomb);
		Play("wait 0.6");

		// The united band: the gauge fills over the fighter's interval, then its weapon fires.
		Play("press TouchPad 540 760", "wait 0.5");
		// A touch at y 760 is in the top band, which enables the fire-line button while the
		// fighter sits there.
		Assert.True(Find("WeaponFireLine").GetComponent<UIButton>().isEnabled);
		Assert.InRange(Find("SliderUnited").GetComponent<UISlider>().value, 0.3f, 0.6f);
		Assert.Empty(Engine.FindAll<WeaponThunder>());
		Play("wait 0.6");
		Assert.Single(Engine.FindAll<WeaponThunder>());
		Assert.True(Active("UnitedMark"));
		Play("move 540 500", "wait 0.1");
		// Moving back down to y 500 leaves the band and disables the button again.
		Assert.False(Find("WeaponFireLine").GetComponent<UIButton>().isEnabled);
	}

	[Fact]
	public void ShieldAbsorbsThenTheHullLosesLivesAndGameOverRestarts()
	{
		// Shield level 3 gives a shield that three hits empty; the next two hits take lives from 3
		// to 1, and the sixth ends the game.
		ProjectData.fighterDefensive[0] = 3;
		Stage(1);
		Play("press TouchPad 1000 500", "wait 3");
		Hit(Fighter);
		Assert.Equal(20, ProjectData._fighterDefensive);
		Assert.Equal(3, ProjectData._fighterLife);
		Hit(Fighter);
		Hit(Fighter);
		Assert.Equal(0, ProjectData._fighterDefensive);
		Hit(Fighter);
		Hit(Fighter);
		Assert.Equal(1, ProjectData._fighterLife);
		Assert.False(Active("PopupGameOver"));
		Hit(Fighter);
		Play("wait 0.1");
		Assert.True(Active("PopupGameOver"));
		Assert.True(Active("PopupGameOver/ButtonRestart"));
		// Set before the click, so the restart sees no-ads as bought.
		ProjectData.noAds = 1;
		int respawn = ProjectData.admobRespawn, shown = InterstitialAd.shown;
		Play("click PopupGameOver/ButtonRestart", "wait 1.1");
		Assert.Equal("3_inGame", Engine.loadedScene);
		Assert.False(Active("PopupGameOver"));
		Assert.Equal(3, ProjectData._fighterLife);
		// No-ads was bought: no interstitial, and the game is not counted toward one.
		Assert.Equal(shown, InterstitialAd.shown);
		Assert.Equal(respawn, ProjectData.admobRespawn);
	}

	[Fact]
	public void RentedFighterGameOverOffersOnlyHome()
	{
		ProjectData.fighterLevel[1] = 0;
		Stage(1, 1, 1, 2);
		Play("press TouchPad 1000 500", "wait 3");
		// The unowned fighter, level 0, is marked -1 once the stage starts, and its game over then
		// offers only Home.
		Assert.Equal(-1, ProjectData.fighterLevel[1]);
		for (int i = 0; i < 3; i++) Hit(Fighter);
		Assert.True(Active("PopupGameOver"));
		Assert.False(Active("PopupGameOver/ButtonRestart"));
		// With Restart hidden, Home moves to the middle.
		Assert.Equal(0f, Find("PopupGameOver/ButtonHome").transform.localPosition.x);
		Play("click PopupGameOver/ButtonHome", "wait 1");
		Assert.Equal("2_Lobby", Engine.loadedScene);
	}

	[Fact]
	public void PauseByButtonBackKeyOrBackgroundStopsPlayUntilTheCountdownEnds()
	{
		Stage(1);
		// 4.5 seconds in, waves and enemies are already on screen.
		Play("wait 4.5", "click ButtonPause");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Active("PopupPause/displayTip0"));
		// Invokes and moves wait on scaled time: no new wave, no progress, enemies hold still.
		float progress = Find("SliderProgress").GetComponent<UISlider>().value;
		Vector3 enemy = Engine.FindAll<Enemy>().First().transform.position;
		int creators = Engine.FindAll<EnemyCreator>().Length + Engine.FindAll<Enemy>().Length;
		Play("wait 5");
		Assert.Equal(progress, Find("SliderProgress").GetComponent<UISlider>().value);
		Assert.Equal(enemy, Engine.FindAll<Enemy>().First().transform.position);
		Assert.Equal(creators, Engine.FindAll<EnemyCreator>().Length + Engine.FindAll<Enemy>().Length);

		Play("click PopupPause/ButtonHelp");
		Assert.True(Active("PopupHelp/normalGameGroup"));
		Play("click PopupHelp/ButtonClose");
		Assert.False(Active("PopupHelp"));
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Active("PopupPause/displayTip1"));

		Play("click PopupPause/ButtonResume", "wait 0.3");
		Assert.False(Active("PopupPause"));
		// The countdown runs while timeScale is still 0, dropping one number every half second;
		// play resumes only after "1" has shown.
		Assert.Equal("3", Text("ResumeCountDown"));
		Play("wait 0.5");
		Assert.Equal("2", Text("ResumeCountDown"));
		Play("wait 0.5");
		Assert.Equal("1", Text("ResumeCountDown"));
		Assert.Equal(0f, Time.timeScale);
		Play("wait 0.5");
		Assert.Equal(1f, Time.timeScale);
		Assert.NotEqual(enemy, Engine.FindAll<Enemy>().First().transform.position);

		// Escape pauses; a second escape resumes through the same countdown, which the two-second
		// wait outlasts.
		Play("key escape", "wait 0.1");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Active("PopupPause"));
		Play("wait 0.5", "key escape", "wait 2");
		Assert.Equal(1f, Time.timeScale);
		// "pause" sends the game to the background, which pauses it as well.
		Play("pause");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Active("PopupPause"));
	}

	[Fact]
	public void BonusStageStreamsGemsStonesAndMeteorsThenSavesWhatWasCaught()
	{
		Stage(3, 2);
		// The bonus stage has no normal-game group, so Find returns no object.
		Assert.False(Find("objectNormalGame"));
		Play("press TouchPad 540 500", "wait 5");
		Assert.NotEmpty(Engine.FindAll<EnemyMeteor>());
		// The bonus gems drift toward the fighter at their end speed (30) from the start.
		Transform gem = Engine.FindAll<ItemGem>().First().transform;
		float z = gem.position.z;
		Play("wait 0.1");
		// 30 units a second for 0.1 seconds is 3 units toward the fighter, along -z.
		Assert.Equal(-3f, gem.position.z - z, 1);
		int gems = ProjectData.gemSum, wStones = ProjectData.wStoneSum;
		Play("wait 25");
		Assert.True(Active("PopupResult"));
		int caught = ProjectData.countGetGem, stones = GameManager.instanceGameManager.getWingmanStone;
		// The bonus stage has 30 gems and 3 wingman stones on offer.
		Assert.Equal(caught + "[666666]/30", Text("PopupResult/Label_GetGem"));
		Assert.Equal(stones + "[666666]/3", Text("PopupResult/Label_GetWingmanStone"));
		Assert.Equal(gems + caught, ProjectData.gemSum);
		Assert.Equal(wStones + stones, ProjectData.wStoneSum);
		Play("click PopupResult/Button_Home", "wait 1");
		Assert.Equal("2_Lobby", Engine.loadedScene);
	}

	// The stones a bonus stage streams when its table (gems, wingman stones, fighter stones) holds these.
	string[] BonusStones(string table)
	{
		// The table is swapped in only for the scene load that reads it; the finally restores the
		// file even when loading fails.
		string file = Path.Combine(System.AppContext.BaseDirectory, "Resources", "DataTable", "stage1bonus.csv");
		string shipped = File.ReadAllText(file);
		File.WriteAllText(file, table);
		try { Stage(3, 2); }
		finally { File.WriteAllText(file, shipped); }
		HashSet<GameObject> stones = new HashSet<GameObject>();
		// Samples every 0.2 seconds over 10 seconds; the set holds each stone object once, however
		// many samples it shows up in.
		for (int i = 0; i < 50; i++)
		{
			Play("wait 0.2");
			stones.UnionWith(Engine.FindAll<Item>().Select(s => s.gameObject).Where(g => g.name.Contains("Stone")));
		}
		return stones.Select(g => g.name).OrderBy(n => n).ToArray();
	}

	[Fact]
	public void BonusStageWithoutStonesOfOneKindStreamsOnlyTheOtherKind()
	{
		// "amount" then 20 gems, 0 wingman stones and 2 fighter stones: only the two fighter
		// stones stream.
		Assert.Equal(new[] { "itemFighterStone(Clone)", "itemFighterStone(Clone)" }, BonusStones("amount\n20\n0\n2\n"));
		Assert.Equal(new[] { "itemWingmanStone(Clone)", "itemWingmanStone(Clone)" }, BonusStones("amount\n20\n2\n0\n"));
	}

	[Fact]
	public void InfinityModeRelaysToAnotherOwnedFighterAndSavesTheHighScore()
	{
		// Owning the second fighter, level 1, gives the relay a fighter to switch to.
		ProjectData.fighterLevel[1] = 1;
		ProjectData.beforeScore = 0;
		int lives = ProjectData.countInfinityMode;
		Stage(4);
		// Starting infinity mode uses one of its plays.
		Assert.Equal(lives - 1, ProjectData.countInfinityMode);
		Assert.Equal("INFINITY GAME", Text("StageName"));
		Play("press TouchPad 540 500", "wait 10");
		Assert.NotEmpty(Engine.FindAll<EnemyBase>());
		// Up to three hits, stopping once the fighter choice appears.
		for (int i = 0; i < 3 && !Active("PopupSelectFighter"); i++) Hit(Fighter);
		Play("wait 0.5");
		Assert.True(Active("PopupSelectFighter"));
		Assert.True(Time.timeScale < 1f);
		GameObject[] icons = Engine.FindAll<ButtonSelectWeapon>().Select(b => b.gameObject).Where(g => g.name.EndsWith("(Clone)")).ToArray();
		Assert.Equal(2, icons.Length);
		// The fallen fighter's icon is marked destroyed, and Start with it still chosen leaves
		// play slowed.
		Assert.True(icons[0].transform.Find("DestoriedMark").gameObject.activeSelf);
		Play("click PopupSelectFighter/ButtonStart");
		Assert.True(Time.timeScale < 1f);
		// "#2" clicks the second clone, the owned second fighter.
		Play("click inventoryFighter(Clone)#2", "click PopupSelectFighter/ButtonStart", "wait 3");
		Assert.Equal(2, ProjectData.fighterSelect);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(3, ProjectData._fighterLife);
		// The new fighter's kills charge the bomb gauge again.
		string bomb = Text("lbBomb");
		Play("wait 5");
		Assert.NotEqual(bomb, Text("lbBomb"));
		for (int i = 0; i < 3; i++) Hit(Fighter);
		Play("wait 1");
		Assert.True(Active("PopupResult/InfinityMode"));
		string score = Text("PopupResult/Label_Score").Replace(",", "");
		Assert.NotEqual("0", score);
		Assert.Equal(score, ProjectData.highScoreInfinity.ToString());
		// The high score is also kept under SecurityPlayerPrefs, encrypted with the key above.
		Assert.Equal(score, SecurityPlayerPrefs.GetString("highScoreInfinity", key));
		Assert.Equal(ProjectData.playTimeInfinity, PlayerPrefs.GetInt("playTimeInfinity"));
		// A run this short shows zero minutes and two-digit seconds.
		Assert.Matches("^00:[0-9]{2}$", Text("lbPlaytime"));
	}

	[Fact]
	public void RewardedVideoAtTheResultDoublesTheGemsSaved()
	{
		int gems = ProjectData.gemSum;
		// Stage 1-2's item wave comes in at x -10: its gems, not stones.
		Stage(1, 1, 2);
		// A touch at x 360 brings the fighter to the item wave's side.
		Play("press TouchPad 360 500", "wait 34");
		int caught = ProjectData.countGetGem;
		Assert.True(caught > 0);
		Play("click PopupGameClear/ButtonRewardAd");
		Assert.False(Find("PopupGameClear/ButtonRewardAd").GetComponent<UIButton>().isEnabled);
		Assert.True(Active("PopupGameClear/effectDoubleGem"));
		// The rewarded video doubles the caught gems on the label and disables its own button.
		Assert.Equal(caught * 2 + "[666666]/5", Text("PopupGameClear/Label_GetGem"));
		Play("click PopupGameClear/ButtonHome", "wait 1");
		Assert.Equal(gems + caught * 2, ProjectData.gemSum);
		// GameManager saved them under the key SetupData reads on the next launch.
		Relaunch();
		Assert.Equal(gems + caught * 2, ProjectData.gemSum);
	}
}
