/*
 * Tracks an enemy's hit points, scaled once at start, and tears the enemy down when they run out
 * or a bomb hits. Damage arrives through ApplyDamage, ApplyDamageBomb or a repeating
 * damage-over-time tick. Every route ends in DestroyEnemy, and the destoried flag keeps that from
 * running twice.
 */
using UnityEngine;

public class EnemyBase : MonoBehaviour {
	
	private Transform thisTransform;
	
	public int		hp = 1;
	public int		getPoint = 21;
	public int		damage = 1;
	public bool		countEnemy = true;
	public bool		destoried = false;
	public bool		soundLarge = false;
	public int		soundDestroy = 0;
	public int		dotDamage = 0;
	
	public GameObject	explosion;
	public GameObject glowPlane;
	public GameObject pointMark;
	
	void Start () {
		thisTransform = gameObject.transform;
		if(ProjectData.currentStatus == (int)GAME_STATUS.ENDLELSS) {
			// In endless mode hp grows with time since the level loaded: 10 hp at 50 s gives 10 +
			// (int)(10*50*0.01) = 15. The cast truncates, so small hp values may not grow at all.
			hp += (int)(hp*Time.timeSinceLevelLoad*0.01f);
		} else {
			hp += (int)(hp*ProjectData.ratioEnemyHpWithStage);
		}
	}
	
	public void ApplyDamage (int i) {
		// Damage that arrives after destruction has begun is ignored, so points and kill counts
		// are awarded only once.
		if(destoried) return;
		hp -= i;
		if(hp <= 0) {
			DestroyEnemy();
		}
	}
	
	public void ApplyDamageBomb () {
		if(destoried) return;
		DestroyEnemy();
	}
	
	private void DestroyEnemy () {
		destoried = true;
		// If a manager or prefab lookup throws, the catch still stops the tick and destroys the
		// object, so the enemy does not linger.
		try {
			GameManager.instanceGameManager.GetComponent<GameManager>().GetPoint(getPoint);
		
			if(countEnemy) {
				GameManager.instanceGameManager.GetComponent<GameManager>().CountDestoryEnemy(1);
			} else {
				gameObject.SendMessage("DestoryObject",SendMessageOptions.DontRequireReceiver);
			}
			if(soundLarge) {
				SoundManager.instanceSoundManager.PlayExplosionSoundLarge(soundDestroy);
			} else {
				SoundManager.instanceSoundManager.PlayExplosionSound(soundDestroy);
			}
			
			var explosionTemp = Instantiate(explosion,thisTransform.position,Quaternion.identity);
			
			// The glow plane is spawned only when the frame took under 0.03 s, roughly above 33
			// fps.
			if(Time.deltaTime < 0.03f && glowPlane != null) {
				var glowPlaneTemp = Instantiate(glowPlane,thisTransform.position,Quaternion.identity);
			}
			
			if(pointMark != null) {
				var pointMarkTemp = Instantiate(pointMark,thisTransform.position,Quaternion.identity);
			}
			
			if(dotDamage>0) CancelInvoke("ApplyDotDamage");
			
			Destroy(gameObject);
		} catch {
			if(dotDamage>0) CancelInvoke("ApplyDotDamage");
			Destroy(gameObject);
		}
	}
	
	private void StartDotDamage (int n){
		dotDamage = n;
		// Cancelling first keeps repeated calls from stacking ticks; each tick applies dotDamage
		// every 0.1 s through ApplyDamage.
		CancelInvoke("ApplyDotDamage");
		InvokeRepeating("ApplyDotDamage",0.1f,0.1f);
	}
	
	private void ApplyDotDamage() {
		ApplyDamage(dotDamage);
	}
	
	private void CancelDotDamage() {
		dotDamage = 0;
		CancelInvoke("ApplyDotDamage");
	}
}
