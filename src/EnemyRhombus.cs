/*
 * Steers one rhombus enemy that stays idle until AttackStart, then flies forward and keeps
 * re-aiming at the player. TrackingPlayer refreshes toRotation on a repeating timer. Update eases
 * the heading toward it only while z is above stopTrackingPosZ; below that, the enemy flies
 * straight.
 */
using UnityEngine;

public class EnemyRhombus : MonoBehaviour
{
    private Transform thisTransform;
    private Vector3 targetPos;
    private Vector3 direction = new Vector3(0f, 0f, -1f);
    private GameObject target;
    private Quaternion toRotation;
    private bool attackStart;
    public float startTracking = 1f;
    public float stopTrackingPosZ = 6f;
    public float speed = 8f;
    public float rotSpeed = 1f;

    private void Awake()
    {
        this.thisTransform = base.gameObject.transform;
    }

    private void AttackStart()
    {
        this.attackStart = true;
        base.gameObject.GetComponent<SphereCollider>().enabled = true;
        // The first retarget comes after startTracking ±0.3 s. It then repeats at an interval
        // drawn once, between 0.3 and 0.6 s.
        base.InvokeRepeating("TrackingPlayer", this.startTracking + Random.Range(-0.3f, 0.3f), Random.Range(0.3f, 0.6f));
    }

    private void SetPlayer(GameObject _obj)
    {
        this.target = _obj;
    }

    private void SetTargetPosX(float posX)
    {
        this.targetPos = new Vector3(posX, 0f, 0f);
    }

    private void SpeedDown(float _ratio)
    {
        // A ratio of 0 freezes the enemy and destroys it after 30 s.
        this.speed *= _ratio;
        this.rotSpeed *= _ratio;
        if (_ratio == 0f)
        {
            Object.Destroy(base.gameObject, 30f);
        }
    }

    private void Start()
    {
        this.toRotation = Quaternion.LookRotation(this.direction);
        // ±30% variation, so a speed of 8 becomes 5.6 to 10.4.
        this.speed += Random.Range(-this.speed * 0.3f, this.speed * 0.3f);
        this.rotSpeed += Random.Range(-this.rotSpeed * 0.3f, this.rotSpeed * 0.3f);
    }

    private void TrackingPlayer()
    {
        // Unity's null check is false for a destroyed target, which stops the repeating call.
        if (this.target)
        {
            this.direction = this.target.transform.localPosition - this.thisTransform.localPosition;
            this.toRotation = Quaternion.LookRotation(this.direction);
        }
        else
        {
            base.CancelInvoke("TrackingPlayer");
        }
    }

    private void Update()
    {
        if (this.attackStart)
        {
            if (this.thisTransform.localPosition.z > this.stopTrackingPosZ)
            {
                this.thisTransform.rotation = Quaternion.Lerp(this.thisTransform.rotation, this.toRotation, Time.deltaTime * this.rotSpeed);
            }
            this.thisTransform.Translate((Vector3.forward * this.speed) * Time.deltaTime);
        }
    }
}
