/*
 * Builds a spawn table as comma-separated text in a UI label. Start loads per-row limits from a
 * CSV resource. MakeStageData writes a header line, resets the weight sums and calls CreateStage.
 * CreateStage makes weighted random picks from the enemy array through CaculateType, which reads
 * the shared ratio fields, and writes one line per pick until the running time passes playTime.
 * Gem item lines are mixed in at roughly even time steps.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// One weighted spawn choice: enemyType indexes enemyTypeName, enemyNo is an offset from the first
/// CSV row of that type, and createRatio is its weight in the draw.
/// </summary>
[System.Serializable] public class ToolStageMaker
{
	public int enemyType;
	public int enemyNo;
	public int createRatio;
}

public class ToolStageCreator : MonoBehaviour {

	//------------------------------------------------------------
	//
	// Enemy Data
	//
	//------------------------------------------------------------
	private string[] enemyType;
	private int[] enemyNo;
	private int[] enemyAmount;
	private float[] createInterval;
	private float[] createPosX;
	private float[] rangeX;
	private float[] targetPosX;
	private int[] enemyAmountMin;
	private int[] enemyAmountMax;
	private int[] createNoForInfinity;

	/// <summary>
	/// Indexed by ToolStageMaker.enemyType, and each name is matched against the CSV type column to
	/// find that type's first row.
	/// </summary>
	public string[] enemyTypeName = new string[9];
	
	public ToolStageMaker[] enemy = new ToolStageMaker[1];
	//------------------------------------------------------------
	//
	// variables
	//
	//------------------------------------------------------------
	public float playTime = 10.0f;
	public float intervalMin = 0.0f;
	public float intervalMax = 3.0f;
	public float createRangeX = 25.0f;
	public float ratioTrackingFighter = 50.0f;
	public int amountItemGem = 5;

	private float timeTick;
	private int countLine;

	public UILabel log;
	private bool createEnemy = true;

	//ラインの文字
	private string type = "type";
	private string no = "no";
	private string amount = "amount";
	private string interval = "interval";
	private string posX = "posX";
	private string rangeXName = "rangeX";
	private string targetX = "targetX";

	//確率
	private float ratioSum;
	private float ratioMin;
	private float ratioMax;
	private float ratioRandom;

	void Start () {
		GetEnemyInfo();
	}
	
	private void GetEnemyInfo()
	{
		string fileEnemyInfo = "DataTable/enemyInfo";
		// The casts below unbox, so each cell must already be stored as exactly that type, or the
		// cast throws InvalidCastException.
		List<Dictionary<string,object>> data = CSVReader.Read(fileEnemyInfo);
		enemyType = new string[data.Count];
		enemyNo = new int[data.Count];
		enemyAmountMin = new int[data.Count];
		enemyAmountMax = new int[data.Count];
		rangeX = new float[data.Count];
		createNoForInfinity = new int[data.Count];
		for(var i = 0; i < data.Count; i++)
		{
			enemyType[i] = (string)data[i]["type"];
			enemyNo[i] = (int)data[i]["index"];
			enemyAmountMin[i] = (int)data[i]["amountMin"];
			enemyAmountMax[i] = (int)data[i]["amountMax"];
			rangeX[i] = (float)data[i]["rangeX"];
			createNoForInfinity[i] = (int)data[i]["createNo"];
		}
		
	}
	
	
	public void MakeStageData()
	{
		//----------------------------------------
		//ログの設定
		log.text = type 
			+ "," + no 
			+ "," + amount 
			+ "," + interval
			+ "," + posX
			+ "," + rangeXName
			+ "," + targetX
			+ "," + playTime.ToString(CultureInfo.InvariantCulture) + "\n";
		
		// ratioSum is summed again in CreateStage, so without this reset a second call would
		// double the weights.
		ratioSum = 0.0f;
		ratioMin = 0.0f;
		ratioMax = 0.0f;
		ratioRandom = 0.0f;

		CreateStage();
	}
	
	private void CreateStage()
	{
		// The first spawn time falls between 1 and 2 seconds, and each step adds its own interval.
		timeTick = Random.Range(1.0f, 2.0f);
		//アイテム誕生時間の計算用
		float itemIntervalTime = playTime / (amountItemGem + 1);
		int itemCountNo = 1;

		for(int i = 0; i < enemy.Length; i++)
		{
			ratioSum += enemy[i].createRatio;
		}
		
		//ループさせて切れるまで作る
		for(int i = 0; i < 600; i++)
		{
			countLine += 1;
			// The draw falls within the summed weights. One landing exactly on a band edge falls back
			// to entry 0.
			ratioRandom = Random.Range(0.0f, ratioSum);

			int typeNo = CaculateType();
			string cType = enemyTypeName[enemy[typeNo].enemyType];
			Debug.Log(cType);
			int cNoTemp = enemy[typeNo].enemyNo;
			int cNo = 0;
			// cNo ends as the 1-based index of the first row whose type matches, and adding
			// enemyNo steps further down. For example, if the type first appears at row 3 and
			// enemyNo is 2, the lookups use row 5. Rows of one type must therefore be contiguous.
			for(var j = 0; j < enemyType.Length; j++)
			{
				cNo += 1;
				if(cType == enemyType[j])
				{
					break;
				}
			}
			cNo += cNoTemp;
	
			Debug.Log("Enemy No: " + cNo + " / " + cNoTemp);
			// The int overload of Random.Range excludes its maximum, so the +1 makes amountMax
			// reachable: min 3 and max 5 give 3, 4 or 5.
			int cAmount  = Random.Range(enemyAmountMin[cNo - 1], enemyAmountMax[cNo - 1] + 1);
			float cInterval = Random.Range(intervalMin, intervalMax);
			float cPosXItem = Random.Range(-createRangeX * 0.8f, createRangeX * 0.81f);
			float cPosXKami = Random.Range(-createRangeX, createRangeX);
			float cPosX = 0.0f;
			// Only the draws 7, 8 and 9 pass, so about 30% of spawns use the narrower band of −0.8
			// to 0.81 × createRangeX, and the rest use the full range.
			if(Random.Range(0, 10) > 6)
			{
				cPosX = cPosXItem;
			}
			else
			{
				cPosX = cPosXKami;
			}
			float cRangeX = rangeX[cNo - 1];
			// 35 is kept when the percent draw is at most ratioTrackingFighter (about half the
			// time at 50). Otherwise the target is random within the range and mirrored to the
			// side opposite the spawn.
			float cTargetX = 35.0f;
			if(Random.Range(0.0f, 100.0f) > ratioTrackingFighter)
			{
				cTargetX = Random.Range(0.0f, createRangeX);
				if(cPosX > 0.0f)
				{
					cTargetX *= -1;
				}
			}
			
			// The jitter is drawn again on each step. After all gems are placed, a step that
			// passes the next due time writes nothing but still moves itemCountNo and the clock
			// on.
			if(timeTick > itemIntervalTime * itemCountNo + Random.Range(-itemIntervalTime * 0.8f, itemIntervalTime * 0.8f))
			{
				if(amountItemGem >= itemCountNo)
				{
					// Item lines use amount 1, rangeX 1, and the spawn position as the target.
					CreateLine(countLine, "item", 0, 1, cInterval, cPosX, 1, cPosX);
				}
				itemCountNo += 1;
			}
			else
			{
				CreateLine(countLine, cType, cNoTemp, cAmount, cInterval, cPosX, cRangeX, cTargetX);
			}
			timeTick += cInterval;
			if(timeTick > playTime)
			{
				break;
			}
		}

	}
	
	/// <summary>
	/// Entry i owns the open band from the sum of the earlier weights to that sum plus its own.
	/// With weights 50, 30 and 20, a draw of 65 lies in 50–80 and picks entry 1. An entry with
	/// weight 0 has an empty band and is never picked.
	/// </summary>
	private int CaculateType()
	{
		int typeNo = 0;
		for(int i = 0; i < enemy.Length; i++)
		{
			if(i == 0)
			{
				ratioMin = 0.0f;
				ratioMax = enemy[i].createRatio;
			}
			else
			{
				ratioMin += enemy[i - 1].createRatio;
				ratioMax += enemy[i].createRatio;
			}
			
			if(ratioRandom > ratioMin &&
			   ratioRandom < ratioMax)
			{
				typeNo = i;
				break;
			}
			else
			{
				typeNo = 0;
			}
		}
		return typeNo;
	}
	
	private void CreateLine(
		int _index
		,string _type		//敵の種類で選ぶ
		,int _no			//敵の番号
		,int _amount		//撃破に必要な数
		,float _interval	//敵発生間隔
		,float _posX		//敵発生位置
		,float _rangeX		//敵検出距離
		,float _targetX		//追跡機敵検出距離
		)
	{		
		// One comma-separated line per spawn, with the trailing comma kept. Floats use "n2" in the
		// invariant culture (a decimal point whatever the system's locale), which adds thousands
		// separators at 1000 or more.
		log.text += ""
			+ _type
			+ "," + _no.ToString()
			+ "," + _amount.ToString()
			+ "," + _interval.ToString("n2", CultureInfo.InvariantCulture)
			+ "," + _posX.ToString("n2", CultureInfo.InvariantCulture)
			+ "," + _rangeX.ToString("n2", CultureInfo.InvariantCulture)
			+ "," + _targetX.ToString("n2", CultureInfo.InvariantCulture)
			+ ",\n";
	}
}
