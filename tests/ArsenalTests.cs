using System.Linq;
using UnityEngine;
using Xunit;

// Every enemy and weapon of 3_inGame in play: the waves' movers, the saw boss, the united weapons.
public class ArsenalTests : GameTest
{
	void Stage(int constellation = 1, int stage = 1, int fighter = 1, int shield = 0)
	{
		Random.InitState(3);
		ProjectData.currentStatus = 1;
		ProjectData.selectConstellation = constellation;
		ProjectData.selectStage = stage;
		ProjectData.fighterSelect = fighter;
		ProjectData.wingmanSelect = 1;
		ProjectData.fighterLevel[fighter - 1] = 3;
		ProjectData.fighterDefensive[fighter - 1] = shield;
		Play("load 3_inGame", "press TouchPad 540 500", "wait 3");
	}

	static EnemyManager Enemies { get { return Engine.FindAll<EnemyManager>()[0]; } }
	static GameObject Fighter { get { return Engine.FindAll<FighterMain>().Last().gameObject; } }
	// What the player can lose: shield points, wingmen, lives.
	static int Guard { get { return ProjectData._fighterDefensive + Engine.FindAll<Wingman>().Count(w => w.gameObject.activeSelf) + ProjectData._fighterLife; } }
	static int Score { get { return int.Parse(Find("Score").GetComponent<UILabel>().text.Replace(",", "")); } }

	// A wave as EnemyManager starts it: the creator of the type at (x, 65) facing the fighter.
	GameObject[] Wave(GameObject creator, int no, int amount = 1, float x = 0f, int hp = 5)
	{
		EnemyBase[] before = Engine.FindAll<EnemyBase>();
		GameObject c = Object.Instantiate(creator, new Vector3(x, 0f, 65f), Enemies.transform.rotation);
		c.GetComponent<EnemyCreator>().tempEnemyHP = hp;
		c.SendMessage("EnemyType", no);
		c.SendMessage("AmountEnemy", amount);
		Play("wait " + (0.1f + 0.5f * amount));
		string name = creator.GetComponent<EnemyCreator>().enemy[no].name;
		return Engine.FindAll<EnemyBase>().Except(before).Select(e => e.gameObject).Where(e => e.transform.root.name.StartsWith(name)).ToArray();
	}

	// A still target with plenty of hp, z ahead of the fighter.
	static EnemyBase Target(float x, float z, int hp = 1000)
	{
		GameObject e = Object.Instantiate(Enemies.eCreatorTracker.GetComponent<EnemyCreator>().enemy[0], new Vector3(x, 0f, z), Enemies.transform.rotation);
		e.GetComponent<Enemy>().speed = 0f;
		e.GetComponent<EnemyBase>().hp = hp;
		return e.GetComponent<EnemyBase>();
	}

