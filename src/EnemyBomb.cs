/*
 * Moves a bomb enemy forward with a slightly randomised speed and delays its collider by colStart
 * seconds. Each bullet hit re-reads the hp from EnemyBase and turns it into a ratio of the
 * starting hp. Update uses that ratio to blend the tint of changeColorObject toward explosionColor
 * and to shake it harder as hp drops.
 */
using UnityEngine;

[AddComponentMenu("OBJECT/Enemy/EnemyBomb")]

public class EnemyBomb : MonoBehaviour {
	private Transform thisTransform;
	public float colStart = 1f;
	public float speed = 2f;
	public GameObject changeColorObject;
	private Color firstColor;
	private Renderer rend;
	public Color explosionColor = Color.white;
	private int startHp;
	private float ratioColorChange = 1f;
	private Vector3 direction = new Vector3(0,0,1);
	
	private void Awake () {
		thisTransform = transform;
	}
	
	private void Start () {
		gameObject.GetComponent<SphereCollider>().enabled = false;
		
		speed += Random.Range(-0.5f, 0.5f);
		
		Invoke("CollStart",colStart);
		
		rend = changeColorObject.GetComponent<Renderer>();
		
		firstColor = rend.material.color;
		
		// Start captures the starting hp, so later ratios are measured against the value EnemyBase
		// holds at this point.
		startHp = gameObject.GetComponent<EnemyBase>().hp;
	}
	
	private void CheckHp () {
		int _tempHp = gameObject.GetComponent<EnemyBase>().hp;
		if(_tempHp>0){
		// Example: startHp 10 and current hp 4 give 0.4. At that value the tint is 60%
		// explosionColor, and the shake reaches up to 0.12 on x and z.
		ratioColorChange = (float)_tempHp/(float)startHp;
		}else {
		// At zero hp or below, a small floor is used, so the tint is almost fully explosionColor
		// and the shake is close to its maximum.
		ratioColorChange = 0.05f;	
		}
	}
	
	private void CollStart () {
		gameObject.GetComponent<SphereCollider>().enabled = true;
	}
	
	private void SpeedDown (float _ratio){
		speed *= _ratio;
		
		
		if(_ratio==0) {
			Destroy(gameObject,30);			
		}
	}
	
	private void Update () {
		thisTransform.Translate(direction*speed*Time.deltaTime);
		// Reading rend.material gives this renderer its own material instance, so the tint affects
		// only this object.
		rend.material.color = Color.Lerp(explosionColor, firstColor, ratioColorChange );
		
		float _n = 1-ratioColorChange ;
		float _x = Random.Range(-_n, _n); 
		
		changeColorObject.transform.localPosition = new Vector3(0.2f*_x, 0, 0.2f*_x);
	}
	private void OnTriggerEnter (Collider Coll) {
		if(Coll.CompareTag ("Bullet")) {
			CheckHp();
			SoundManager.instanceSoundManager.PlayHitSound(2);
		}
	}
}
