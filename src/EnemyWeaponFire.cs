using UnityEngine;

// This script can be used to fire bullets from an enemy or pre-set weapon.
public class EnemyWeaponFire : MonoBehaviour
{
    public GameObject bullet; // This is the bullet prefab to spawn from.
    public bool randomFire = false; // Random or regular firing?
    public float fireStart = 1f; // Time it takes before firing starts.
    public float fireInterval = 1f; // The time between bullet fire.
    public float stopFire = 20f; // time before firing stops.
    public GameObject[] firePos = new GameObject[1];

    void Start()
    {
        if (randomFire)
        {
            // Start is jittered between 80% and 130% of fireStart, e.g. 1s gives 0.8 to 1.3s.
            float randfireStart = Random.Range(fireStart * 0.8f, fireStart * 1.3f);
            Invoke("Fire", randfireStart);
        }
        else
        {
            // Regular mode only; random mode reschedules itself from Fire instead.
            InvokeRepeating("FireRepeat", fireStart, fireInterval);
        }
        // Both modes stop after stopFire seconds, counted from Start.
        Invoke("StopFire", stopFire);
    }

    void Fire()
    {
        for (int i = 0; i < firePos.Length; i++)
        {
            Object bulletClone = Instantiate(bullet, firePos[i].transform.position, firePos[i].transform.rotation);
        }
        // Fires the next bullet at random interval.
        float randR = Random.Range(0.5f, fireInterval);
        Invoke("Fire", randR);
    }
    void FireRepeat()
    {
        if (gameObject)
        {
            for (int i = 0; i < firePos.Length; i++)
            {
                Object bulletClone = Instantiate(bullet, firePos[i].transform.position, firePos[i].transform.rotation);
            }
        }
        else
        {
            StopFire();
        }
    }

    /// <summary>
    /// A ratio of exactly zero silences the weapon and removes it 30 seconds later; other ratios do
    /// nothing here.
    /// </summary>
    void SpeedDown(float _ratio)
    {
        if (_ratio == 0)
        {
            StopFire();
            Destroy(gameObject, 30);
        }
    }

    void StopFire()
    {
        CancelInvoke("FireRepeat");
        CancelInvoke("Fire");
    }

}