	[Fact]
	public void SawBossThrowsItsSawsFiresAndFallsOnlyThroughItsWeakPointThenClearsTheField()
	{
		Stage(1, 3, 1, 10);
		GameObject boss = Wave(Enemies.eCreatorBoss, 2, 1, 0f, 0)[0];
		Play("wait 2.5");
		// It glides to its station and stays there.
		Assert.Equal(40f, boss.transform.position.z, 1);
		// The fighter's bullets wear the boss down through its weak point; a full bomb only takes
		// the weak point's share.
		EnemyBase hull = boss.GetComponent<EnemyBase>();
		Assert.True(hull.hp < 100);
		Object.Instantiate(Engine.FindAll<ItemManager>()[0].itemChargeBomb, Fighter.transform.position, Quaternion.identity);
		int hp = hull.hp;
		Play("wait 0.1", "release", "wait 0.5", "press TouchPad 540 500");
		Assert.True(boss);
		Assert.True(hull.hp <= hp - 50);

		// Each saw is thrown at the fighter on its chain, its flame on for a moment, and cuts.
		Transform[] saws = { boss.transform.Find("saw0"), boss.transform.Find("saw1") };
		Assert.Equal(12, boss.transform.Cast<Transform>().Count(t => t.name.StartsWith("chain") && t.gameObject.activeSelf));
		int guard = Guard;
		GameObject[] flames = { saws[0].Find("effectFire0").gameObject, saws[1].Find("effectFire1").gameObject };
		Assert.False(flames[0].activeSelf || flames[1].activeSelf);
		for (int i = 0; i < 40 && !flames.Any(f => f.activeSelf); i++) Play("wait 0.1");
		int s = flames[0].activeSelf ? 0 : 1;
		Play("wait 0.3");
		Assert.True((saws[s].position - boss.transform.Find("weaponPos" + s).position).magnitude > 10f);
		Play("wait 0.3");
		Assert.False(flames[s].activeSelf);
		Assert.True(Guard < guard);

		// The gun swings and fires bullets that home on the fighter.
		Transform gun = boss.transform.Find("gun");
		Quaternion aim = gun.localRotation;
		Transform body = boss.transform.Find("body"), blade = saws[0].Find("blade");
		Quaternion pose = body.localRotation, spin = blade.localRotation;
		Play("wait 1");
		Assert.NotEqual(aim, gun.localRotation);
		Assert.NotEqual(pose, body.localRotation);
		Assert.NotEqual(spin, blade.localRotation);
		for (int i = 0; i < 30 && !Engine.FindAll<EnemyBullet>().Any(b => b.trackingPlayer); i++) Play("wait 0.1");
		Assert.Contains(Engine.FindAll<EnemyBullet>(), b => b.trackingPlayer);

		EnemyBase other = Target(20f, 50f);
		int score = Score, bosses = ProjectData.destoriedBoss;
		boss.transform.Find("body/weakPoint").SendMessage("ApplyDamage", hull.hp);
		Play("wait 0.3");
		Assert.False(boss);
		Assert.False(other);
		Assert.Equal(bosses + 1, ProjectData.destoriedBoss);
		Assert.True(Score >= score + 5000 + 200);
	}

	static float Z(GameObject g) { return g.transform.position.z; }
	static int Shots { get { return Engine.FindAll<EnemyBullet>().Length; } }

	[Fact]
	public void HelixMiddleBossBoomerangAndRoamingShooterFlyAndFireTheirWay()
	{
		Stage(2, 1, 1, 10);
		GameObject helix = Wave(Enemies.eCreatorFighter, 1, 1, 25f)[0];
		float z = Z(helix);
		Play("wait 0.3");
		float fast = z - Z(helix);
		int shots = Shots;
		Play("wait 1.5");
		Assert.True(Shots > shots);
		z = Z(helix);
		Play("wait 0.3");
		Assert.True(z - Z(helix) < fast * 0.6f);

		GameObject boomerang = Wave(Enemies.eCreatorRotate, 0, 1, -25f)[0];
		Transform mesh = boomerang.transform.Find("mesh");
		z = Z(boomerang);
		Play("wait 0.2");
		float early = z - Z(boomerang);
		Play("wait 1");
		z = Z(boomerang);
		Play("wait 0.2");
		Assert.True(z - Z(boomerang) > early * 1.2f);
		Assert.NotEqual(Quaternion.identity, mesh.localRotation);

		GameObject middle = Wave(Enemies.eCreatorMiddleBoss, 0, 1, -10f, 0)[0];
		GameObject roamer = Wave(Enemies.eCreatorStopShooter, 0, 1, 10f)[0];
		Play("wait 3");
		Assert.NotEqual(-10f, middle.transform.position.x, 1);
		z = Z(middle);
		shots = Shots;
		Play("wait 2");
		Assert.Equal(z, Z(middle), 0);
		Assert.True(Shots > shots);
		Assert.Contains(Engine.FindAll<EnemyBullet>(), b => (b.transform.position - roamer.transform.position).magnitude < 12f);
		Play("wait 2");
		Assert.True(Z(middle) < z - 5f);
	}

