/*
 * Holds the game's shared state as static fields that other classes read and write: currency
 * totals, upgrade levels, stage selection, options, ad and purchase flags, and play counters.
 * Static fields live for the whole process, so these values carry across scene loads until
 * something overwrites them. The serializable classes below only group values, so Unity can show
 * and save arrays of them as inspector fields.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;

public static class ProjectData
{
	public static bool debugMode = false;
	public static int connectApp = 0;
	public static bool appStart = false;
	
	public static uint countPlayGame = 0;

	/// <summary>
	/// In-memory totals. PurchaseManager.SaveAssets changes the currencies and stones and writes
	/// each new value to secure prefs.
	/// </summary>
	public static uint scoreSum=0;
	public static int cashSum=0;
	public static int gemSum=0;
	public static int starSum=0;

	public static int fStoneSum=0;
	public static int wStoneSum=0;
	
	public static uint highScoreInfinity=0;

	/// <summary>
	/// These arrays are left null here and must be assigned before anything indexes them.
	/// </summary>
	public static int[] wingmanLevel;

	public static int[] wingmanBulletPower;
	
	public static int[] amountWingmanByLevel;

	public static int[] fighterLevel;
	
	public static int[] fighterDefensive;

	public static int fighterSelect = 1;
	public static int wingmanSelect = 1;

	public static int currentConstellation = 1;
	public static int currentStage = 1;
	
	public static int selectConstellation = 1;
	public static int selectStage = 1;

	public static float ratioEnemyHpWithStage = 0.0f;

	public static float addPowerRatioWingman = 0.0f;
	public static float addPowerRatioFighter = 0.0f;

	public static int _fighterLife = 3;
	public static int _fighterDefensive = 0;
	
	public static int countInfinityMode = 0;
	
	public static uint beforeScore=0;
	public static int beforeStar=0;
	public static string beforeDestroyRatio = string.Empty;

	public static float playTime =0;

	public static int playTimeInfinity = 0;
	public static string dateInfinity = ".";

	public static bool newRecordInfinity = false;

	public static int intervalCashMob=50;

	public static bool gameClear = false;

	public static bool createWingmanItem = false;

	public static int currentStatus = 0;

	public static int statusCashMob = 0;
	public static int cashMobConstellationNo = 0;
	public static int cashMobStageNo = 0;
	
	public static int rewardSuperFighter = 0;
	public static int rewardWingmanUpgrade = 0;
	public static int rewardEnemyDestroyer = 0;
	public static int reinforceFighter = 0;
	public static int reinforceWingman = 0;

	public static uint removeEnemies = 0;

	public static int countGetGem = 0;
	public static int countBomb = 0;

	/// <summary>
	/// HelpSelect sets this to 1, 2 or 3 just before asking for the help screen.
	/// </summary>
	public static int HelpType = 1;

	public static int destroiedEnemy = 0;
	public static int destoriedBoss = 0;
	public static int destoriedFighter = 0;

	/// <summary>
	/// While false, PurchaseManager's popup open methods return without doing anything.
	/// </summary>
	public static bool buttonClick = true;

	public static int countGetItem = 0;

	public static int admobRandom = 3;
	public static int admobRespawn = 0;
	public static bool rewardAd = false;

	/// <summary>
	/// 0 means the unique product is not owned, and its shop panel is listed. PurchaseManager sets
	/// it to 1 and persists it, which hides that panel.
	/// </summary>
	public static int noAds = 0;
	public static int rookiePackage = 0;
	
	public static int optionSound = 1;
	public static int optionAmbientMusic = 1;
	public static int optionBloomLight = 1;
	public static int optionVibration = 1;
	public static string optionLanguage = "English";

	public static int tutorialNo = 4;

	public static string userName = "new_user";

	/// <summary>
	/// Picks the price column of the purchase table, e.g. 2 reads "price2". Stone rows always read
	/// "price0".
	/// </summary>
	public static int systemLanguageNo = 0;
	public static bool rewardAdGameStart = false;
}

[System.Serializable]
public class LanguageType
{
	public string size;
	public int index;
}

[System.Serializable]
public class RewardData
{
	public int goalScore;
	public int reward;

	public string name = string.Empty;
	public string description = string.Empty;
	public string rewardType = string.Empty;
}

[System.Serializable]
public class RewardSimple
{
	public int reward;

	public string rewardType = string.Empty;
}


[System.Serializable]
public class wingman
{
	public GameObject wingmanObject;
	public float intervalBullet;
	public int amountBullet;
	public GameObject bulletObject;
	
	public int soundNo=0;
}

[System.Serializable]
public class weaponUnited
{
	public GameObject weaponObject;
	public GameObject markObject;
	public int soundNo=0;
	public float interval=1.0f;
}

[System.Serializable]
public class enemyInfo
{
	public GameObject enemyObject;
	public float interval=1.0f;
}

[System.Serializable]
public class StageConsteletion
{
	public int amountStage;
	public GameObject consteletionObject;
	public Texture backgroundImage;
	public string[] reward;
}

[System.Serializable]
public class StatusFighter
{
	public int level=0;
	public int defensive=0;
}

[System.Serializable]
public class StatusWingman
{
	public int level=0;
	public int bulletPower=0;
}

[System.Serializable]
public class ContentStatus
{
	/// <summary>
	/// Five cost entries by default, against ten in the shield variant below; the inspector can
	/// resize both.
	/// </summary>
	public int[] costGem = new int[5];
	public int[] costStone = new int[5];
	public string title = string.Empty;
	public int unlockStar = 0;
	public int purchaseCost = 0;
}

[System.Serializable]
public class ContentStatusShield
{
	public int[] costGem = new int[10];
	public int[] costStone = new int[10];
}
