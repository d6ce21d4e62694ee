/*
 * A spinning shield hits whatever enters its trigger with level-scaled power and spawns a scaled
 * explosion there. It loses one hp per contact and is destroyed at zero hp or after destoryTime.
 * Its renderers are tinted with the colour that colorLevel holds for the fighter level.
 */
using UnityEngine; using System.Collections;

public class WeaponUnitedShield : MonoBehaviour {

	public int hp = 1;
	public int power = 100;
	public int powerIncrement;
	public float speedRotate = 1f;
	public float destoryTime = 1f;
	public GameObject explosion;
	public Renderer[] rend = new Renderer[1];
	public Color[] colorLevel = new Color[5];
	public float explosionSize = 1f;

	Transform thisTransform;

	// Use this for initialization
	void Start () {
		thisTransform = gameObject.transform;

		// Each shield spins at 0.8 to 1.2 times the set speed and starts turned by 500 times that
		// speed, so shields start at different angles.
		speedRotate *= Random.Range(0.8f,1.2f);
		thisTransform.Rotate(0f,speedRotate*500f,0);

		SetWeaponLevel();
		Destroy(gameObject,destoryTime);
	}
	
	void Update () {
		thisTransform.Rotate(0f,speedRotate*Time.deltaTime,0f);
	}

	void SetWeaponLevel(){
		int wpnLv = Mathf.Clamp(ProjectData.fighterLevel[ProjectData.fighterSelect-1],1,10);
		int tmpLevel = wpnLv - 1;
		power += powerIncrement*tmpLevel;
		power += (int)(power * ProjectData.addPowerRatioFighter * 0.01f);

		if(tmpLevel < 0)tmpLevel = 0;
		for(int n=0;n<rend.Length;n++){
			// The index is the level minus one, from 0 to 9, so colorLevel needs an entry for
			// every level in use.
			rend[n].material.SetColor ("_Color",colorLevel [tmpLevel]);
		}
	}

	void OnTriggerEnter(Collider Coll){
		Coll.gameObject.SendMessage("ApplyDamage", power, SendMessageOptions.DontRequireReceiver);
		GameObject obj = Instantiate(explosion,Coll.transform.position,Quaternion.identity);
		obj.transform.localScale *= explosionSize;
		hp--;
		if(hp < 1)Destroy(gameObject);
	}
}
