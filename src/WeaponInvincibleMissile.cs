/*
 * Missile that moves along direction every physics step, fades its material tint from startColor
 * toward endColor, removes itself once the fade value passes 0.9 and bombs everything it touches.
 */
using UnityEngine;

public class WeaponInvincibleMissile : MonoBehaviour {
	private Transform thisTransform;
	
	public float speed = 1f;
	public Vector3 direction = Vector3.forward;
	
	public Material missileMaterial;
	
	public Color startColor;
	public Color endColor;
	public float speedColorChange = 1f;
	float valueColorChange;
	
	void Awake () {
		thisTransform = gameObject.transform;
	}
	void Start () {
		missileMaterial.SetColor("_TintColor", startColor);
	}

	void Update () {
		valueColorChange += speedColorChange * Time.deltaTime;
		// startColor is overwritten each frame, so the lerp compounds; with speedColorChange 1 the
		// missile lasts about 0.9 s.
		startColor = Color.Lerp(startColor, endColor, valueColorChange);
		missileMaterial.SetColor("_TintColor", startColor);
		
		if(valueColorChange > 0.9f) {
			Destroy(this.gameObject);
		}
	}
	

	void FixedUpdate () {
		thisTransform.Translate(direction * speed);
	}
	
	void OnTriggerEnter(Collider Coll) {

		if(Coll.gameObject.GetComponent<EnemyBase>()) {
			Coll.gameObject.GetComponent<EnemyBase>().ApplyDamageBomb();
		} else {
			Coll.gameObject.SendMessage("ApplyDamageBomb", SendMessageOptions.RequireReceiver);
		}
	}
}
