using UnityEngine;
using System.Collections.Generic;

// This is an important controller used by the spaceship (AKA fighter in this SpaceFight)
public class FighterMain : MonoBehaviour
{
    public GameObject playerController; // Get the main controller which is used to gain info and scores etc.
    Transform thisTransform;
    GameObject bullet; // Each spaceship has its own type of bullet.
    int bulletLevel = 1;
    List<GameObject> _bullet;
    float _interval;
    int amountBullet;
    int countBullet;
    bool hit;
    public float hitTime = 1;
    public GameObject damageEffect;
    public GameObject damageGlow;
    public bool nullBulletEffect;
    public bool invincible;
    bool soundOn;
    void SetPlayerController(GameObject obj)
    {
        playerController = obj;
    } 
    // Spaceships can be destroyed. When it blows up, the player has lost a life or the game is over.

    // Use this for initialization
    void Start()
    {
        
        thisTransform = transform;
        // The collider stays off for the first second so a fresh ship can't be hit while spawning.
        thisTransform.GetComponent<SphereCollider>().enabled = false;
        Invoke("ColliderOn", 1);
        damageGlow.SetActive(false);
        if (ProjectData.optionSound == 1)
        {
            soundOn = true;
        }
        else
        {
            soundOn = false;
        }

    }
    void ColliderOn()
    {
        thisTransform.GetComponent<SphereCollider>().enabled = true;
    }

    void ApplyBulletType(GameObject obj)
    {
        bullet = obj;

    }
    void ApplyIntervalBullet(float f)

    {
        _interval = f;
    }

    /// <summary>
    /// The pool is rebuilt from scratch, so the earlier pool's bullets are no longer tracked here;
    /// bullet must be set first or nothing is made.
    /// </summary>
    void CreateBullet(int n) // n = amount of bullet which is now used for this level.
    {
        if (bullet)
        {
            amountBullet = n;
            _bullet = new List<GameObject>(); // make a new list
            for (int x = 0; x < amountBullet; x++)
            {
                GameObject b; // create an object to hold each bullet within the list.
                b = Instantiate(bullet); // crates the bullet prefab gameobject.
                if (nullBulletEffect)
                {
                    // Needs a BulletObjectFull on the prefab when nullBulletEffect is set.
                    b.GetComponent<BulletObjectFull>().explosion = null;
                }
                b.SetActive(false);
                _bullet.Add(b); // this is the bullet added to the list.
            }
        }
    }

    void Fire()
    { // Fires bullets that come from the list.
        // Uses the first inactive bullet; with every bullet active, nothing fires but the sound
        // still plays.
        for (int x = 0; x < amountBullet; x++)
        {
            if (!_bullet[x].activeInHierarchy)
            {
                _bullet[x].transform.localPosition = thisTransform.localPosition;
                _bullet[x].transform.localRotation = thisTransform.localRotation;
                _bullet[x].SetActive(true);
                break;
            }
        }
        if (soundOn)
        {
            SoundManager.instanceSoundManager.bulletAudio.Play();
        }
    }

    void StartFire() // fires weapon every X second.
    {
        // Cancelled first so calling StartFire twice doesn't stack two repeating timers.
        CancelInvoke("Fire");
        // _interval must be above zero; InvokeRepeating rejects a zero repeat rate.
        InvokeRepeating("Fire", _interval, _interval);
    }

    void StopFire() // Stops the weapon firing.
    {
        CancelInvoke("Fire");
    }

    void ApplyDamage(int x) // Applies damage from (EnemyWeapon.cs)
    {
        if (invincible)
        {
            return;
        }
        // While hit is true, further damage is ignored for hitTime seconds; the damage value x
        // itself is never applied here.
        if (!hit)
        {
            hit = true;
            playerController.SendMessage("HitFighter", SendMessageOptions.DontRequireReceiver);
            // Message Recieved by PlayerController.cs

            GameObject dEffect = Instantiate(damageEffect, thisTransform.position, thisTransform.rotation);
            dEffect.transform.parent = thisTransform;
            // The glow is switched on here but not switched off in FinishHit.
            damageGlow.SetActive(true);
            Invoke("FinishHit", hitTime);
        }
    }

