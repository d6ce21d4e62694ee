/*
 * Runs a short-lived trigger that removes itself after destoryTime seconds and sends a bomb-damage
 * call to each collider that enters it before then.
 */
using UnityEngine;

public class BossClearDestroyAllEnemy : MonoBehaviour {
	
	public float destoryTime = 0.55f;

	//---------------------------------------------------------------------------
	//起動時
	//---------------------------------------------------------------------------
	void Start()
	{
		Destroy(gameObject, destoryTime);
	}

	void OnTriggerEnter(Collider Coll)
	{
		if(Coll.gameObject.GetComponent<EnemyBase>())
		{
			// For an object that also has EnemyMeteor, destoried is set to false before the damage
			// call, so ApplyDamageBomb runs with that flag cleared.
			if(Coll.gameObject.GetComponent<EnemyMeteor>())
			{
				Coll.gameObject.GetComponent<EnemyBase>().destoried = false;
			}
			Coll.gameObject.GetComponent<EnemyBase>().ApplyDamageBomb();
		}
		else
		{
			// Objects without EnemyBase get the call by message, and DontRequireReceiver means
			// objects without that method are skipped without an error.
			Coll.gameObject.SendMessage("ApplyDamageBomb", SendMessageOptions.DontRequireReceiver);
		}
	}
}
