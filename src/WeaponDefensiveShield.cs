/*
 * Player shield that keeps its SphereCollider off for the first second, then turns contacts into
 * shield damage reported to playerController through HitShield, or, while invincible, bombs
 * whatever it touches. SetValue sets the tint strength and DestroyShield plays the damage effect
 * before removing the shield.
 */
using UnityEngine;

public class WeaponDefensiveShield : MonoBehaviour {
	private Transform thisTransform;
	
	public GameObject playerController;
	
	public GameObject damageEffect;
	
	float _value;
	public GameObject meshObject;
	private Renderer rend;
	
	public Color baseColor;
	
	public bool invincible;
	public Color invincibleColor;
	
	float colorR, colorG, colorB;

	void SetPlayerController(GameObject obj) {
		playerController = obj;
	}

	// Use this for initialization
	void Start () {
		thisTransform = gameObject.transform;
		
		thisTransform.GetComponent<SphereCollider>().enabled = false;
		
		Invoke("ColliderOn", 1f);
	}
	void ColliderOn() {
		thisTransform.GetComponent<SphereCollider>().enabled = true;
	}	

	/// <summary>
	/// playerController must be set before a non-invincible hit, because the damage is passed to
	/// it; the effect is parented so it follows the shield.
	/// </summary>
	void ApplyDamage(int i) {
		
		if(invincible) return;
		
		GameObject effect = Instantiate(damageEffect, thisTransform.position, thisTransform.rotation);
		effect.transform.parent = thisTransform;
		playerController.SendMessage("HitShield", i, SendMessageOptions.RequireReceiver);
		
	}

	void OnTriggerEnter(Collider Coll) {
		if(invincible) {
			if(Coll.gameObject.GetComponent<EnemyBase>()) {
				// destoried is cleared before ApplyDamageBomb on each invincible contact.
				Coll.gameObject.GetComponent<EnemyBase>().destoried = false;
				Coll.gameObject.GetComponent<EnemyBase>().ApplyDamageBomb();
			} else {
				Coll.gameObject.SendMessage("ApplyDamageBomb", SendMessageOptions.RequireReceiver);
			}
			
		} else {
			// Unprotected: an enemy body plays its own explosion, costs its damage and is
			// destroyed outright; an enemy bullet costs its damage and gets ApplyDamageBomb; any
			// other collider is ignored.
			if(Coll.gameObject.GetComponent<EnemyBase>()) {
				if(Coll.gameObject.GetComponent<EnemyBase>().explosion != null) {
					GameObject _explosion = Instantiate(Coll.gameObject.GetComponent<EnemyBase>().explosion, Coll.gameObject.transform.position, Coll.gameObject.transform.rotation);
				}
				ApplyDamage(Coll.gameObject.GetComponent<EnemyBase>().damage);
				Destroy(Coll.gameObject);

			} else if(Coll.gameObject.GetComponent<EnemyBullet>()) {
				ApplyDamage(Coll.gameObject.GetComponent<EnemyBullet>().damage);
				Coll.gameObject.SendMessage("ApplyDamageBomb", SendMessageOptions.RequireReceiver);
			}
		}
		
		
	}
	
	void SetValue(int n) {
		// n maps linearly to alpha, with 0 giving 0.3 and 100 giving 1.0; RGB is multiplied by the
		// same value.
		_value = 0.3f + (n*0.007f);
		ReflashShieldColor();
	}
	
	void ReflashShieldColor() {
		if(invincible) {
			colorR = invincibleColor.r;
			colorG = invincibleColor.g;
			colorB = invincibleColor.b;
		} else {
			colorR = baseColor.r;
			colorG = baseColor.g;
			colorB = baseColor.b;
		}
		Color _color = new Color(colorR*_value, colorG*_value, colorB*_value, _value);

		// Renderer.material gives this renderer its own material instance, so the tint does not
		// change other objects that share the material.
		rend = meshObject.GetComponent<Renderer>();
		rend.material.SetColor("_TintColor", _color);
	}
	
	void DestroyShield() {
		GameObject effect = Instantiate(damageEffect, thisTransform.position, thisTransform.rotation);
		Destroy(this.gameObject);
	}
}
