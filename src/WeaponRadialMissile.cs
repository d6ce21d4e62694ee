/*
 * Launcher that fires its whole stock of BulletRadialMissile shots at once in Start, each at its
 * own yaw from fireAngle and with a shared level-scaled power, then lives for destoryTime seconds.
 */
using UnityEngine;

public class WeaponRadialMissile : MonoBehaviour {
	private Transform thisTransform;
	public int powerIncrement;
	
	public int power = 10;
	public float destoryTime = 3f;
	public int amoutBullet = 10;
	public float[] fireAngle = new float[7];
	
	public GameObject bullet;
	
	bool targetOn;
	
	Vector3 targetPosStart;
	Vector3 targetPosEnd;
	
	void Start () {
		thisTransform = gameObject.transform;
		Destroy (this.gameObject, destoryTime);
		
		// A positive level is added to the count, and a level of 0 or below adds 1; for example, a
		// base of 10 at level 3 gives 13.
		if(ProjectData.fighterLevel[ProjectData.fighterSelect-1]>0) {
			amoutBullet += ProjectData.fighterLevel[ProjectData.fighterSelect-1];
		} else {
			amoutBullet ++;
		}
		
		int _fighterLevel = Mathf.Clamp(ProjectData.fighterLevel[ProjectData.fighterSelect-1],1,10);
		int _levelForPlus = _fighterLevel-1;
		
		power += powerIncrement * _levelForPlus;
		power = power + (int)(power * ProjectData.addPowerRatioFighter * 0.01f);
		
		// With power 10, powerIncrement 5 and level 3, 20 over 13 missiles gives 1 each through
		// integer division.
		power /= amoutBullet;
		string _damage = bullet.GetComponent<BulletRadialMissile>().power.ToString();
		
		Fire();
	}
	void Fire() {
		
		// fireAngle needs at least amoutBullet entries; every missile gets the same waypoints, 20
		// and then 65 units ahead on world z.
		for(int i = 0; i<amoutBullet;i++) {
			float _addAngle = fireAngle[i];
			Quaternion _toRotation2 = Quaternion.Euler(0,_addAngle,0);

			GameObject _bulletS = Instantiate(bullet, thisTransform.position, _toRotation2);
			_bulletS.GetComponent<BulletRadialMissile>().power = power;
			targetPosStart = thisTransform.position + new Vector3(0f, 0f, 20f);
			_bulletS.SendMessage("LockOnTargetStart", targetPosStart , SendMessageOptions.RequireReceiver);
			targetPosEnd = thisTransform.position + new Vector3(0f, 0f, 65f);
			_bulletS.SendMessage("LockOnTargetEnd", targetPosEnd, SendMessageOptions.RequireReceiver);
		}
		
	}
}
