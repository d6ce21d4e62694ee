using UnityEngine;

/// <summary>
/// A pooled player bullet: FighterMain and Wingman make a list of them switched off, and Fire
/// switches one on at the ship. While active it flies forward, hits an enemy with the power of
/// its level, shows its explosion and switches itself off; after offTime it switches off unused.
/// </summary>
public class BulletObjectFull : MonoBehaviour {
	private Transform thisTransform;
	public float speed = 100f;
	public int power = 1;
	public float offTime = 1f;
	private float tempTime;
	public GameObject explosion;

	[HideInInspector]
	public int level = 1;
	// Set by LevelUpBullet; the new level is taken up the next time the bullet is switched on.
	[HideInInspector]
	public bool levelUp;
	private int damage = 1;

	void Awake () {
		thisTransform = transform;
		tempTime = offTime;
		SetLevel();
	}

	void OnEnable () {
		if(levelUp) {
			levelUp = false;
			SetLevel();
		}
	}

	/// <summary>
	/// Damage grows with the level and the wingman power bonus: power 2, level 3 and a 50% bonus
	/// give 6 + 3 = 9.
	/// </summary>
	void SetLevel () {
		damage = power * level;
		damage = damage + (int)(damage * ProjectData.addPowerRatioWingman * 0.01f);
	}

	void Update () {
		thisTransform.Translate(Vector3.forward * speed * Time.deltaTime);
		if(( offTime -= Time.deltaTime ) < 0 ) {
			ActiveOff();
		}
	}

	void ActiveOff () {
		// Reset before hiding, so the next shot flies the full time again.
		offTime = tempTime;
		gameObject.SetActive(false);
	}

	void OnTriggerEnter (Collider Coll) {
		if(Coll.gameObject.GetComponent<EnemyBase>()) {
			Coll.gameObject.GetComponent<EnemyBase>().ApplyDamage(damage);
		} else {
			Coll.gameObject.SendMessage("ApplyDamage", damage, SendMessageOptions.RequireReceiver);
		}
		if(explosion != null) {
			Instantiate(explosion, thisTransform.position, thisTransform.rotation);
		}
		ActiveOff();
	}

	/// <summary>
	/// Removes the bullet for good, when its ship changes bullets or is gone.
	/// </summary>
	public void DestroyBullet () {
		Destroy(gameObject);
	}
}
