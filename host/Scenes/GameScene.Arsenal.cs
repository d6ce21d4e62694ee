// Scene 3_inGame, second part: every enemy and weapon class where its code puts it. The waves'
// own movers (helix fighter, middle boss changing speed, bomb with its blast, boomerang, roaming
// shooter, bow, rhombus group), the saw boss with its weak point, gun and clear-all sweep, the ten
// fighters' united weapons, and the motion helpers these use.
using System;
using UnityEngine;
using static Host.Kit;

namespace Host
{
	public static partial class GameScene
	{
		/// <summary>
		/// Runs after BuildEnemies and BuildPlayer, because it reads and fills the slots they
		/// leave: the creators' empty enemy entries, data.wingman and data.weaponUnited, and
		/// pc.effectReadyBomb. Each manager is the first one found, and indexing [0] throws if none
		/// was built.
		/// </summary>
		static partial void Arsenal()
		{
			EnemyManager em = Engine.FindAll<EnemyManager>()[0];
			PlayerController pc = Engine.FindAll<PlayerController>()[0];
			PlayerData data = Engine.FindAll<PlayerData>()[0];
			// Slot 0 of eCreatorShooter is shooter0, built with enemyBullet, so the waves' guns
			// share that same bullet prefab.
			GameObject bullet = em.eCreatorShooter.GetComponent<EnemyCreator>().enemy[0].GetComponent<EnemyWeaponFire>().bullet;
			Waves(em, bullet);
			Bosses(em);
			United(data);

			// EnemyBomb knows a player bullet by its tag.
			foreach (wingman w in data.wingman) w.bulletObject.tag = "Bullet";
			// The ready-bomb mark sits on the screen where the player is.
			Add<WorldToScreen>(pc.effectReadyBomb, w => w.targetTransform = pc.transform);
		}

		/// <summary>
		/// Every Foe is given a mover, and Enemy sets countEnemy only when no mover is given, so it
		/// is turned back on here. Each Foe is worth 300 points and sits on LayerEnemy.
		/// </summary>
		static GameObject Foe(string name, int hp, GameObject gun, Action<GameObject> mover)
		{
			GameObject g = Enemy(name, hp, 300, gun, LayerEnemy, mover);
			g.GetComponent<EnemyBase>().countEnemy = true;
			return g;
		}

		/// <summary>
		/// Writes into the array the creator already holds. The index must fit the size set in
		/// BuildEnemies: eCreatorBoss has 3 slots, eCreatorUnique 2, eCreatorFighter 2 (slot 1 left
		/// null), and the rest 1.
		/// </summary>
		static void SetWave(GameObject creator, int no, GameObject enemy) { creator.GetComponent<EnemyCreator>().enemy[no] = enemy; }

