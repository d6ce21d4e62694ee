/*
 * Moves an enemy between random points and fires at the player from each one, using a three-state
 * loop in Update. In state 0 it flies forward toward targetPos. Near that point, state 1 turns it
 * toward the player. Once aimed, state 2 idles while Fire shoots and picks the next point; a
 * second later ChangeStatus snaps it to face that point and returns it to state 0. SpeedDown parks
 * the enemy in state 2 and cancels pending calls, which ends the cycle.
 */
using UnityEngine;

public class EnemyRandomPosFire : MonoBehaviour
{
    private Vector3 direction = new Vector3(0f, 0f, -1f);
    public float speed = 1f;
    public float rotateSpeed = 1f;
    public float rangeX = 25f;
    public float rangeYMin = 10f;
    public float rangeYMax = 50f;
    public GameObject bullet;
    public Transform firePos;
    public Object effectFlash;
    private Transform thisTransform;
    private GameObject target;
    private Vector3 targetPos;
    private Quaternion toRotation;
    /// <summary>
    /// 0 means travelling, 1 aiming, 2 waiting. No case handles 2, so the enemy holds still in it.
    /// </summary>
    private int currentStatus;

    private void ChangeStatus()
    {
        this.currentStatus = 0;
        // The snap is needed because state 0 moves along the local forward axis and never steers.
        this.thisTransform.rotation = this.toRotation;
        Object.Instantiate(this.effectFlash, this.thisTransform.localPosition, Quaternion.identity);
    }

    private void CollStart()
    {
        base.gameObject.GetComponent<SphereCollider>().enabled = true;
    }

    private void Fire()
    {
        Object.Instantiate<GameObject>(this.bullet, this.firePos.transform.position, this.firePos.transform.rotation);
        this.SetTargetPos();
        base.Invoke("ChangeStatus", 1f);
    }

    private void SetPlayer(GameObject _obj)
    {
        this.target = _obj;
    }

    private void SetTargetPos()
    {
        // Points lie at y 0, within ±rangeX on X and between rangeYMin and rangeYMax on Z.
        this.targetPos = new Vector3(Random.Range(-this.rangeX, this.rangeX), 0f, Random.Range(this.rangeYMin, this.rangeYMax));
        this.direction = this.targetPos - this.thisTransform.position;
        this.toRotation = Quaternion.LookRotation(this.direction);
    }

    private void SpeedDown(float _ratio)
    {
        base.CancelInvoke("ChangeStatus");
        base.CancelInvoke("Fire");
        this.currentStatus = 2;
        // A ratio of 0 also schedules destruction after 30 s. Any other value only halts the
        // enemy.
        if (_ratio == 0f)
        {
            Object.Destroy(base.gameObject, 30f);
        }
    }

    private void Start()
    {
        this.thisTransform = base.transform;
        base.gameObject.GetComponent<SphereCollider>().enabled = false;
        this.SetTargetPos();
        this.thisTransform.rotation = this.toRotation;
        base.Invoke("CollStart", 0.3f);
    }

    private void Update()
    {
        switch (this.currentStatus)
        {
            case 0:
            {
                this.direction = this.targetPos - this.thisTransform.position;
                // A squared distance under 30 means within about 5.5 units.
                if (this.direction.sqrMagnitude < 30f)
                {
                    this.currentStatus = 1;
                    // target must have been set through SetPlayer before this point is reached.
                    this.direction = this.target.transform.localPosition - this.thisTransform.localPosition;
                    this.toRotation = Quaternion.LookRotation(this.direction);
                }
                this.thisTransform.Translate((Vector3.forward * this.speed) * Time.deltaTime);
                break;
            }
            case 1:
            {
                float angle = Quaternion.Angle(this.thisTransform.rotation, this.toRotation);
                // Lerp slows as it nears the goal, so the 5-degree tolerance is what lets state 1
                // finish.
                if (angle < 5f)
                {
                    this.currentStatus = 2;
                    base.Invoke("Fire", 0.5f);
                }
                this.thisTransform.rotation = Quaternion.Lerp(this.thisTransform.rotation, this.toRotation, Time.deltaTime * this.rotateSpeed);
                break;
            }
        }
    }
}
