/*
 * Bomb blast that spawns an optional effectRay at its position, destroys itself after destoryTime
 * seconds and damages anything entering its trigger in the meantime.
 */
using UnityEngine;

public class WeaponBomb : MonoBehaviour {
	public GameObject effectRay;
	
	public int power = 1;
	public float destoryTime = 0.3f;
	public bool bombDamage = true;
	// Use this for initialization
	void Start () {
		if(effectRay != null) {
			GameObject ray = Instantiate(effectRay, transform.position, Quaternion.identity);

		}
		Destroy(this.gameObject, destoryTime);
	}
	
	/// <summary>
	/// EnemyBase and BossWeakPoint get bomb damage when bombDamage is set and power otherwise;
	/// anything else always gets ApplyDamageBomb, and RequireReceiver makes Unity log an error when
	/// no component handles the message.
	/// </summary>
	void OnTriggerEnter(Collider Coll) {
		if(Coll.gameObject.GetComponent<EnemyBase>()) {
			if(bombDamage) {
				Coll.gameObject.GetComponent<EnemyBase>().ApplyDamageBomb();
			} else {
				Coll.gameObject.GetComponent<EnemyBase>().ApplyDamage(power);
			}
			
		} else if(Coll.gameObject.GetComponent<BossWeakPoint>()) {
			if(bombDamage) {
				Coll.gameObject.SendMessage("ApplyDamageBomb", SendMessageOptions.RequireReceiver);
			} else {
				Coll.gameObject.SendMessage("ApplyDamage", power, SendMessageOptions.RequireReceiver);
			}
			
		} else {
			Coll.gameObject.SendMessage("ApplyDamageBomb", SendMessageOptions.RequireReceiver);
			
		}
	}
}
