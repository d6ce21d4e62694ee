/*
 * Moves a collectible gem and spins its mesh child as it goes. The gem either bursts outward in a
 * random flat direction and slows down, or drifts straight along -z. When it touches a player
 * without a shield, it sends GetItem and spawns the pickup effect.
 */
using UnityEngine;

public class ItemGem : MonoBehaviour {
	private Transform thisTransform;
	public GameObject effect;
	private Vector3 direction;
	private Vector3 rotateValue;
	
	private GameObject mesh;

	private bool get;

	public int itemType = 5;
	public float startSpeed = 80;
	public float endSpeed = 13;
	
	private float speed = 10f;
	public float destoryTime = 18f;
	public bool exp = true;
	
	// Use this for initialization
	void Start () {
		thisTransform = transform;
		if(exp)
		{
			direction = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f));
		}
		else
		{
			ChangeDirection();
		}

		rotateValue = new Vector3(Random.Range(-100f, 100f), Random.Range(-100f, 100f), Random.Range(-100f, 100f));
		// speed still holds 10 here, or endSpeed after ChangeDirection, so a startSpeed of 80
		// becomes a value between 76 and 84 in the burst case.
		startSpeed = startSpeed + Random.Range(-speed * 0.4f, speed * 0.4f);
		// A gem that drifts from the start keeps the endSpeed that ChangeDirection gave it.
		if(exp)
			speed = startSpeed;
		
		mesh = thisTransform.Find("mesh").gameObject;
		
		Destroy(gameObject, destoryTime);
	}

	void Update () {
		if(exp)
		{
			// At 60 fps the lerp factor is about 0.17, so speed loses roughly a sixth per frame;
			// once it falls under 3, the burst ends and the gem switches to the drift for good.
			speed = Mathf.Lerp(speed, 0, Time.deltaTime*10);
			if(speed < 3)
				ChangeDirection();
			
		}
		
		thisTransform.Translate(direction * speed * Time.deltaTime);
		mesh.transform.Rotate(rotateValue * Time.deltaTime*3);
	}
	
	void ChangeDirection()
	{
		direction = new Vector3(0, 0, -1);
		speed = endSpeed;
		exp = false;
	}
	
	void OnTriggerEnter (Collider Coll) {	
		if (!get && Coll.CompareTag("Player"))
		{
			if (!Coll.gameObject.GetComponent<WeaponDefensiveShield>())
			{
				get = true;
				Coll.gameObject.SendMessage("GetItem", itemType);
					
				Object effect_Go = Instantiate(effect, Coll.transform.position, Quaternion.identity);

				Destroy(gameObject);
			}
		}
	}
}
