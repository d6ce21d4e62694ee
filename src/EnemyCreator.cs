using UnityEngine;

/// <summary>
/// One wave: EnemyManager places it and sends EnemyType, AmountEnemy, SetRandomRangeX and
/// SetTargetPos before its Start. From Start it spawns the chosen enemy (or item) every
/// createTick seconds, spread over rangeX around its own x, until the amount is out; then the
/// last creator of the stage starts GameManager's clear check and the creator removes itself.
/// </summary>
public class EnemyCreator : MonoBehaviour {
	private Transform thisTransform;

	public GameObject[] enemy = new GameObject[1];
	public float createStart = 0.1f;
	public float createTick = 0.3f;

	// HP from the stage's status table; 0 (bosses, items, infinity mode) keeps the prefab's own.
	[HideInInspector]
	public int tempEnemyHP;
	[HideInInspector]
	public bool lastCreator;

	private int enemyType;
	private int amountEnemy = 1;
	private float rangeX;
	private float targetPosX;
	private GameObject player;

	void EnemyType (int n) {
		enemyType = n;
	}

	void AmountEnemy (int n) {
		amountEnemy = n;
	}

	void SetRandomRangeX (float f) {
		rangeX = f;
	}

	void SetTargetPos (float f) {
		targetPosX = f;
	}

	void Start () {
		thisTransform = transform;
		player = GameObject.FindGameObjectWithTag("Player");
		Invoke("CreateEnemy", createStart);
	}

	void CreateEnemy () {
		if(amountEnemy > 0)
		{
			amountEnemy--;
			float posX = thisTransform.position.x + Random.Range(-rangeX, rangeX);
			Vector3 createPos = new Vector3(posX, thisTransform.position.y, thisTransform.position.z);
			GameObject obj = Instantiate(enemy[enemyType], createPos, thisTransform.rotation);

			if(tempEnemyHP > 0)
			{
				// A group takes the HP by message and hands it to its members.
				if(obj.GetComponent<EnemyBase>()) {
					obj.GetComponent<EnemyBase>().hp = tempEnemyHP;
				} else {
					obj.SendMessage("SetHp", tempEnemyHP, SendMessageOptions.DontRequireReceiver);
				}
			}
			obj.SendMessage("SetTargetPosX", targetPosX, SendMessageOptions.DontRequireReceiver);
			if(player) {
				obj.SendMessage("SetPlayer", player, SendMessageOptions.DontRequireReceiver);
			}
			Invoke("CreateEnemy", createTick);
		}
		else
		{
			if(lastCreator)
			{
				GameManager.instanceGameManager.SendMessage("ReadyGameClear", SendMessageOptions.DontRequireReceiver);
			}
			Destroy(gameObject);
		}
	}
}