		static void Waves(EnemyManager em, GameObject bullet)
		{
			// Fills the null slot 1 that BuildEnemies left in eCreatorFighter.
			SetWave(em.eCreatorFighter, 1, Foe("fighterHelix", 2, null, g => Add<EnemyHelix>(g, e =>
			{
				e.bullet = bullet; e.speedStart = 25f; e.speedSlow = 6f; e.timeChangeSpeed = 1f; e.fireStart = 1f; e.fireInterval = 4f; e.colStart = 0.3f;
			})));

			GameObject middle = Foe("middleBoss", 60, bullet, g =>
			{
				Add<EnemyChangeSpeed>(g, e => { e.speedFirst = 40f; e.speedSecond = 0f; e.speedFinal = 25f; e.ratioSpeedChange = 1f; e.finishTime = 6f; e.colStart = 0.5f; });
				Add<TranslateCos>(g, t => { t.moveValue = 8f; t.frequencyV = 2f; });
			});
			// Set on the built prefab after Enemy added its gun, since Enemy has no parameter for
			// it.
			middle.GetComponent<EnemyWeaponFire>().randomFire = true;
			SetWave(em.eCreatorMiddleBoss, 0, middle);

			// A bomb's blast takes out what stands around it, other bombs too.
			GameObject blast = Engine.Prefab("enemyBombBlast", g =>
			{
				// By the touching table, LayerBomb meets LayerEnemy, LayerEnemyWeapon and
				// LayerEnemyNoStop; bombs are Foes on LayerEnemy, so one blast can reach the next
				// bomb.
				Collide(g, 1f, LayerBomb, "Untagged");
				Add<WeaponBomb>(g, w => { w.effectRay = fx; w.destoryTime = 0.5f; });
				// The blast grows to 12 times its size in 0.3 s and is removed at 0.5 s.
				Add<TweenScale>(g, t => { t.to = Vector3.one * 12f; t.duration = 0.3f; });
			});
			GameObject bomb = Foe("bomb", 3, null, g =>
			{
				GameObject mesh = Obj("mesh", g);
				Add<Renderer>(mesh);
				Add<EnemyBomb>(g, e => { e.changeColorObject = mesh; e.speed = 6f; e.colStart = 0.3f; e.explosionColor = Color.red; });
			});
			// Replaces the fx that Enemy set, so a destroyed bomb leaves this blast behind.
			bomb.GetComponent<EnemyBase>().explosion = blast;
			SetWave(em.eCreatorBomb, 0, bomb);

			SetWave(em.eCreatorRotate, 0, Foe("boomerang", 2, null, g =>
			{
				GameObject mesh = Obj("mesh", g);
				Add<EnemyBoomerang>(g, e => { e.meshObject = mesh; e.speed = 10f; e.speedChangeRatio = 0.3f; e.colStart = 0.3f; e.startTracking = 0.5f; });
			}));

			SetWave(em.eCreatorStopShooter, 0, Foe("randomPosFire", 3, null, g =>
			{
				GameObject pos = Obj("firePos", g);
				// The fire position is handed over as a Transform of its own child.
				Add<EnemyRandomPosFire>(g, e => { e.bullet = bullet; e.firePos = pos.transform; e.effectFlash = fx; e.speed = 25f; e.rotateSpeed = 4f; e.rangeYMin = 20f; });
			}));

			GameObject arrow = Engine.Prefab("bowFire", g =>
			{
				// At 60 units/s for 0.5 s, an arrow travels about 30 units.
				Add<TranslateForward>(g, t => t.speed = 60f);
				Add<SelfDestroy>(g, s => s.destoryTime = 0.5f);
			});
			SetWave(em.eCreatorUnique, 0, Foe("bow", 4, null, g =>
			{
				Obj("objectArc", g);
				Add<EnemyBow>(g, e => { e.effectFire = arrow; e.rotSpeed = 5f; e.fireTime = 3f; e.colStart = 0.3f; });
			}));

			// Five rhombi fly in as one, slow down, then each attacks on its own.
			SetWave(em.eCreatorUnique, 1, Engine.Prefab("rhombusGroup", g =>
			{
				// The group root is tagged but has no collider; only the members below can be hit.
				g.tag = "Enemy";
				GameObject[] members = new GameObject[5];
				for (int i = 0; i < 5; i++)
				{
					GameObject m = members[i] = Obj("rhombus" + i, g);
					// For i = 0..4 the local positions are (-8,0,-6), (-4,0,-3), (0,0,0),
					// (4,0,-3), (8,0,-6): a chevron with the middle rhombus at the tip.
					m.transform.localPosition = new Vector3((i - 2) * 4f, 0f, Mathf.Abs(i - 2) * -3f);
					Collide(m, 2f, LayerEnemy, "Enemy");
					m.GetComponent<SphereCollider>().enabled = false;
					Add<Renderer>(m);
					Add<TweenScale>(m, t => { t.to = Vector3.one * 1.5f; t.duration = 0.3f; });
					Add<EnemyRhombus>(m, e => { e.speed = 20f; e.rotSpeed = 2f; e.startTracking = 0.3f; });
					// Each member carries its own EnemyBase and is worth 300 points, so the five
					// count as separate kills.
					Add<EnemyBase>(m, b => { b.getPoint = 300; b.explosion = fx; b.damage = 10; });
					Add<SelfDestroy>(m, s => s.destoryTime = 15f);
				}
				Add<EnemyRhombusGroup>(g, r =>
				{
					// The same members array is handed to the group, so it drives exactly the five
					// children built above.
					r.enemy = members; r.speedFirst = 40f; r.ratioSpeedChange = 1f; r.stopTime = 2f; r.fireTime = 3f;
					r.firstColor = Color.gray; r.attackColor = Color.red;
				});
			}));
		}

