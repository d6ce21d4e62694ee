/*
 * Projectile that sets its power, dot power, colour and size from the fighter level and moves
 * forward by speed every physics step. On each trigger contact it deals power, optionally starts
 * dot damage, spawns a tinted explosion and loses one hp, until it is destroyed or destoryTime
 * runs out.
 */
using UnityEngine;

public class WeaponUnite : MonoBehaviour {
	private Transform thisTransform;
	public int powerIncrement;
	
	public bool useSelfPower = true;
	
	public int hp = 1;
	public int power = 10;
	public float speed = 1f;
	public float destoryTime = 1f;
	
	public Vector3[] scaleByLevel = new Vector3[1];
	
	public Material[] weaponMaterial = new Material[1];
	public Color[] colorLevel = new Color[5];
	private Color _color;
	
	public GameObject explosion;
	
	public float explosionSize = 1f;
	
	public bool dotDamage;
	public int dotPower;
	
	void Start () {
		thisTransform = gameObject.transform;
		Destroy (this.gameObject, destoryTime);
		
		SetWeaponLevel();
	}
	
	/// <summary>
	/// WeaponMultiFire sends this right after Instantiate, before Start, so with useSelfPower true
	/// the passed value is level-scaled again in SetWeaponLevel.
	/// </summary>
	void SetPower(int n) {
		power = n;
	}
	
	void SetWeaponLevel() {
		// With useSelfPower false the level index stays 0, so colour and scale use the first
		// entries.
		int _levelForPlus = 0;
		if(useSelfPower) {
			int _fighterLevel = Mathf.Clamp(ProjectData.fighterLevel[ProjectData.fighterSelect-1],1,10);
			_levelForPlus = _fighterLevel -1;
			power += powerIncrement * _levelForPlus;
			power = power + (int)(power * ProjectData.addPowerRatioFighter * 0.01f);
			
		}
		
		// One percent of power, truncated: 250 gives 2, and anything under 100 gives 0.
		dotPower = (int)(power*0.01f);
		
		// Levels beyond the arrays fall back to their last entry.
		if(colorLevel.Length > _levelForPlus) {
			_color = colorLevel[_levelForPlus];
		} else {
			_color = colorLevel[colorLevel.Length-1];
		}
		
		if(_levelForPlus < scaleByLevel.Length) {
			thisTransform.localScale= scaleByLevel[_levelForPlus];
		} else {
			thisTransform.localScale= scaleByLevel[scaleByLevel.Length-1];
		}
		
		
		for(int i = 0; i<weaponMaterial.Length;i++) {
			weaponMaterial[i].SetColor("_TintColor", _color);
		}
		
		if(thisTransform.GetComponent<ParticleSystem>()) {
			thisTransform.GetComponent<ParticleSystem>().startColor = _color;
		}
	}
	
	void FixedUpdate () {
		thisTransform.Translate(Vector3.forward * speed);
	}
	
	void OnTriggerEnter(Collider Coll) {
		if(Coll.gameObject.GetComponent<EnemyBase>()) {
			Coll.gameObject.GetComponent<EnemyBase>().ApplyDamage(power);
			
			if(dotDamage) {
				Coll.gameObject.SendMessage("StartDotDamage", dotPower, SendMessageOptions.RequireReceiver);
			}
		} else {
			Coll.gameObject.SendMessage("ApplyDamage", power, SendMessageOptions.RequireReceiver);
		}
		GameObject _explosion = Instantiate(explosion, thisTransform.position, Quaternion.identity);
		
		_explosion.SendMessage("SetColor", _color, SendMessageOptions.RequireReceiver);
		
		_explosion.transform.localScale *= explosionSize;
		
		// hp counts contacts, so hp 1 ends the projectile on its first hit.
		hp --;
		if(hp < 1) {
			Destroy(this.gameObject);
		}
	}
}