	[Fact]
	public void BombBlastsItsNeighboursBowDashesAndRhombiBreakFormation()
	{
		Stage(1, 1, 1, 10);
		// Shot by the bullets it turns red and shakes; its blast takes an enemy beside it along.
		GameObject bomb = Wave(Enemies.eCreatorBomb, 0, 1, 0f, 30)[0];
		Renderer mesh = bomb.transform.Find("mesh").GetComponent<Renderer>();
		Color first = mesh.material.color;
		Play("wait 3");
		Assert.True(bomb);
		Assert.NotEqual(first, mesh.material.color);
		EnemyBase neighbour = Target(bomb.transform.position.x + 6f, Z(bomb));
		int destroyed = ProjectData.destroiedEnemy;
		bomb.GetComponent<EnemyBase>().ApplyDamage(100);
		Play("wait 0.4");
		Assert.False(neighbour);
		Assert.True(ProjectData.destroiedEnemy >= destroyed + 2);

		// The bow takes its own place, aims, then dashes straight with its arc drawn.
		GameObject bow = Wave(Enemies.eCreatorUnique, 0)[0];
		Assert.InRange(bow.transform.position.x, -25f, 26f);
		Assert.InRange(Z(bow), 15f, 55f);
		Transform arc = bow.transform.Find("objectArc");
		Play("wait 1.5");
		Assert.Equal(Vector3.one, arc.localScale);
		Vector3 at = bow.transform.position;
		for (int i = 0; i < 30 && Engine.FindAll<TranslateForward>().Length == 0; i++) Play("wait 0.1");
		Transform flash = Engine.FindAll<TranslateForward>().Single().transform;
		Vector3 from = flash.position;
		Play("wait 0.1");
		Assert.Equal(6f, (flash.position - from).magnitude, 0);
		Play("wait 1");
		Assert.Equal(new Vector3(0.3f, 1f, 2f), arc.localScale);
		Assert.True((bow.transform.position - at).magnitude > 20f);

		// Five rhombi fly in as one body that cannot be hit, then each breaks off to attack with the
		// hp the group was given.
		GameObject[] rhombi = Wave(Enemies.eCreatorUnique, 1, 1, 0f, 7);
		Assert.Equal(5, rhombi.Length);
		Transform group = rhombi[0].transform.parent;
		Assert.All(rhombi, r => Assert.False(r.GetComponent<SphereCollider>().enabled));
		Play("wait 3");
		Assert.False(group);
		Assert.All(rhombi, r =>
		{
			Assert.Null(r.transform.parent);
			Assert.True(r.GetComponent<SphereCollider>().enabled);
			Assert.Equal(7, r.GetComponent<EnemyBase>().hp);
		});
	}

	// The finger goes up into the united band: the guns stop and the gauge fills for 0.9 s (level 3),
	// then the fighter's united weapon comes out.
	void Unite() { Play("move 540 760", "wait 0.85"); }
	static Vector3 Ahead(float x, float z) { return Fighter.transform.position + new Vector3(x, 0f, z); }

	[Fact]
	public void MultiFireAndSetPowerShareTheirPowerOverWeaponUniteShots()
	{
		Stage(1, 1, 2);
		Unite();
		Vector3 at = Ahead(0f, 25f);
		EnemyBase target = Target(at.x, at.z);
		Play("wait 0.6");
		// Level 3: 30 + 2 * 5 = 40 over three shots of 13.
		Assert.Equal(3, Engine.FindAll<WeaponUnite>().Length);
		Assert.All(Engine.FindAll<WeaponUnite>(), w => Assert.Equal(13, w.power));
		Assert.True(target.hp < 1000 && (1000 - target.hp) % 13 == 0);
		Play("move 540 500", "wait 0.3");
		Assert.Empty(Engine.FindAll<WeaponMultiFire>());

		Stage(1, 1, 3);
		Unite();
		at = Ahead(0f, 25f);
		target = Target(at.x, at.z);
		Play("wait 0.3");
		WeaponUnite[] spread = Engine.FindAll<WeaponUnite>();
		// 30 + 2 * 6 = 42 over three shots fanned 15 degrees apart.
		Assert.Equal(3, spread.Length);
		Assert.All(spread, w => Assert.Equal(14, w.power));
		Assert.True(spread.Max(w => w.transform.position.x) - spread.Min(w => w.transform.position.x) > 4f);
		Play("wait 0.3");
		Assert.Equal(1000 - 14, target.hp);
		Play("move 540 500", "wait 1.3");
		Assert.Empty(Engine.FindAll<WeaponSetPower>());
	}

