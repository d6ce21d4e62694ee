/*
 * Runs a bonus wave. A spawn point hops between random x positions, gems drip out of createPos,
 * wingman and fighter stones are spread across the gem stream, and small meteors keep falling. The
 * SetAmount messages supply the counts and pass them on to GameManager. Start reads those counts
 * once, so the stone streams reflect them only if they are set before Start runs. When the gem
 * count is used up, the gems and meteors stop and game clear follows.
 */
using UnityEngine;

public class ItemCreatorBonus : MonoBehaviour {
	private Transform thisTransform;
	private int amountGem;
	private int amountWingmanStone;
	private int amountFighterStone;

	public Transform createPos;
	private float posX;
	public float rangePosX = 20;
	public float createTick = 0.2f;
	private float stoneInterval = 1f;
	public float speedMoving = 1f;

	public GameObject itemBonusGem;
	public GameObject itemBonusWingmanStone;
	public GameObject itemBonusFighterStone;
	public GameObject enemyMeteor;

	void RandomCreateEnemy () 
	{
		// With the default rangePosX of 20, meteors appear anywhere in x from -25 to 25, wider
		// than the item lane; this self-rescheduling chain only stops when CreateGem's end branch
		// cancels it.
		float posX = Random.Range(-(rangePosX+5), (rangePosX+5));
		Vector3 createPos = new Vector3(posX, 0,100);
		GameObject obj = Instantiate(enemyMeteor, createPos, thisTransform.rotation);
		obj.transform.localScale *= 0.7f;
		
		float delay = Random.Range(0.2f, 1.2f);
		
		Invoke("RandomCreateEnemy", delay);
	}

	void Start () { 
		thisTransform = transform;
		Invoke("RandomPos" ,1);
		Invoke("CreateGem" ,1.2f);
		Invoke("RandomCreateEnemy", 3);
		
		// Gems per wingman stone, e.g. 50 gems and 5 stones give 10; the stones are then spread
		// over roughly the gem stream. A stage without wingman stones counts as one.
		stoneInterval = (float)amountGem/Mathf.Max(amountWingmanStone, 1);
		
		// Each stone stream starts between 1.2 s and 2 s plus one interval of ticks, e.g. 2 + 10 *
		// 0.2 = 4 s. A stage without stones of a kind starts no stream of it.
		float delay = Random.Range(1.2f, 2 + stoneInterval * createTick);
		if(amountFighterStone > 0)
			Invoke("CreateFighterStone" ,delay);
		delay = Random.Range(1.2f, 2 + stoneInterval * createTick);
		if(amountWingmanStone > 0)
			Invoke("CreateWingmanStone" ,delay);
	}
	
	void SetAmountGem (int n)
	{
		amountGem = n;
		GameManager.instanceGameManager.SendMessage("AddAmountGem",amountGem);
	}
	
	void SetAmountWingmanStone (int n)
	{
		// A count of zero or less is ignored and leaves the earlier count, and the value sent to
		// GameManager, unchanged.
		if(n > 0)
		{
			amountWingmanStone = n;
			GameManager.instanceGameManager.SendMessage("SetAmountWStone",amountWingmanStone);
		}
	}
	
	void SetAmountFighterStone (int n)
	{
		if(n > 0)
		{
			amountFighterStone = n;
			GameManager.instanceGameManager.SendMessage("SetAmountFStone",amountFighterStone);
		}
	}
	
	void RandomPos () {
		posX = Random.Range(-rangePosX , rangePosX);
		thisTransform.position = new Vector3(posX, 0, 100);

		// Dropping any pending call first keeps a single hop chain running.
		CancelInvoke("RandomPos");
		float delay = Random.Range(0.3f, 2);
		Invoke("RandomPos" ,delay);
	}

	void CreateGem () {
		if(amountGem > 0)
		{
			// The int overload excludes 10, so rolls 0 to 7 spawn a gem: an 80% chance per tick,
			// and the count only drops when a gem actually appears.
			int roll = Random.Range(0, 10);
			
			if (roll < 8)
			{
				amountGem--;
				float offsetX = Random.Range(-1f ,1f);
				Vector3 createPos = new Vector3(this.createPos.position.x + offsetX, this.createPos.position.y, this.createPos.position.z);
				GameObject obj = Instantiate(itemBonusGem, createPos, Quaternion.identity);
			}
			float delay = Random.Range(this.createTick, this.createTick * 0.5f);
			Invoke("CreateGem" ,delay);
		}
		else 
		{
			CancelInvoke("CreateGem");
			CancelInvoke("RandomCreateEnemy");
			Invoke("ReadyGameClear", 2.2f);
		}
		
	}

	void ReadyGameClear ()
	{
		GameManager.instanceGameManager.SendMessage("ReadyGameClear", SendMessageOptions.DontRequireReceiver);
	}

	void CreateWingmanStone () {
		
		float offsetX = Random.Range(-0.5f, 0.5f);
		Vector3 createPos = new Vector3(this.createPos.position.x + offsetX, this.createPos.position.y, this.createPos.position.z);
		// The count drops before the check below, so a started stream spawns exactly as many
		// stones as were set.
		amountWingmanStone--;
		
		GameObject go_item = Instantiate(itemBonusWingmanStone, createPos, thisTransform.localRotation);
		
		// A negative speed reverses Item's travel, so the stone moves along its local +z at 30
		// units per second instead of toward -z.
		go_item.GetComponent<Item>().speed = -30;
		go_item.GetComponent<ParticleSystem>().loop = false;
		
		GameObject go_glow = go_item.transform.Find("glow").gameObject;
		go_glow.SetActive(false);
		
		if(amountWingmanStone > 0)
		{
			// Example with createTick 0.2 and stoneInterval 10: 2 ± 0.2 s, scaled by 0.85 to about
			// 1.53 to 1.87 s between stones.
			float delay = createTick * stoneInterval + Random.Range(-createTick, createTick);
			Invoke("CreateWingmanStone", delay * 0.85f);
		}
	}
	
	void CreateFighterStone () {
		float offsetX = Random.Range(-0.5f, 0.5f);
		Vector3 createPos = new Vector3(this.createPos.position.x + offsetX, this.createPos.position.y, this.createPos.position.z);
		amountFighterStone--;

		GameObject go_item = Instantiate(itemBonusFighterStone, createPos, thisTransform.localRotation);
		
		go_item.GetComponent<Item>().speed = -30;
		go_item.GetComponent<ParticleSystem>().loop = false;
		
		GameObject go_glow = go_item.transform.Find("glow").gameObject;
		go_glow.SetActive(false);
		
		if(amountFighterStone > 0)
		{
			float delay = createTick * stoneInterval + Random.Range(-createTick, createTick);
			Invoke("CreateFighterStone", delay * 0.85f);
		}
	}
}
