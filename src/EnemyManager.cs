/*
 * Schedules the enemy and item spawns for a level by instantiating creator prefabs and configuring
 * them through SendMessage. Start takes one of three paths from ProjectData.currentStatus. A bonus
 * stage spawns one item-bonus creator from a table. A normal stage loads a per-stage CSV and walks
 * it row by row with CreateEnemyCreator. Endless mode runs self-rescheduling Invoke loops for
 * enemies, bombs and stones. The stage path needs GetDataEnemyStatus to fill the HP table before
 * any creator spawns, and GetStageData to set ProjectData.playTime before the cash-mob delay is
 * drawn. CancelInvokeEnemyCreate halts all these loops at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    /// <summary>
    /// Checked by the endless enemy and bomb loops. When it is false they still reschedule
    /// themselves but spawn nothing.
    /// </summary>
    private bool createEnemy = true;
    /// <summary>
    /// Delay before the first stage spawn, also added into ProjectData.playTime. It stays 0 unless
    /// SetIntroTime ran before Start.
    /// </summary>
    private float introTime;
    /// <summary>
    /// Parallel arrays with one slot per CSV row. The stage table fills all seven; the endless
    /// table refills only enemyType, enemyNo and rangeX.
    /// </summary>
    private string[] enemyType;
    private int[] enemyNo;
    private int[] enemyAmount;
    private float[] createInterval;
    private float[] createPosX;
    private float[] rangeX;
    private float[] targetPosX;
    /// <summary>
    /// Start multiplies this by (stage - 1) into ProjectData.ratioEnemyHpWithStage, so stage 5
    /// gives 0.03 * 4 = 0.12.
    /// </summary>
    public float ratioEnemyHpByStage = 0.03f;
    /// <summary>
    /// Endless-mode columns: inclusive amount bounds, and the pick number that
    /// CreateEnemyInfinityMode matches its random index against.
    /// </summary>
    private int[] enemyAmountMin;
    private int[] enemyAmountMax;
    private int[] createNoForInfinity;
    /// <summary>
    /// Offset subtracted from elapsed time inside the endless delay formula. AddTiming sets it.
    /// </summary>
    public float infinityCreateTiming;
    /// <summary>
    /// Row of the stage table to spawn next. It starts at 0 and only moves forward.
    /// </summary>
    private int createNo;
    /// <summary>
    /// Index of the last stage row (row count minus one), not a number of enemies.
    /// </summary>
    private int totalAmount;
    private float playTime;
    /// <summary>
    /// Mean seconds between endless-mode stones. Each actual delay is jittered around it.
    /// </summary>
    public float intervalCreateStone = 120f;
    public GameObject eCreatorTracker;
    public GameObject eCreatorFighter;
    public GameObject eCreatorShooter;
    public GameObject eCreatorBomb;
    public GameObject eCreatorRotate;
    public GameObject eCreatorStopShooter;
    public GameObject eCreatorUnique;
    public GameObject eCreatorBoss;
    public GameObject eCreatorMiddleBoss;
    public GameObject eCreatorItem;
    public GameObject eCreatorItemBonus;
    /// <summary>
    /// Row-aligned status table: type and no identify a row, and hpEnemyData holds that row's HP
    /// for the current constellation.
    /// </summary>
    private int[] indexEnemyData;
    private string[] typeEnemyData;
    private int[] noEnemyData;
    private int[] hpEnemyData;

    private void Start()
    {
        // Status 3 is the bonus stage. Any other status is either endless mode or a normal stage.
        if (ProjectData.currentStatus != 3)
        {
            if (ProjectData.currentStatus == (int)GAME_STATUS.ENDLELSS)
            {
                // Each endless loop re-Invokes itself, so these three calls only set the first
                // delay of each.
                this.GetEnemyInfo();
                base.Invoke("CreateEnemyInfinityMode", this.introTime + Random.Range(2f, 4f));
                base.Invoke("CreateBombInfinityMode", this.introTime + Random.Range(8f, 15f));
                base.Invoke("CreateStone", this.intervalCreateStone + Random.Range(-15f, 15f));
            }
            else
            {
                // Order matters: the HP table must exist before the first creator spawns, and
                // GetStageData sets the ProjectData.playTime used below.
                this.GetDataEnemyStatus();
                this.GetStageData(ProjectData.selectConstellation, ProjectData.selectStage);
                // createNo is 0 here, so the first row waits introTime plus its own interval.
                // Later rows are chained from CreateEnemyCreator.
                base.Invoke("CreateEnemyCreator", this.introTime + this.createInterval[this.createNo]);
                // Needs cash-mob status 0 and a matching constellation and stage. Switching the
                // status to -2 stops a later Start from scheduling it again while it stays -2.
                if ((ProjectData.statusCashMob == 0) && ((ProjectData.cashMobConstellationNo == ProjectData.selectConstellation) && (ProjectData.cashMobStageNo == ProjectData.selectStage)))
                {
                    ProjectData.statusCashMob = -2;
                    // Random time between 5 s and 80% of the stage length; a playTime of 50 gives
                    // 5 to 40 seconds.
                    base.Invoke("CreateCashMob", Random.Range(5f, ProjectData.playTime * 0.8f));
                }
                ProjectData.ratioEnemyHpWithStage = this.ratioEnemyHpByStage * (ProjectData.selectStage - 1);
            }
        }
        else
        {
            this.GetBonusStageData(ProjectData.selectConstellation);
        }
    }

    /// <summary>
    /// Each loop only re-Invokes itself from inside its own call, so cancelling the pending Invoke
    /// ends that chain.
    /// </summary>
    private void CancelInvokeEnemyCreate()
    {
        base.CancelInvoke("CreateEnemyCreator");
        base.CancelInvoke("CreateEnemyInfinityMode");
        base.CancelInvoke("CreateBombInfinityMode");
        base.CancelInvoke("CreateStone");
        base.CancelInvoke("CreateCashMob");
    }

    /// <summary>
    /// Must arrive before Start to affect the first spawn delay and the computed play time.
    /// </summary>
    private void SetIntroTime(float f)
    {
        this.introTime = f;
    }

    /// <summary>
    /// HP comes from the column named after the selected constellation; constellation 2 reads
    /// column con2.
    /// </summary>
    private void GetDataEnemyStatus()
    {
        string path = "DataTable/statusEnemy";
        List<Dictionary<string, object>> list = CSVReader.Read(path);
        this.indexEnemyData = new int[list.Count];
        this.typeEnemyData = new string[list.Count];
        this.noEnemyData = new int[list.Count];
        this.hpEnemyData = new int[list.Count];
        string hpColumn = "con" + ProjectData.selectConstellation;
        for (int i = 0; i < list.Count; i++)
        {
            // These casts unbox, so CSVReader must already store each cell as the matching type.
            this.indexEnemyData[i] = (int) list[i]["index"];
            this.typeEnemyData[i] = (string) list[i]["type"];
            this.noEnemyData[i] = (int) list[i]["no"];
            this.hpEnemyData[i] = (int) list[i][hpColumn];
        }
    }

    /// <summary>
    /// The table number is one lower than the constellation, so constellation 3 reads stage2bonus.
    /// Rows 0, 1 and 2 are read by position as the gem, wingman-stone and fighter-stone amounts, so
    /// their order in the file matters.
    /// </summary>
    private void GetBonusStageData(int constellation)
    {
        string path = "DataTable/stage" + (constellation - 1) + "bonus";
        List<Dictionary<string, object>> list = CSVReader.Read(path);
        // Placed at z 100, farther out than regular spawns at 65 and bosses at 70.
        Vector3 position = new Vector3(0f, 0f, 100f);
        GameObject creator = Object.Instantiate<GameObject>(this.eCreatorItemBonus, position, base.transform.rotation);
        creator.SendMessage("SetAmountGem", (int) list[0]["amount"], SendMessageOptions.DontRequireReceiver);
        creator.SendMessage("SetAmountWingmanStone", (int) list[1]["amount"], SendMessageOptions.DontRequireReceiver);
        creator.SendMessage("SetAmountFighterStone", (int) list[2]["amount"], SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Loads the stage script (one row per spawn) and derives the play time and the enemy count
    /// from it.
    /// </summary>
    private void GetStageData(int constellation, int stage)
    {
        string path = "DataTable/stage" + constellation + "_" + stage;
        List<Dictionary<string, object>> list = CSVReader.Read(path);
        this.totalAmount = list.Count - 1;
        this.enemyType = new string[list.Count];
        this.enemyNo = new int[list.Count];
        this.enemyAmount = new int[list.Count];
        this.createInterval = new float[list.Count];
        this.createPosX = new float[list.Count];
        this.rangeX = new float[list.Count];
        this.targetPosX = new float[list.Count];
        int enemySum = 0;
        for (int i = 0; i < list.Count; i++)
        {
            this.enemyType[i] = (string) list[i]["type"];
            this.enemyNo[i] = (int) list[i]["no"];
            this.enemyAmount[i] = (int) list[i]["amount"];
            this.createInterval[i] = (float) list[i]["interval"];
            this.createPosX[i] = (float) list[i]["posX"];
            this.rangeX[i] = (float) list[i]["rangeX"];
            this.targetPosX[i] = (float) list[i]["targetX"];
            // Each interval is the delay before its own row, so the sum is the time of the last
            // spawn after the intro. Intervals 2, 3 and 5 with introTime 4 put spawns at 6, 9 and
            // 14 and make playTime 14.
            this.playTime += this.createInterval[i];
            // Item rows are still spawned but are left out of the enemy total sent to GameManager.
            if (this.enemyType[i] != "item")
            {
                enemySum += this.enemyAmount[i];
            }
        }
        ProjectData.playTime = this.playTime + this.introTime;
        GameManager.instanceGameManager.SendMessage("SetEnemySum", enemySum, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Runs once per stage row: spawns the creator for row createNo, configures it, then schedules
    /// the next row.
    /// </summary>
    private void CreateEnemyCreator()
    {
        Vector3 position = new Vector3(this.createPosX[this.createNo], 0f, 65f);
        GameObject creator = null;
        bool useHpTable = true;
        switch (this.enemyType[this.createNo])
        {
            case "tracker":
                creator = Object.Instantiate<GameObject>(this.eCreatorTracker, position, base.transform.rotation);
                break;

            case "fighter":
                creator = Object.Instantiate<GameObject>(this.eCreatorFighter, position, base.transform.rotation);
                break;

            case "shooter":
                creator = Object.Instantiate<GameObject>(this.eCreatorShooter, position, base.transform.rotation);
                break;

            case "bomb":
                creator = Object.Instantiate<GameObject>(this.eCreatorBomb, position, base.transform.rotation);
                break;

            case "rotate":
                creator = Object.Instantiate<GameObject>(this.eCreatorRotate, position, base.transform.rotation);
                break;

            case "sShooter":
                creator = Object.Instantiate<GameObject>(this.eCreatorStopShooter, position, base.transform.rotation);
                break;

            case "unique":
                creator = Object.Instantiate<GameObject>(this.eCreatorUnique, position, base.transform.rotation);
                break;

            // Bosses spawn farther out at z 70 instead of 65 and, like items, take their HP
            // elsewhere, so useHpTable skips the table lookup.
            case "boss":
                useHpTable = false;
                position = new Vector3(this.createPosX[this.createNo], 0f, 70f);
                creator = Object.Instantiate<GameObject>(this.eCreatorBoss, position, base.transform.rotation);
                GameManager.instanceGameManager.SendMessage("PopupAppearBoss");
                break;

            case "middleBoss":
                useHpTable = false;
                position = new Vector3(this.createPosX[this.createNo], 0f, 70f);
                creator = Object.Instantiate<GameObject>(this.eCreatorMiddleBoss, position, base.transform.rotation);
                GameManager.instanceGameManager.SendMessage("PopupAppearBoss");
                break;

            case "item":
                useHpTable = false;
                creator = Object.Instantiate<GameObject>(this.eCreatorItem, position, base.transform.rotation);
                break;
        }
        if (useHpTable)
        {
            // rowNo ends as the 1-based position of the first table row with this type, so
            // rowNo - 1 + enemyNo picks that row offset by enemyNo. If the first "fighter" row is
            // index 4 and enemyNo is 2, HP comes from index 6, so rows of one type must sit
            // together in order of no.
            int rowNo = 0;
            for (int i = 0; i < this.typeEnemyData.Length; i++)
            {
                rowNo++;
                if (this.enemyType[this.createNo] == this.typeEnemyData[i])
                {
                    break;
                }
            }
            rowNo += this.enemyNo[this.createNo];
            // Writes straight to the EnemyCreator component, so these creator prefabs need that
            // component.
            creator.GetComponent<EnemyCreator>().tempEnemyHP = this.hpEnemyData[rowNo - 1];
        }
        creator.SendMessage("EnemyType", this.enemyNo[this.createNo], SendMessageOptions.DontRequireReceiver);
        creator.SendMessage("AmountEnemy", this.enemyAmount[this.createNo], SendMessageOptions.DontRequireReceiver);
        creator.SendMessage("SetRandomRangeX", this.rangeX[this.createNo], SendMessageOptions.DontRequireReceiver);
        creator.SendMessage("SetTargetPos", this.targetPosX[this.createNo], SendMessageOptions.DontRequireReceiver);
        // The next Invoke uses the incremented row's interval, matching the timing summed in
        // GetStageData. With totalAmount 2, rows 0 and 1 schedule successors and row 2 ends the
        // chain.
        if (this.createNo < this.totalAmount)
        {
            this.createNo++;
            base.Invoke("CreateEnemyCreator", this.createInterval[this.createNo]);
        }
        else
        {
            // Only the final row's creator is flagged as lastCreator.
            creator.GetComponent<EnemyCreator>().lastCreator = true;
            base.CancelInvoke("CreateEnemyCreator");
        }
    }

    /// <summary>
    /// In this table enemyNo comes from the index column, and createNoForInfinity comes from
    /// createNo.
    /// </summary>
    private void GetEnemyInfo()
    {
        string path = "DataTable/enemyInfo";
        List<Dictionary<string, object>> list = CSVReader.Read(path);
        this.enemyType = new string[list.Count];
        this.enemyNo = new int[list.Count];
        this.enemyAmountMin = new int[list.Count];
        this.enemyAmountMax = new int[list.Count];
        this.rangeX = new float[list.Count];
        this.createNoForInfinity = new int[list.Count];
        for (int i = 0; i < list.Count; i++)
        {
            this.enemyType[i] = (string) list[i]["type"];
            this.enemyNo[i] = (int) list[i]["index"];
            this.enemyAmountMin[i] = (int) list[i]["amountMin"];
            this.enemyAmountMax[i] = (int) list[i]["amountMax"];
            this.rangeX[i] = (float) list[i]["rangeX"];
            this.createNoForInfinity[i] = (int) list[i]["createNo"];
        }
    }

    /// <summary>
    /// Spawns one random enemy group, sometimes with an item, then reschedules itself.
    /// </summary>
    private void CreateEnemyInfinityMode()
    {
        if (this.createEnemy)
        {
            float x = Random.Range(-27f, 27f);
            Vector3 position = new Vector3(x, 0f, 65f);
            int index = 1;
            // The pool widens with time. With k = (int)(t * 0.03), the pick is drawn from 2 to k +
            // 3, because integer Random.Range excludes its top. At t = 100, k = 3 and the pick is
            // 2 to 6. A pick past the table size is redrawn from 2 to length - 1.
            if (this.enemyNo.Length > (int) (Time.timeSinceLevelLoad * 0.03f))
            {
                index = Random.Range(2, (int) (Time.timeSinceLevelLoad * 0.03f) + 4);
                if (index >= this.enemyNo.Length)
                {
                    index = Random.Range(2, this.enemyNo.Length);
                }
            }
            else
            {
                index = Random.Range(2, this.enemyNo.Length);
            }
            // After one minute, a 10% chance ignores the time limit and draws from the whole 2 to
            // length - 1 range.
            if ((Time.timeSinceLevelLoad > 60f) && (Random.Range(0, 100) < 10))
            {
                index = Random.Range(2, this.enemyNo.Length);
            }
            // The pick is matched against createNo values, not row indices. Row 5 is used when
            // nothing matches.
            int row = 5;
            for (int i = 0; i < this.createNoForInfinity.Length; i++)
            {
                if (index == this.createNoForInfinity[i])
                {
                    row = i;
                    break;
                }
            }
            GameObject creator = null;
            switch (this.enemyType[row])
            {
                case "tracker":
                    creator = Object.Instantiate<GameObject>(this.eCreatorTracker, position, base.transform.rotation);
                    break;

                case "fighter":
                    creator = Object.Instantiate<GameObject>(this.eCreatorFighter, position, base.transform.rotation);
                    break;

                case "shooter":
                    creator = Object.Instantiate<GameObject>(this.eCreatorShooter, position, base.transform.rotation);
                    break;

                case "bomb":
                    creator = Object.Instantiate<GameObject>(this.eCreatorBomb, position, base.transform.rotation);
                    break;

                case "rotate":
                    creator = Object.Instantiate<GameObject>(this.eCreatorRotate, position, base.transform.rotation);
                    break;

                case "sShooter":
                    creator = Object.Instantiate<GameObject>(this.eCreatorStopShooter, position, base.transform.rotation);
                    break;

                case "unique":
                    creator = Object.Instantiate<GameObject>(this.eCreatorUnique, position, base.transform.rotation);
                    break;

                // Unknown types fall back to the fighter creator, so creator is assigned on every
                // path.
                default:
                    creator = Object.Instantiate<GameObject>(this.eCreatorFighter, position, base.transform.rotation);
                    break;
            }
            creator.SendMessage("EnemyType", this.enemyNo[row], SendMessageOptions.DontRequireReceiver);
            creator.SendMessage("SetTargetPos", Random.Range(-35f, 35f), SendMessageOptions.DontRequireReceiver);
            // Integer Random.Range excludes its upper bound, so the +1 makes amountMax reachable.
            creator.SendMessage("AmountEnemy", Random.Range(this.enemyAmountMin[row], this.enemyAmountMax[row] + 1), SendMessageOptions.DontRequireReceiver);
            creator.SendMessage("SetRandomRangeX", this.rangeX[row], SendMessageOptions.DontRequireReceiver);
            // A 5% chance adds an item creator of variant 0 at z 61.
            if (Random.Range(0, 100) < 5)
            {
                float itemX = Random.Range(-23f, 23f);
                Vector3 itemPosition = new Vector3(itemX, 0f, 61f);
                GameObject itemCreator = Object.Instantiate<GameObject>(this.eCreatorItem, itemPosition, base.transform.rotation);
                itemCreator.SendMessage("EnemyType", 0, SendMessageOptions.DontRequireReceiver);
                itemCreator.SendMessage("AmountEnemy", 1, SendMessageOptions.DontRequireReceiver);
            }
        }
        // This runs even when createEnemy is false, so the loop keeps going. The ceiling is 8.8 -
        // ln(t - infinityCreateTiming). At t = 100 with offset 0, ln 100 ≈ 4.6 gives a ceiling of
        // 4.2 and a delay between 0.42 and 4.2 s.
        float delayCeiling = 8.8f - Mathf.Log(Time.timeSinceLevelLoad - this.infinityCreateTiming);
        base.Invoke("CreateEnemyInfinityMode", Random.Range(delayCeiling * 0.1f, delayCeiling));
    }

    private void CreateBombInfinityMode()
    {
        if (this.createEnemy)
        {
            float x = Random.Range(-27f, 27f);
            Vector3 position = new Vector3(x, 0f, 65f);
            GameObject creator = Object.Instantiate<GameObject>(this.eCreatorBomb, position, base.transform.rotation);
            creator.SendMessage("EnemyType", 0, SendMessageOptions.DontRequireReceiver);
            creator.SendMessage("AmountEnemy", 1, SendMessageOptions.DontRequireReceiver);
        }
        // The delay is 5 to 16 s plus 2% of elapsed time. At t = 300 that is 11 to 22 s, so bombs
        // thin out over time.
        base.Invoke("CreateBombInfinityMode", Random.Range(-5f, 6f) + 10f + (Time.timeSinceLevelLoad * 0.02f));
    }

    /// <summary>
    /// Has no createEnemy check. The interval is jittered by -12 to +13 s.
    /// </summary>
    private void CreateStone()
    {
        // Integer range, so the variant is 1 or 2.
        int stoneType = Random.Range(1, 3);
        float x = Random.Range(-23f, 23f);
        Vector3 position = new Vector3(x, 0f, 61f);
        GameObject creator = Object.Instantiate<GameObject>(this.eCreatorItem, position, base.transform.rotation);
        creator.SendMessage("EnemyType", stoneType, SendMessageOptions.DontRequireReceiver);
        creator.SendMessage("AmountEnemy", 1, SendMessageOptions.DontRequireReceiver);
        base.Invoke("CreateStone", this.intervalCreateStone + Random.Range(-12f, 13f));
    }

    /// <summary>
    /// One-off item of variant 3. Unlike the other spawners, it does not reschedule itself.
    /// </summary>
    private void CreateCashMob()
    {
        float x = Random.Range(-23f, 23f);
        Vector3 position = new Vector3(x, 0f, 65f);
        GameObject creator = Object.Instantiate<GameObject>(this.eCreatorItem, position, base.transform.rotation);
        creator.SendMessage("EnemyType", 3, SendMessageOptions.DontRequireReceiver);
        creator.SendMessage("AmountEnemy", 1, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Lowers the log term and so lengthens endless delays. At t = 200 the ceiling moves from 8.8 -
    /// ln 200 ≈ 3.5 to 8.8 - ln 60 ≈ 4.7.
    /// </summary>
    private void AddTiming()
    {
        this.infinityCreateTiming = Time.timeSinceLevelLoad * 0.7f;
    }
}
