/*
 * Drives a meteor that drifts forward while spinning, and scores for the player when it goes away
 * without having hit them. Start randomizes size, heading, speed, spin and which of four child
 * meshes is shown. It keeps the collider off until CollStart runs colStart seconds later.
 * OnTriggerEnter records a hit on a non-invincible player-tagged object, and OnDisable pays out
 * only when no such hit was recorded.
 */
using UnityEngine;

public class EnemyMeteor : MonoBehaviour
{
    private Transform thisTransform;
    private Vector3 direction;
    public bool randomDirection;
    public float sizeMax = 2f;
    public int getPoint = 1;
    private GameObject mesh;
    public float speed = 2f;
    private Vector3 rotateValue;
    private bool hitPlayer;
    public float colStart = 1f;

    private void CollStart()
    {
        base.gameObject.GetComponent<SphereCollider>().enabled = true;
    }

    private void OnDisable()
    {
        // Unity calls OnDisable on deactivation and on destruction. The report is skipped when no
        // GameManager instance exists.
        if (!this.hitPlayer && (GameManager.instanceGameManager != null))
        {
            GameManager.instanceGameManager.SendMessage("GetPoint", this.getPoint, SendMessageOptions.DontRequireReceiver);
            GameManager.instanceGameManager.SendMessage("CountDestoryEnemy", 1, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void OnTriggerEnter(Collider Coll)
    {
        if (Coll.CompareTag("Player"))
        {
            // Contact with an invincible fighter, shield or wingman is ignored, so the meteor can
            // still score later.
            if (((Coll.gameObject.GetComponent<FighterMain>() != null) && Coll.gameObject.GetComponent<FighterMain>().invincible) || (((Coll.gameObject.GetComponent<WeaponDefensiveShield>() != null) && Coll.gameObject.GetComponent<WeaponDefensiveShield>().invincible) || ((Coll.gameObject.GetComponent<Wingman>() != null) && Coll.gameObject.GetComponent<Wingman>().invincible)))
            {
                return;
            }
            this.hitPlayer = true;
        }
    }

    private void Start()
    {
        this.thisTransform = base.transform;
        this.thisTransform.localScale *= Random.Range(1f, this.sizeMax);
        base.gameObject.GetComponent<SphereCollider>().enabled = false;
        if (this.randomDirection)
        {
            float x = Random.Range(-1f, 1f);
            this.direction = new Vector3(x, 0f, 1f);
            // Normalized so that a sideways heading does not make the meteor faster.
            this.direction = this.direction.normalized;
        }
        else
        {
            this.direction = new Vector3(0f, 0f, 1f);
        }
        // Varies speed by -10% to +20%, so a base of 2 becomes 1.8 to 2.4.
        this.speed += Random.Range(-this.speed * 0.1f, this.speed * 0.2f);
        this.rotateValue = new Vector3(Random.Range(-100f, 100f), Random.Range(-100f, 100f), Random.Range(-100f, 100f));
        this.rotateValue *= 2f;
        // Integer Random.Range excludes 5, so this picks meteor1 to meteor4, and that child must
        // exist.
        string name = "meteor" + Random.Range(1, 5);
        this.mesh = this.thisTransform.Find(name).gameObject;
        this.mesh.SetActive(true);
        base.Invoke("CollStart", this.colStart);
    }

    private void Update()
    {
        this.thisTransform.Translate((this.direction * this.speed) * Time.deltaTime);
        this.mesh.transform.Rotate(this.rotateValue * Time.deltaTime);
    }
}
