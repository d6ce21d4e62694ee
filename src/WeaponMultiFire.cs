/*
 * Spawner that fires amountFire copies of weapon, one per fireInterval after fireStart, and passes
 * each a share of the level-scaled power through SetPower. It then cancels and destroys itself on
 * the next tick after the last shot.
 */
using UnityEngine;

public class WeaponMultiFire : MonoBehaviour {
	private Transform thisTransform;
	
	public GameObject weapon;
	
	public int amountFire = 1;
	public bool levelUpAmount;
	
	public int power = 10;
	public float fireInterval = 1f;
	public int powerIncrement;
	
	public float fireStart;
	
	public bool useChild;
	public bool soundRepeat;
	void Start () {
		thisTransform = gameObject.transform;
		
		if(useChild) {
			GameObject _player = GameObject.FindGameObjectWithTag("Player");
			thisTransform.parent = _player.transform;
		}
		
		int _fighterLevel = Mathf.Clamp(ProjectData.fighterLevel[ProjectData.fighterSelect-1],1,10);
		
		if(levelUpAmount) {
			amountFire = _fighterLevel;
		}
		int _levelForPlus = _fighterLevel-1;
		power += powerIncrement * _levelForPlus;
		power = power + (int)(power * ProjectData.addPowerRatioFighter * 0.01f);
		
		// amountFire must be at least 1 here. Example: with levelUpAmount at level 3, power 10 and
		// powerIncrement 5 give 20, then 6 per shot over 3 shots.
		power = power/amountFire;
		
		InvokeRepeating("Fire", fireStart, fireInterval);
	}

	void Fire() {
		if(amountFire>0) {
			amountFire--;
			GameObject _bullet = Instantiate(weapon, thisTransform.position, thisTransform.rotation);
			
			_bullet.SendMessage("SetPower", power, SendMessageOptions.RequireReceiver);
			
			if(soundRepeat && ProjectData.optionSound ==1) {
				SoundManager.instanceSoundManager.weaponAudio.Play();
			}
		} else {
			CancelInvoke("Fire");
			Destroy(this.gameObject);
		}
	}
}
