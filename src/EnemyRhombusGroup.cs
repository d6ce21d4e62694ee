/*
 * Moves a formation that carries rhombus enemies as children and releases them on a timer. Start
 * copies hp and the player to each child and gives it the idle look. The ChangeSpeed coroutine
 * eases the group to speedFinal after stopTime, then at fireTime calls LaunchEnemy. LaunchEnemy
 * detaches the children, starts their attack and destroys the group.
 */
using System.Collections;
using UnityEngine;

public class EnemyRhombusGroup : MonoBehaviour
{
    private Transform thisTransform;
    private GameObject target;
    private int hp;
    public float speedFirst = 50f;
    public float speedFinal;
    private Vector3 direction;
    public float ratioSpeedChange = 5f;
    public float stopTime = 5f;
    public float fireTime = 6f;
    public Color firstColor;
    public Color attackColor;
    public GameObject[] enemy = new GameObject[1];
    /// <summary>
    /// The speed the group eases toward. speedFirst itself is overwritten each frame and serves as
    /// the current speed.
    /// </summary>
    private float toSpeed = 1f;

    private void Awake()
    {
        this.thisTransform = base.transform;
        this.toSpeed = this.speedFirst;
    }

    private void SetPlayer(GameObject _obj)
    {
        this.target = _obj;
    }

    private void SetHp(int n)
    {
        this.hp = n;
    }

    private void Start()
    {
        // Adds one less than the child count to GameManager's enemy total.
        GameManager.instanceGameManager.SendMessage("AddEnemySum", this.enemy.Length - 1, SendMessageOptions.DontRequireReceiver);
        this.direction = new Vector3(0f, 0f, 1f);
        for (int i = 0; i < this.enemy.Length; i++)
        {
            // hp is 0 unless SetHp ran before Start.
            this.enemy[i].GetComponent<EnemyBase>().hp = this.hp;
            if (this.target)
            {
                this.enemy[i].SendMessage("SetPlayer", this.target, SendMessageOptions.DontRequireReceiver);
            }
            this.enemy[i].GetComponent<TweenScale>().enabled = false;
            this.enemy[i].GetComponent<Renderer>().material.color = this.firstColor;
        }
        base.StartCoroutine("ChangeSpeed");
    }

    private IEnumerator ChangeSpeed()
    {
        yield return new WaitForSeconds(this.stopTime);
        this.toSpeed = this.speedFinal;
        // Waits only the remainder, so the launch comes fireTime seconds after Start. With
        // defaults, the group slows at 5 s and launches at 6 s.
        yield return new WaitForSeconds(this.fireTime - this.stopTime);
        this.LaunchEnemy();
    }

    private void LaunchEnemy()
    {
        for (int i = 0; i < this.enemy.Length; i++)
        {
            this.enemy[i].GetComponent<TweenScale>().enabled = true;
            this.enemy[i].GetComponent<Renderer>().material.color = this.attackColor;
            this.enemy[i].SendMessage("AttackStart", SendMessageOptions.DontRequireReceiver);
            // Unparenting keeps the children alive when the group is destroyed next, and stops
            // them inheriting its motion.
            this.enemy[i].transform.parent = null;
        }
        Object.Destroy(base.gameObject);
    }

    private void Update()
    {
        // Exponential ease: each frame closes deltaTime * ratioSpeedChange of the gap to toSpeed.
        this.speedFirst = Mathf.Lerp(this.speedFirst, this.toSpeed, Time.deltaTime * this.ratioSpeedChange);
        this.thisTransform.Translate((this.direction * this.speedFirst) * Time.deltaTime);
    }
}