		// The saw boss: it glides to its station, throws a saw on a chain at each side, fires tracking
		// bullets from a swinging gun, and takes hits only on its weak point; its end sweeps the field.
		static void Bosses(EnemyManager em)
		{
			// One station is shared by all three boss variants; TrackingPosition pulls each boss
			// toward z 40 at speed 15.
			GameObject station = Obj("BossStation");
			station.transform.position = new Vector3(0f, 0f, 40f);
			// A radius of 150 on LayerBomb reaches every enemy layer in the table; it is used as
			// the boss's explosion.
			GameObject sweep = Engine.Prefab("bossClear", g => { Collide(g, 150f, LayerBomb, "Untagged"); Add<BossClearDestroyAllEnemy>(g); });
			GameObject bossBullet = Engine.Prefab("bossBullet", g =>
			{
				Collide(g, 1.5f, LayerEnemyWeapon, "Untagged");
				Add<EnemyBullet>(g, b => { b.damage = 10; b.speed = 0.4f; b.rotSpeed = 1f; b.trackingPlayer = true; b.explosion = fx; });
				Add<SelfDestroy>(g, s => s.destoryTime = 5f);
			});
			// v sets the difficulty. For v = 0, 1 and 2, fireInterval is 3, 2.5 and 2 s, the saw
			// interval is 4, 3.5 and 3 s, and hp is 40, 70 and 100.
			for (int v = 0; v < 3; v++)
			{
				SetWave(em.eCreatorBoss, v, Engine.Prefab("boss" + v, g =>
				{
					g.tag = "Enemy";
					GameObject gun = Obj("gun", g);
					GameObject muzzle = Obj("firePos", gun);
					muzzle.transform.localPosition = new Vector3(0f, 0f, 3f);
					// The gun swings between -40° and 40° around y, and the muzzle sits 3 units
					// out along its local z.
					Add<RotateRange>(gun, r => { r.rotationMin = new Vector3(0f, -40f, 0f); r.rotationMax = new Vector3(0f, 40f, 0f); r.speedRotation = 2f; r.startRotation = 0.5f; });
					Add<EnemyWeaponFire>(gun, w => { w.bullet = bossBullet; w.firePos = new[] { muzzle }; w.fireStart = 4f; w.fireInterval = 3f - 0.5f * v; w.stopFire = 60f; });
					GameObject body = Obj("body", g);
					// The body follows the gun's rotation, so the weak point below turns with the
					// aim.
					Add<TrackingRotation>(body, t => { t.refTransform = gun.transform; t.speed = 30f; });
					GameObject weak = Obj("weakPoint", body);
					// The boss root has no collider, so only this point takes hits.
					// LayerEnemyNoStop meets the player, bullets and bombs in the table, but not
					// LayerStopWeapon.
					Collide(weak, 5f, LayerEnemyNoStop, "Boss");
					Add<BossWeakPoint>(weak, w => { w.boss = g; w.bombDamage = 50; });

					GameObject[] saw = new GameObject[2], flame = new GameObject[2];
					Transform[] mount = new Transform[2];
					for (int s = 0; s < 2; s++)
					{
						// s = 0 is the left side at x -8 and s = 1 the right at x +8; each mount
						// and its saw start at the same local spot.
						Vector3 side = new Vector3(s == 0 ? -8f : 8f, 0f, 0f);
						mount[s] = Obj("weaponPos" + s, g).transform;
						mount[s].localPosition = side;
						saw[s] = Obj("saw" + s, g);
						saw[s].transform.localPosition = side;
						// The item layer touches the player only.
						Collide(saw[s], 3f, LayerItem, "Untagged");
						Add<EnemyWeapon>(saw[s], w => { w.explosion = fx; w.damage = 10; w.damageAgain = 0.5f; });
						Add<RotateRandom>(Obj("blade", saw[s]));
						flame[s] = Obj("effectFire" + s, saw[s]);
						// Each flame switches itself off 0.5 s after it is shown.
						Add<SelfSetActiveOff>(flame[s], o => o.offTime = 0.5f);
					}
					GameObject chain = Obj("chain", g);
					Add<EnemyBossCirclarSaw>(g, b =>
					{
						b.weaponL = saw[0]; b.weaponR = saw[1]; b.weaponPosL = mount[0]; b.weaponPosR = mount[1];
						b.effectFireL = flame[0]; b.effectFireR = flame[1]; b.chainObject = chain; b.amountChain = 6;
						b.attackStart = 5f; b.interval = 4f - 0.5f * v; b.weaponSpeed = 5f;
					});
					Add<TrackingPosition>(g, t => { t.refTransform = station.transform; t.speed = 15f; });
					// Its death spawns the sweep prefab, which covers the field with radius 150.
					Add<EnemyBase>(g, b => { b.hp = 40 + 30 * v; b.getPoint = 5000; b.damage = 30; b.explosion = sweep; b.soundLarge = true; });
				}));
			}
		}

