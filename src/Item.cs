using UnityEngine;

/// <summary>
/// Pickup that moves along its own local -Z each frame and rewards the first player collider that
/// touches it without a shield.
/// </summary>
public class Item : MonoBehaviour {
	private Transform thisTransform; // 이 스크립트가 적용된 게임오브젝트 Transform
	public GameObject effect;
	private bool get;

	public int itemType = 1;
	public float speed = 1f;
	public float destoryTime = 20f;
	private Vector3 direction = new Vector3(0,0,-1);
	
	// Start is called before the first frame update
	void Start () {
		thisTransform = transform;
		// Self-destruct so uncollected items never pile up; the timer runs even if the item is
		// collected first.
		Destroy(gameObject, destoryTime);
	}
	
	// Update is called once per frame
	void Update () {
		thisTransform.Translate(direction * speed * Time.deltaTime);
	}

	void OnTriggerEnter (Collider Coll)
	{
		// The get flag stops a second trigger in the same frame from rewarding twice before
		// Destroy takes effect.
		if (!get && Coll.CompareTag("Player"))
		{
			if (!Coll.gameObject.GetComponent<WeaponDefensiveShield>())
			{
				get = true;

				// DontRequireReceiver keeps a player object without GetItem from throwing.
				Coll.gameObject.SendMessage("GetItem", itemType, SendMessageOptions.DontRequireReceiver);

				// 아이템 먹을 때마다 이펙트가 다른 경우
				if(effect)
				{
					Object effect_Go = Instantiate(effect, Coll.transform.position, Quaternion.identity);
				}
				else  // 아이템 먹을 때 이펙트가 모두 같은 경우
				{			
					// 먹었을 때 비행기 머리부분에 나타나는 오브젝트(비행기 이펙트의 그룹오브젝트)를 가져옴
					effect = thisTransform.Find("Ring").gameObject;
				
					// 비행기 이펙트를 그룹 오브젝트의 부모가 되게 하여, 소멸될 때까지 비행기의 자식으로 남도록 함
					effect.transform.parent = Coll.gameObject.transform;		
				
					// 비행기 이펙트 오브젝트를 부모의 좌표와 일치시킴
					effect.transform.localPosition = Vector3.zero;
				
					// 비행기 이펙트 그룹오브젝트에 붙은 TweenScale Script Component를 활성화하여 확대되기 시작함
					effect.GetComponent<TweenScale>().enabled = true;
				
					// 0.4초 후 비행기 획득 이펙트 삭제(비행기를 따라감)
					Destroy(effect, 0.4f);
				}
		
				// 아이템 오브젝트 파괴
				Destroy(gameObject);
			}
		}
	}
}
