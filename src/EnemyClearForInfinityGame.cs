/*
 * Destroys any enemy-tagged collider entering this trigger, spawning the destroy effect at its
 * position and playing a random explosion sound from the sound manager's clip list.
 */
using UnityEngine;

public class EnemyClearForInfinityGame : MonoBehaviour
{
    public GameObject effectDestroy;
    int amountExplosion = 1;
    void Start()
    {
        amountExplosion = SoundManager.instanceSoundManager.explosion.Length;
    }
    void OnTriggerEnter(Collider Coll)
    {
        if (Coll.CompareTag("Enemy"))
        {
            Instantiate(effectDestroy, Coll.transform.position, Quaternion.identity);
            // The integer Range excludes its maximum, so with three clips rand is 0, 1 or 2.
            int rand = Random.Range(0, amountExplosion);
            SoundManager.instanceSoundManager.PlayExplosionSound(rand);
            Destroy(Coll.gameObject);
        }

    }

}