    void FinishHit()
    {
        hit = false;
    }

    void OnTriggerEnter(Collider Coll) // Tells us when this object has hit another object. eg. Powerup, Bullet, Enemy
    { 
        if (invincible)
        {
            // When invincible, contacts are bombed instead of hurting the ship; destoried is
            // cleared before ApplyDamageBomb.
            if (Coll.gameObject.GetComponent<EnemyBase>())
            {
                Coll.gameObject.GetComponent<EnemyBase>().destoried = false;
                Coll.gameObject.GetComponent<EnemyBase>().ApplyDamageBomb();
            }
            else
            {
                Coll.gameObject.SendMessage("ApplyDamageBomb", SendMessageOptions.DontRequireReceiver);
            }

        }
        else if (Coll.gameObject.GetComponent<EnemyBase>())
        { // if object is an enemy, and impacts this object...do this...
             if (Coll.gameObject.GetComponent<EnemyBase>().explosion != null)
            {
                Instantiate(Coll.gameObject.GetComponent<EnemyBase>().explosion, Coll.gameObject.transform.position,
                Coll.gameObject.transform.rotation);
            }
            ApplyDamage(Coll.gameObject.GetComponent<EnemyBase>().damage);
            // The enemy is destroyed on contact even if the ship is inside its hit window and
            // takes no damage.
            Destroy(Coll.gameObject);

        }
        else if (Coll.gameObject.GetComponent<EnemyBullet>())
        { // if object is an enemy bullet, and impacts this object...do this...
            ApplyDamage(Coll.gameObject.GetComponent<EnemyBullet>().damage);
            Coll.gameObject.SendMessage("ApplyDamageBomb", SendMessageOptions.DontRequireReceiver);
        }
    }
    void GetItem(int i) // Got the Item.
    {
        playerController.SendMessage("GetItem", i, SendMessageOptions.DontRequireReceiver);  // represends the powerup ID number.
    }
    public void LevelUpBullet(int lv)
    {
        bulletLevel = lv;
        // countBullet is reset here but read nowhere in this class.
        countBullet = 0;
        ChangeBullet();
    }
    void ChangeBullet()
    {
        for (int x = 0; x < amountBullet; x++)
        {
            // Bullets without BulletObjectFull get a message instead, and it carries no level.
            if (_bullet[x].GetComponent<BulletObjectFull>())
            {
                _bullet[x].GetComponent<BulletObjectFull>().level = bulletLevel;
                _bullet[x].GetComponent<BulletObjectFull>().levelUp = true;
            }
            else
            {
                _bullet[x].SendMessage("LevelUpBullet",SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    void DestroyFighter() // Destroys the fighter.
    {
        for (int x = 0; x < amountBullet; x++)
        {
             
            // Pooled bullets may already be destroyed elsewhere, so each is checked before
            // Destroy.
            if (_bullet[x])
            {
                Destroy(_bullet[x]);
            }
        }
        Destroy(gameObject);
    }

    void DestroyOldBullet() // Destroys the old bullets.
    {
        CancelInvoke("Fire");
        for (int x = 0; x < amountBullet; x++)
        {
            if (_bullet[x])
            {
                // Activated first so DestroyBullet runs on an active object.
                _bullet[x].SetActive(true);
                // Bullets without BulletObjectFull are destroyed directly, as ChangeBullet tells them apart.
                if (_bullet[x].GetComponent<BulletObjectFull>())
                {
                    _bullet[x].GetComponent<BulletObjectFull>().DestroyBullet();
                }
                else
                {
                    Destroy(_bullet[x]);
                }
            }
        }
    }
}
