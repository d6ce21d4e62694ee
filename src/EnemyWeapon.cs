using UnityEngine;

public class EnemyWeapon : MonoBehaviour
{
    public GameObject explosion; // Used to explode as it impacts the player.
    public bool destorySelf; // Does this weapon destroy itself on contact?
    public int damage = 100; // Damage amount to player
    public float damageAgain = 1; // Time till this object can do damage again. eg. flames will have a very small time.
    float _damageAgain = 1f;

    void DamageAgain()
    {
        _damageAgain = damageAgain;
    }

    void OnTriggerEnter(Collider Coll) // What happens if the player is hit?
    {
        // A zero cooldown turns the trigger off until DamageAgain restores it, so one contact
        // counts once per damageAgain seconds even when the other collider isn't the player.
        if (_damageAgain > 0)
        {
            // Scheduled before the reset, so a damageAgain of 0 re-arms on the next frame.
            Invoke("DamageAgain", damageAgain);
            _damageAgain = 0;

            if (Coll.CompareTag("Player")) // if an object has impacted a Player then...
            {

                Coll.gameObject.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
                // Damages the fighter.
                Instantiate(explosion, Coll.transform.position, Quaternion.identity);
                if (destorySelf)
                {
                    Destroy(gameObject); // Destroys this object.
                }
            }
            else if (destorySelf)
            {
                Destroy(gameObject); // Destroys this object.
            }
        }
    }
}
