/*
 * A boss with two chained weapons that lunge at the player and retract independently.
 * FireL/ReturnL and FireR/ReturnR are Invoke-driven loops that set a fire flag and a target point.
 * Update eases each weapon toward that point, or toward its mount while not firing. LateUpdate
 * then lays the chain pieces between mount and weapon.
 */
using UnityEngine;

public class EnemyBossCirclarSaw : MonoBehaviour {
		
	private GameObject target;
	
	public GameObject weaponL;
	public GameObject weaponR;
	public Transform weaponPosL;
	public Transform weaponPosR;
	
	public float attackStart = 6f;
	public float weaponSpeed = 10f;
	public float interval = 4.0f;
	public float returnTime = 1.0f;
	public int	amountChain = 10;
	public GameObject chainObject;
	
	public GameObject effectFireL;
	public GameObject effectFireR;
	
	private bool	fireL;
	private bool	fireR;
	private Vector3 targetPosL;
	private Vector3 targetPosR;
	private GameObject[] _chainL;
	private GameObject[] _chainR;
	
	void Start () {
		// target chasing
		target = GameObject.FindGameObjectWithTag("Player");
		// chain pieces creating
		_chainL = new GameObject[amountChain];
		_chainR = new GameObject[amountChain];
		// Creates amountChain pieces per side as children of the boss, then hides the template.
		for(int k=0;k<amountChain;k++) {
			_chainL[k] = Instantiate(chainObject);
			_chainL[k].transform.parent = gameObject.transform;
			_chainR[k] = Instantiate(chainObject);
			_chainR[k].transform.parent = gameObject.transform;
		}
		chainObject.SetActive(false);
		effectFireL.SetActive(false);
		effectFireR.SetActive(false);
		// The first shot on each side waits a random time between attackStart and
		// attackStart+interval, so the two sides seldom fire together.
		Invoke("FireL",attackStart+Random.Range(0.0f,interval));
		Invoke("FireR",attackStart+Random.Range(0.0f,interval));
	}

	void Update () {
		
		if(!fireL) targetPosL = weaponPosL.transform.position;
		if(!fireR) targetPosR = weaponPosR.transform.position;
		  
		// Lerp by deltaTime*weaponSpeed covers a fraction of the remaining distance each frame. At
		// speed 10 and 0.02 s, that is 20% per frame, giving an eased approach.
		weaponL.transform.position =  Vector3.Lerp(weaponL.transform.position,targetPosL,Time.deltaTime*weaponSpeed);
		weaponR.transform.position =  Vector3.Lerp(weaponR.transform.position,targetPosR,Time.deltaTime*weaponSpeed);
	}
	
	void LateUpdate () {
		
		for(int k=0;k<amountChain;k++) {
			// z runs from 0 to (n-1)/n. With 10 pieces, the first sits on the mount and the last
			// sits 90% of the way to the weapon.
			float z = (float)k/(float)amountChain;
			_chainL[k].transform.position =  Vector3.Lerp(weaponPosL.transform.position,weaponL.transform.position,z);
			_chainR[k].transform.position =  Vector3.Lerp(weaponPosR.transform.position,weaponR.transform.position,z);
		}
	}
	
	void FireL() {
		// With no player found, ReturnL is never scheduled, so this side's loop stops.
		if(target) {
			fireL = true;
			targetPosL = target.transform.position + new Vector3(0,0,-10);
			Invoke("ReturnL",returnTime);
			
			effectFireL.SetActive(true);
		}
	}
	void ReturnL() {
		fireL = false;
		Invoke("FireL",returnTime+Random.Range(0.5f,interval));
	}
	
	void FireR() {
		if(target) {
			fireR = true;
			targetPosR = target.transform.position + new Vector3(0,0,-10);
			Invoke("ReturnR",returnTime);
			
			effectFireR.SetActive(true);
		}
	}
	void ReturnR() {
		fireR = false;
		Invoke("FireR",returnTime+Random.Range(0.5f,interval));
	}
	
	void ChangeInterval(float n) {
		// Multiplies the interval, which affects only the random delays scheduled afterwards.
		interval = interval*n;
	}
}