	[Fact]
	public void BoomerangComesBackAndMissilesHomeOnTheirMarksThenEnd()
	{
		Stage(1, 1, 4);
		Unite();
		Vector3 at = Ahead(0f, 10f);
		EnemyBase target = Target(at.x, at.z);
		Play("wait 0.3");
		WeaponBoomerang boomerang = Engine.FindAll<WeaponBoomerang>().Single();
		Play("wait 1");
		// 10 + 2 * 3 = 16 a pass.
		Assert.True(target.hp <= 1000 - 16 && (1000 - target.hp) % 16 == 0);
		float far = Z(boomerang.gameObject);
		Play("wait 1.5");
		Assert.True(Z(boomerang.gameObject) < far);
		Play("wait 0.5");
		Assert.False(boomerang);

		Stage(1, 1, 5);
		at = Ahead(8f, 15f);
		target = Target(at.x, at.z);
		Unite();
		Play("wait 0.2");
		// 3 * 2 + 2 = 8 missiles of (40 + 2 * 8) / 8 = 7: one locked on the enemy in reach, the
		// rest on marks fanned out ahead.
		BulletGuidedMissile[] guided = Engine.FindAll<BulletGuidedMissile>();
		Assert.Equal(8, guided.Length);
		Assert.All(guided, m => Assert.Equal(7, m.power));
		Play("wait 0.6");
		Assert.True(target.hp < 1000 && (1000 - target.hp) % 7 == 0);
		Play("move 540 500", "wait 3");
		Assert.Empty(Engine.FindAll<BulletGuidedMissile>());

		Stage(1, 1, 6);
		Unite();
		at = Ahead(0f, 40f);
		target = Target(at.x, at.z);
		Play("wait 0.2");
		// 4 + 3 = 7 missiles of (40 + 2 * 8) / 7 = 8, fanned all round, meeting ahead.
		BulletRadialMissile[] radial = Engine.FindAll<BulletRadialMissile>();
		Assert.Equal(7, radial.Length);
		Assert.All(radial, m => Assert.Equal(8, m.power));
		Play("wait 1");
		Assert.True(target.hp < 1000 && (1000 - target.hp) % 8 == 0);
		Play("move 540 500", "wait 3");
		Assert.Empty(Engine.FindAll<BulletRadialMissile>());
	}

