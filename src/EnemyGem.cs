/*
 * Moves a meteor-like object forward along its local +Z at a fixed speed while it spins one
 * randomly chosen child mesh. Its sphere collider is switched on only after a delay, and
 * DestoryObject spawns gem prefabs.
 */
using UnityEngine;

public class EnemyGem : MonoBehaviour {

	public float startTracking = 1f;//1秒後に動作開始
	public float colStart = 1f;//1秒後に動作開始
	public float speed = 10.0f;//移動速度
	private Transform thisTransform;//このオブジェクトのトランスフォーム
	public GameObject gem;//ジュエル
	private GameObject mesh;//ダミーのメッシュ
	private Vector3 rotateValue;//回転値
	public int amountGem = 5;//このオブジェクトから出るジュエルの数
	private Vector3 direction;
	private float distance;

	void Awake(){
		thisTransform = transform;
	}

	// Use this for initialization
	void Start () {
		// The collider stays off until CollStart runs colStart seconds later, so nothing can hit
		// the object right after it spawns.
		gameObject.GetComponent<SphereCollider>().enabled = false;
		//最初は+Zの方向
		direction = new Vector3( 0, 0, 1 );
		//ランダムに回転値を決める
		rotateValue = new Vector3(Random.Range (-100f, 100f), Random.Range (-100f, 100f), Random.Range (-100f, 100f));
		//いくつかあるメッシュの内の1つをランダムに決める
		string meshStr = "meteor" + Random.Range (1, 5).ToString ();
		mesh = thisTransform.Find (meshStr).gameObject;
		mesh.SetActive (true);

		//colStartの時間だけ待つ
		Invoke ("CollStart", colStart);
		// The GameManager is told the same count that DestoryObject later spawns.
		GameManager.instanceGameManager.SendMessage ("AddAmountGem", amountGem);
	}

	void CollStart(){
		gameObject.GetComponent<SphereCollider>().enabled = true;
	}

	// Update is called once per frame
	void Update () {
		thisTransform.Translate(direction * speed * Time.deltaTime);//アイテムの移動
		// Only the child mesh spins, so the root's translation direction stays fixed.
		mesh.transform.Rotate (rotateValue * Time.deltaTime * 2f);//メッシュを回転値をもとに回転
	}

	void DestoryObject(){//消滅時：ジュエルを生成
		for(int i = 0; i < amountGem; i++){//ジュエルの数だけ
			GameObject particle = Instantiate (gem, thisTransform.position, Quaternion.identity);
		}
	}
}
