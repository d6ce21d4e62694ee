using UnityEngine;

/// <summary>
/// A hit part of a boss. The boss body (its EnemyBase) has no collider of its own, so bombs and
/// missiles cannot wipe it out with ApplyDamageBomb; they find this part instead, and it passes
/// their damage on to the boss. A bomb takes bombDamage off. The boss destroyed through its weak
/// point counts for ProjectData.destoriedBoss.
/// </summary>
public class BossWeakPoint : MonoBehaviour {
	public GameObject boss;
	public int bombDamage = 100;
	
	void ApplyDamage(int i) {
		EnemyBase _boss = boss.GetComponent<EnemyBase>();
		if(_boss.destoried) return;
		_boss.ApplyDamage(i);
		if(_boss.destoried) {
			ProjectData.destoriedBoss++;
		}
	}
	
	void ApplyDamageBomb() {
		ApplyDamage(bombDamage);
	}
}