		/// <summary>
		/// Shared by the uniteShot prefab and the three shots of weapon 3. It sets five colour
		/// levels and three scale steps.
		/// </summary>
		static void Shot(GameObject g, GameObject explosion, bool selfPower)
		{
			Collide(g, 2f, LayerBullet, "Untagged");
			Add<WeaponUnite>(g, w =>
			{
				w.useSelfPower = selfPower; w.power = 10; w.powerIncrement = 2; w.hp = 3; w.speed = 1.5f; w.explosion = explosion; w.dotDamage = true;
				w.weaponMaterial = new[] { new Material() };
				w.colorLevel = new[] { Color.white, Color.yellow, Color.green, Color.blue, Color.red };
				w.scaleByLevel = new[] { Vector3.one, Vector3.one * 1.5f, Vector3.one * 2f };
			});
		}

		// Fighter n's united weapon is weaponUnited[n - 1]; the first is a thunder bolt that carries an
		// EMP field.
		static void United(PlayerData data)
		{
			GameObject uniteFx = Engine.Prefab("uniteExplosion", g =>
			{
				Add<ParticleSystem>(g);
				Add<SelfDestroy>(g, s => s.destoryTime = 0.5f);
			});
			// Built once and shared: weapon 2 fires this prefab.
			GameObject shot = Engine.Prefab("uniteShot", g => Shot(g, uniteFx, false));
			GameObject guided = Engine.Prefab("guidedMissile", g =>
			{
				Collide(g, 1.5f, LayerBullet, "Untagged");
				Add<BulletGuidedMissile>(g, b => b.explosion = fx);
			});
			GameObject radial = Engine.Prefab("radialMissile", g =>
			{
				Collide(g, 1.5f, LayerBullet, "Untagged");
				Add<BulletRadialMissile>(g, b => b.explosion = fx);
			});
			// An empty prefab handed to the guided missile weapon as its tragetNull.
			GameObject dummy = Engine.Prefab("targetNull", g => { });
			GameObject blast = Engine.Prefab("unitedBombBlast", g =>
			{
				Collide(g, 1f, LayerBomb, "Untagged");
				// bombDamage is off here, while the enemy bomb's blast keeps its default.
				Add<WeaponBomb>(g, w => { w.bombDamage = false; w.effectRay = fx; w.destoryTime = 0.5f; });
				Add<TweenScale>(g, t => { t.to = Vector3.one * 15f; t.duration = 0.3f; });
			});

			// Entry i becomes weaponUnited[i] and the prefab "weaponUnited" + (i + 1). The ten
			// entries match the 10-slot array from BuildPlayer; an eleventh would throw.
			Action<GameObject>[] weapons =
			{
				g =>
				{
					Collide(g, 4f, LayerBullet, "Untagged");
					Add<WeaponThunder>(g, w => { w.power = 5; w.powerIncrement = 1; w.speed = 60f; w.destoryTime = 1.5f; w.effectExplosion = fx; w.particleObj = new ParticleSystem[0]; });
					GameObject emp = Obj("emp", g);
					// The EMP child sits on LayerStopWeapon, which meets only LayerEnemy.
					Collide(emp, 6f, LayerStopWeapon, "Untagged");
					Add<WeaponEmp>(emp, w => { w.dotPower = 1; w.powerIncrement = 1; w.destoryTime = 1f; w.effectForEnemy = fx; });
				},
				g => Add<WeaponMultiFire>(g, w => { w.weapon = shot; w.levelUpAmount = true; w.power = 30; w.powerIncrement = 5; w.fireInterval = 0.15f; }),
				g =>
				{
					GameObject[] shots = new GameObject[3];
					for (int i = 0; i < 3; i++)
					{
						shots[i] = Obj("shot" + i, g);
						// (i - 1) * 15 gives -15°, 0° and 15° for the three shots: a fan around
						// the forward line.
						shots[i].transform.localRotation = Quaternion.Euler(0f, (i - 1) * 15f, 0f);
						Shot(shots[i], uniteFx, false);
					}
					// The three shot children get their power through WeaponSetPower, and the
					// carrier removes itself after 1.2 s.
					Add<WeaponSetPower>(g, w => { w.weapon = shots; w.power = 30; w.powerIncrement = 6; });
					Add<SelfDestroy>(g, s => s.destoryTime = 1.2f);
				},
				g =>
				{
					Collide(g, 3f, LayerBullet, "Untagged");
					Add<WeaponBoomerang>(g, w => { w.power = 10; w.powerIncrement = 3; w.speed = 15f; w.destoryTime = 3f; w.explosion = fx; });
				},
				g =>
				{
					Collide(g, 25f, LayerBullet, "Untagged");
					Add<WeaponGuidedMissile>(g, w => { w.power = 40; w.powerIncrement = 8; w.destoryTime = 1.5f; w.bullet = guided; w.tragetNull = dummy; });
				},
				g => Add<WeaponRadialMissile>(g, w =>
				{
					w.power = 40; w.powerIncrement = 8; w.amoutBullet = 4; w.destoryTime = 0.5f; w.bullet = radial;
					w.fireAngle = new float[14];
					// The angles step by 360/14 ≈ 25.71°: 0, 25.71, 51.43, … up to 334.29 at i =
					// 13, never reaching 360.
					for (int i = 0; i < 14; i++) w.fireAngle[i] = i * 360f / 14f;
				}),
				g =>
				{
					Collide(g, 3f, LayerBomb, "Untagged");
					// The scale tween starts disabled, so it waits until something switches it on.
					Add<TweenScale>(g, t => { t.to = Vector3.one * 4f; t.duration = 0.5f; t.enabled = false; });
					Add<WeaponUnitedBlackhole>(g, w => { w.power = 50; w.speed = 30f; w.stopTime = 0.8f; w.destoryTime = 2.5f; w.explosion = fx; });
				},
				g =>
				{
					Collide(g, 2f, LayerBullet, "Untagged");
					Add<WeaponUnitedBomb>(g, w => { w.power = 20; w.powerIncrement = 4; w.speed = 30f; w.stopTime = 0.8f; w.destoryTime = 1.2f; w.bomb = blast; });
				},
				g =>
				{
					Collide(g, 12f, LayerBullet, "Untagged");
					// The centre is moved 35 units along local z, so the radius-12 sphere spans z
					// 23 to 47 ahead of the fighter.
					g.GetComponent<SphereCollider>().center = new Vector3(0f, 0f, 35f);
					Add<WeaponUnitedLaser>(g, w => { w.power = 100; w.powerIncrement = 10; w.mesh = Obj("mesh", g); w.particleObj = Obj("particle", g); w.effectHit = fx; w.destoryTime = 1.5f; });
				},
				g =>
				{
					Collide(g, 8f, LayerBullet, "Untagged");
					GameObject mesh = Obj("mesh", g);
					Add<WeaponUnitedShield>(g, w =>
					{
						w.hp = 5; w.power = 30; w.powerIncrement = 5; w.speedRotate = 180f; w.destoryTime = 3f; w.explosion = fx;
						w.rend = new[] { Add<Renderer>(mesh) };
						w.colorLevel = new Color[10];
						// Dividing by 9 makes level 0 pure white and level 9 pure red; level 3 is
						// one third of the way.
						for (int i = 0; i < 10; i++) w.colorLevel[i] = Color.Lerp(Color.white, Color.red, i / 9f);
					});
				},
			};
			for (int i = 0; i < weapons.Length; i++)
				data.weaponUnited[i].weaponObject = Engine.Prefab("weaponUnited" + (i + 1), weapons[i]);
		}
	}
}