	[Fact]
	public void BlackholeBombLaserShieldAndThunderDoWhatTheirCodeSays()
	{
		// The black hole flies, stops, opens and pulls in what it catches, then closes.
		Stage(1, 1, 7);
		Unite();
		Play("wait 0.15");
		WeaponUnitedBlackhole hole = Engine.FindAll<WeaponUnitedBlackhole>().Single();
		Assert.False(hole.GetComponent<SphereCollider>().enabled);
		Play("move 540 500", "wait 0.8");
		Assert.True(hole.GetComponent<SphereCollider>().enabled);
		EnemyBase caught = Target(hole.transform.position.x + 3f, Z(hole.gameObject), 40);
		Play("wait 0.25");
		Assert.NotNull(caught.GetComponent<WeaponBlackhole>());
		Play("wait 0.5");
		Assert.False(caught);
		Play("wait 2.5");
		Assert.False(hole);

		// The bomb detonates on the first enemy: its own hit and the blast, 20 + 2 * 4 = 28 each.
		// A second enemy met in the same step is only in the blast.
		Stage(1, 1, 8);
		Unite();
		Vector3 at = Ahead(0f, 10f);
		EnemyBase target = Target(at.x, at.z), second = Target(at.x, at.z);
		Play("wait 0.6");
		Assert.Equal(new[] { 1000 - 56, 1000 - 28 }, new[] { target.hp, second.hp }.OrderBy(hp => hp));
		Assert.Empty(Engine.FindAll<WeaponUnitedBomb>());

		// The laser burns what stands in it, 100 + 2 * 10 = 120, then 1 every 0.1 s.
		Stage(1, 1, 9);
		at = Ahead(5f, 35f);
		target = Target(at.x, at.z);
		Unite();
		Play("wait 0.15");
		Assert.InRange(target.hp, 1000 - 121, 1000 - 120);
		Play("wait 0.5");
		Assert.InRange(target.hp, 1000 - 126, 1000 - 124);

		// The shield spins where it was raised and cuts five enemies at most, 30 + 2 * 5 = 40 each.
		Stage(1, 1, 10);
		Unite();
		Play("wait 0.15");
		WeaponUnitedShield shield = Engine.FindAll<WeaponUnitedShield>().Single();
		Quaternion turn = shield.transform.rotation;
		Play("move 540 500", "wait 0.1");
		Assert.NotEqual(turn, shield.transform.rotation);
		EnemyBase[] cut = Enumerable.Range(0, 5).Select(i => Target(shield.transform.position.x, shield.transform.position.z)).ToArray();
		Play("wait 0.3");
		Assert.All(cut, e => Assert.Equal(1000 - 40, e.hp));
		Assert.False(shield);

		// The thunder bolt strikes, and its EMP slows and poisons.
		Stage();
		// The ready-bomb mark is kept on the screen where the player is.
		Assert.Equal(Camera.main.WorldToScreenPoint(Engine.FindAll<PlayerController>()[0].transform.position).y - 960f, Find("effectReadyBomb").transform.localPosition.y * 1.5f, 0);
		at = Ahead(0f, 20f);
		target = Target(at.x, at.z);
		target.GetComponent<Enemy>().speed = 10f;
		Unite();
		Play("wait 0.3");
		Assert.Equal(2f, target.GetComponent<Enemy>().speed, 3);
		Assert.True(target.dotDamage > 0);
		Assert.True(target.hp < 1000 - 7);
	}

	[Fact]
	public void MeteorScoresUnlessItStrikesTheFighterAndTheRelaySweepClearsEnemies()
	{
		Stage(1, 1, 1, 10);
		GameObject meteor = Enemies.eCreatorItemBonus.GetComponent<ItemCreatorBonus>().enemyMeteor;
		int destroyed = ProjectData.destroiedEnemy, score = Score;
		GameObject strike = Object.Instantiate(meteor, Fighter.transform.position, Enemies.transform.rotation);
		strike.GetComponent<EnemyMeteor>().colStart = 0f;
		Play("wait 0.1");
		Assert.False(strike);
		Assert.Equal(destroyed, ProjectData.destroiedEnemy);
		GameObject shot = Object.Instantiate(meteor, Ahead(30f, 40f), Enemies.transform.rotation);
		Play("wait 0.1");
		shot.GetComponent<EnemyBase>().ApplyDamage(1);
		Play("wait 0.02");
		Assert.Equal(destroyed + 1, ProjectData.destroiedEnemy);
		Assert.Equal(score + 1, Score);

		// The relay's sweep removes every enemy outright; a meteor still counts as it goes.
		GameObject last = Object.Instantiate(meteor, Ahead(-30f, 40f), Enemies.transform.rotation);
		last.GetComponent<EnemyMeteor>().colStart = 0f;
		EnemyBase tracker = Target(30f, 40f);
		Play("wait 0.25");
		Object.Instantiate(Engine.FindAll<PlayerController>()[0].wingmanClearEnemy);
		Play("wait 0.1");
		Assert.False(last);
		Assert.False(tracker);
		Assert.Equal(destroyed + 2, ProjectData.destroiedEnemy);

		// The sweep removes itself, and the warp background flows at the speed GameManager drew.
		Play("wait 0.3");
		Assert.Empty(Engine.FindAll<EnemyClearForInfinityGame>());
		Material warp = Find("objectNormalGame/warp_motion").GetComponent<Renderer>().material;
		float v = warp.offsets["_MainTex"].y;
		Play("wait 1");
		Assert.InRange(warp.offsets["_MainTex"].y - v, 0.7f, 1.5f);
	}
}
