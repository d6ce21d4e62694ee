/*
 * Drives an enemy that flies forward on its local axis, turns toward a player supplied through
 * SetPlayer, fires bullets on a timer and slows to a cruising speed. Start schedules the collider
 * enabling, retargeting every half second and firing, and Update uses the speed and toRotation
 * that these timers and SpeedDown change.
 */
using UnityEngine;

public class EnemyHelix : MonoBehaviour {

	public float startTracking = 1f;//1秒後に動作開始
	public float stopTrackingPosZ = 10f;
	public float fireStart = 2f;//2秒後に動作開始
	public float fireInterval = 2f;//弾の出る間隔
	public float colStart = 1f;//1秒後に動作開始
	private float speed;//移動速度
	public float speedStart = 12f;//移動速度
	public float speedSlow = 1f;//移動速度：途中で遅くなる
	public float timeChangeSpeed = 2f;//速度が変わる時間：これ以降に速度が遅くなる
	private Transform thisTransform;//このオブジェクトのトランスフォーム
	private GameObject target;//ターゲットのプレイヤー
	public GameObject bullet;//弾
	private Vector3 direction;
	private Quaternion toRotation;
	private float distance;

	void Awake(){
		thisTransform = transform;
	}

	void SetPlayer(GameObject _obj){
		// Until this is called, target is null and TrackingPlayer aims along -Z.
		target = _obj;
	}

	// Use this for initialization
	void Start () {
		gameObject.GetComponent<SphereCollider>().enabled = false;
		speed = speedStart;
		direction = new Vector3 (0, 0, -1);
		toRotation = Quaternion.LookRotation (direction);

		//colStartの時間だけ待つ
		Invoke ("CollStart", colStart);
		InvokeRepeating("TrackingPlayer", startTracking, 0.5f);
		InvokeRepeating ("Fire", fireStart, fireInterval);
	}

	void Fire(){//攻撃
		GameObject bullets = Instantiate (bullet, thisTransform.position, thisTransform.rotation);//弾
		// Once z is below 5, this bullet is the last one and speed returns to speedStart. Update
		// eases it back toward speedSlow once timeChangeSpeed has run out.
		if (thisTransform.position.z < 5f) {
			speed = speedStart;
			CancelInvoke ("Fire");
		}
	}

	void CollStart(){
		gameObject.GetComponent<SphereCollider>().enabled = true;
	}

	void TrackingPlayer(){
		if (target) {
			direction = target.transform.position - thisTransform.position;//プレイヤーへの方向
		} else {
			direction = new Vector3 (0, 0, -1);
		}
		// This only stores the goal rotation; Update turns toward it gradually.
		toRotation = Quaternion.LookRotation (direction);//プレイヤーへの回転値
	}

	void SpeedDown(float _ratio){//速度を落とす
		speed *= _ratio;
		speedSlow *= _ratio;
		// A ratio of 0 leaves speed and speedSlow both at 0, so the Lerp in Update keeps the enemy
		// still.
		if(_ratio == 0f){
			CancelInvoke ("Fire");//攻撃停止
			Destroy (gameObject, 30f);//減速を0にした場合、それ以上進まないので消す
		}
	}

	// Update is called once per frame
	void Update () {
		// timeChangeSpeed keeps counting down every frame. Once it is negative, with speed 12,
		// speedSlow 1 and a 0.02 s frame, t is 0.24 and speed becomes 9.36.
		if ((timeChangeSpeed -= Time.deltaTime) < 0) {//一定時間後に最終速度に行き着くようLerp
			speed = Mathf.Lerp (speed, speedSlow, Time.deltaTime * speed);
		}
		// Turning happens only while z is above stopTrackingPosZ. Below it, the heading freezes
		// and the enemy flies straight.
		if (thisTransform.position.z > stopTrackingPosZ) {//一定距離前進したらプレイヤーに向かうのをやめる
			thisTransform.rotation = Quaternion.Lerp (thisTransform.rotation, toRotation, Time.deltaTime * 0.5f * speed);//プレイヤーの方向に回転
		}
		thisTransform.Translate(Vector3.forward * speed * Time.deltaTime);//アイテムの移動
	}
}
