/*
 * Prepares player data at startup. Awake treats a missing "0" entry as a first launch and has
 * SetFirstData write every default, both plain and encrypted. It then always calls GetData to load
 * them into the static fields of ProjectData, and it counts launches under "connectApp". Both
 * methods derive the same key from the MD5 of a fixed string, and encrypted values can only be
 * read back with that key. GetData needs SoundManager.instanceSoundManager to exist already, and
 * DeletePlayerPrefs wipes everything so the next launch takes the first-launch path again.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System;

public class SetupData : MonoBehaviour {
	
	/// <summary>
	/// The three starting amounts are written only on a first launch; changing them later does not
	/// affect existing saves.
	/// </summary>
	public int amountGemStart = 1000;
	public int amountFStoneStart = 100;
	public int amountWStoneStart = 100;
	/// <summary>
	/// These lists also size the arrays GetData fills and supply defaults for entries an older save
	/// lacks.
	/// </summary>
	public StatusFighter[] statusFighter = new StatusFighter[1];
	public StatusWingman[] statusWingman = new StatusWingman[1];
	/// <summary>
	/// Copied into ProjectData on every launch and never saved.
	/// </summary>
	public int[] amountWingmanByLevel = new int[1];
	
	void Awake () {
		Application.targetFrameRate = 60; // Max frame rate.
		// Restores normal game speed whenever this object wakes.
		Time.timeScale = 1;
		
		// "0" is written only by SetFirstData, so its presence marks data that is already set up.
		if (PlayerPrefs.HasKey ("0")) {
			
			ProjectData.connectApp = PlayerPrefs.GetInt ("connectApp");
			// The count is stored back so the next launch continues from it; a first launch stores
			// 1.
			ProjectData.connectApp++;
			PlayerPrefs.SetInt ("connectApp", ProjectData.connectApp);	
		} else {
			// Runs before GetData so that every key GetData reads already exists.
			SetFirstData ();
			
			ProjectData.connectApp = 1;
			PlayerPrefs.SetInt ("connectApp", 1);	
		}

		GetData ();
		
		Debug.Log ("connect app: " + ProjectData.connectApp);
	}
	
	void SetFirstData ()
	{
		// The 16-byte MD5 digest serves as the TripleDES key. GetData derives it the same way, so
		// changing the string in only one place makes stored values undecryptable.
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] secret = md5.ComputeHash(Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));
		
		PlayerPrefs.SetString ("0", "TRUE");
		
		ProjectData.userName = "new_user";
		PlayerPrefs.SetString ("userName", ProjectData.userName);
		
		// This is the enum name of the device language. Only the thirteen names listed are kept,
		// and anything else stores "English". GetData maps the same names to indices.
		string tempLanguage = Application.systemLanguage.ToString ();
		string getLanguage = string.Empty;
		
		switch (tempLanguage) {
			case "English" :
				getLanguage = tempLanguage;
				break;
			case "Korean" :
				getLanguage = tempLanguage;
				break;
			case "ChineseSimplified" :
				getLanguage = tempLanguage;
				break;
			case "ChineseTraditional" :
				getLanguage = tempLanguage;
				break;
			case "Japanese" :
				getLanguage = tempLanguage;
				break;
			case "Spanish" :
				getLanguage = tempLanguage;
				break;
			case "Russian" :
				getLanguage = tempLanguage;
				break;
			case "Portuguese" :
				getLanguage = tempLanguage;
				break;
			case "Turkish" :
				getLanguage = tempLanguage;
				break;
			case "Thai" :
				getLanguage = tempLanguage;
				break;
			case "Vietnamese" :
				getLanguage = tempLanguage;
				break;
			case "German" :
				getLanguage = tempLanguage;
				break;
			case "French" :
				getLanguage = tempLanguage;
				break;
			default :
				getLanguage = "English";
				break;
		}
		
		PlayerPrefs.SetString ("systemLanguage", getLanguage);
		
		// One DateTime.ToBinary value is shared by the countdown, connect and reward timestamps,
		// so they all start from this moment; it is stored as text.
		long tempLong = DateTime.Now.ToBinary();

		SecurityPlayerPrefs.SetString ("scoreSum", "0", secret);
		SecurityPlayerPrefs.SetString ("starSum", "0", secret);
		SecurityPlayerPrefs.SetString ("cashSum", "0", secret);
		
		SecurityPlayerPrefs.SetString ("gemSum", amountGemStart.ToString(), secret);
		SecurityPlayerPrefs.SetString ("fStoneSum", amountFStoneStart.ToString (), secret);
		SecurityPlayerPrefs.SetString ("wStoneSum", amountWStoneStart.ToString (), secret);
		
		// Keys are one-based, so statusFighter1 holds index 0, with the value "level&defensive";
		// GetData splits the same format.
		for (int i = 0; i < statusFighter.Length; i++) {
			string tempKey = "statusFighter" + (i + 1).ToString ();
			string tempValue = statusFighter[i].level.ToString () + "&" + statusFighter[i].defensive.ToString ();
			
			SecurityPlayerPrefs.SetString (tempKey, tempValue, secret);
		}
		
		// Same scheme as the fighters, with level and bulletPower.
		for (int i = 0; i < statusWingman.Length; i++) {
			string tempKey = "statusWingman" + (i + 1).ToString ();
			string tempValue = statusWingman[i].level.ToString () + "&" + statusWingman[i].bulletPower.ToString ();
			
			SecurityPlayerPrefs.SetString (tempKey, tempValue, secret);
		}
		
		PlayerPrefs.SetInt ("wingManSelect", 1);
		PlayerPrefs.SetInt ("fighterSelect", 1);
		
		PlayerPrefs.SetInt ("currentConstellation", 1);
		PlayerPrefs.SetInt ("currentStage", 1);
		
		PlayerPrefs.SetString ("countdownInfinityMode", tempLong.ToString ());
		// countInfinityMode starts at 5, alongside its countdown timestamp.
		PlayerPrefs.SetInt ("countInfinityMode", 5);
		
		SecurityPlayerPrefs.SetString ("highScoreInfinity", "0", secret);
		PlayerPrefs.SetInt ("playTimeInfinity", 0);
		PlayerPrefs.SetString ("dateInfinity", ".");
		
		// Entries ra0 to ra7 hold four '&'-separated fields: type, number, then counters starting
		// at 0 and 1.
		SecurityPlayerPrefs.SetString ("ra0", "ra&0&0&1", secret);
		SecurityPlayerPrefs.SetString ("ra1", "ra&1&0&1", secret);
		SecurityPlayerPrefs.SetString ("ra2", "ra&2&0&1", secret);
		SecurityPlayerPrefs.SetString ("ra3", "ra&3&0&1", secret);
		SecurityPlayerPrefs.SetString ("reinforceFighter", "0", secret);
		
		SecurityPlayerPrefs.SetString ("ra4", "ra&4&0&1", secret);
		SecurityPlayerPrefs.SetString ("reinforceWingman", "0", secret);
		
		SecurityPlayerPrefs.SetString ("ra5", "ra&5&0&1", secret);
		SecurityPlayerPrefs.SetString ("removeEnemies", "0", secret);
		
		SecurityPlayerPrefs.SetString ("ra6", "ra&6&0&1", secret);
		SecurityPlayerPrefs.SetString ("ra7", "ra&7&0&1", secret);
		
		// Entries rr0 to rr5 use the same four-field layout, with both counters starting at 0.
		SecurityPlayerPrefs.SetString ("rr0", "rr&0&0&0", secret);
		SecurityPlayerPrefs.SetString ("rr1", "rr&1&0&0", secret);
		SecurityPlayerPrefs.SetString ("rr2", "rr&2&0&0", secret);
		SecurityPlayerPrefs.SetString ("rr3", "rr&3&0&0", secret);
		SecurityPlayerPrefs.SetString ("rr4", "rr&4&0&0", secret);
		SecurityPlayerPrefs.SetString ("rr5", "rr&5&0&0", secret);
		
		// Entries rc0 to rc13 hold a single "0".
		SecurityPlayerPrefs.SetString ("rc0", "0", secret);
		SecurityPlayerPrefs.SetString ("rc1", "0", secret);
		SecurityPlayerPrefs.SetString ("rc2", "0", secret);
		SecurityPlayerPrefs.SetString ("rc3", "0", secret);
		SecurityPlayerPrefs.SetString ("rc4", "0", secret);
		SecurityPlayerPrefs.SetString ("rc5", "0", secret);
		SecurityPlayerPrefs.SetString ("rc6", "0", secret);
		SecurityPlayerPrefs.SetString ("rc7", "0", secret);
		SecurityPlayerPrefs.SetString ("rc8", "0", secret);
		SecurityPlayerPrefs.SetString ("rc9", "0", secret);
		SecurityPlayerPrefs.SetString ("rc10", "0", secret);
		SecurityPlayerPrefs.SetString ("rc11", "0", secret);
		SecurityPlayerPrefs.SetString ("rc12", "0", secret);
		SecurityPlayerPrefs.SetString ("rc13", "0", secret);
		
		SecurityPlayerPrefs.SetString ("connectTime", tempLong.ToString (), secret);
		SecurityPlayerPrefs.SetString ("connectDay", "1", secret);
		
		SecurityPlayerPrefs.SetString ("dateRandomReward", tempLong.ToString (), secret);
		SecurityPlayerPrefs.SetString ("timeMeteorReward", tempLong.ToString (), secret);
		SecurityPlayerPrefs.SetString ("timeMeteorRewardWithAd", tempLong.ToString (), secret); 
		
		PlayerPrefs.SetInt ("constellationNoForCashMob", 0);
		// Starts at ProjectData.intervalCashMob; GetData reads it back as a 16-bit integer.
		SecurityPlayerPrefs.SetString ("statusForCashMob", ProjectData.intervalCashMob.ToString (), secret);
		PlayerPrefs.SetInt ("stageNoForCashMob", 0);
		
		PlayerPrefs.SetInt ("admobRespawn", 0);
		
		SecurityPlayerPrefs.SetString ("noAds", "0", secret);
		SecurityPlayerPrefs.SetString ("rookiePackage", "0", secret);
		
		PlayerPrefs.SetInt ("optionSound", 1);
		PlayerPrefs.SetInt ("optionAmbientMusic", 1);
		PlayerPrefs.SetInt ("optionBloomLight", 1);
		PlayerPrefs.SetInt ("optionVibration", 1);
		
		PlayerPrefs.SetInt ("tutorialNo", 0);
		
		PlayerPrefs.SetInt ("tempDataInt", 0);
		PlayerPrefs.SetString ("tempDataString", "temp");
		SecurityPlayerPrefs.SetString ("tempDataSecurityString", "temp", secret);
		
		// Flushes the plain writes; each SecurityPlayerPrefs call has already saved its own.
		PlayerPrefs.Save ();
	}
	
	void GetData () {
		MD5 md5 = new MD5CryptoServiceProvider();
		// Same derivation as SetFirstData; any other key would make decryption fail.
		byte[] secret = md5.ComputeHash(Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));
		
		ProjectData.userName = PlayerPrefs.GetString ("userName");
		// Convert turns a null string into 0, so a missing encrypted key loads as zero, while text
		// that is not a number throws.
		ProjectData.scoreSum = System.Convert.ToUInt32 (SecurityPlayerPrefs.GetString ("scoreSum", secret));
		ProjectData.starSum = System.Convert.ToInt32 (SecurityPlayerPrefs.GetString ("starSum", secret));
		ProjectData.cashSum = System.Convert.ToInt32 (SecurityPlayerPrefs.GetString ("cashSum", secret));
		ProjectData.gemSum = System.Convert.ToInt32 (SecurityPlayerPrefs.GetString ("gemSum", secret));
		ProjectData.fStoneSum = System.Convert.ToInt32 (SecurityPlayerPrefs.GetString ("fStoneSum", secret));
		ProjectData.wStoneSum = System.Convert.ToInt32 (SecurityPlayerPrefs.GetString ("wStoneSum", secret));
		
		// Stored cash above 9999999 makes the app quit; the rest of this method still runs after
		// the call.
		if (ProjectData.cashSum > 9999999)
			Application.Quit ();
		
		ProjectData.highScoreInfinity = System.Convert.ToUInt32 (SecurityPlayerPrefs.GetString ("highScoreInfinity", secret));
		ProjectData.playTimeInfinity = PlayerPrefs.GetInt ("playTimeInfinity");
		ProjectData.dateInfinity = PlayerPrefs.GetString ("dateInfinity");
		
		ProjectData.fighterSelect = PlayerPrefs.GetInt ("fighterSelect");
		// Arrays are sized by the inspector lists, not by what was saved, so saved entries beyond
		// that length are ignored.
		ProjectData.fighterLevel = new int[statusFighter.Length];
		ProjectData.fighterDefensive = new int[statusFighter.Length];
		
		for (int i = 0; i < statusFighter.Length; i++) {
			string tempKey = "statusFighter" + (i + 1).ToString ();
			string tempValue = SecurityPlayerPrefs.GetString (tempKey, secret);
			// A fighter added since the save was made starts with its first-launch status.
			if (tempValue == null)
				tempValue = statusFighter[i].level.ToString () + "&" + statusFighter[i].defensive.ToString ();
			
			// Index 0 is the level and index 1 the defensive value; both must fit a 16-bit
			// integer.
			string[] tempArray = tempValue.Split ('&');
			
			ProjectData.fighterLevel[i] = System.Convert.ToInt16 (tempArray[0]);
			ProjectData.fighterDefensive[i] = System.Convert.ToInt16 (tempArray[1]);
		}
		
		ProjectData.wingmanSelect = PlayerPrefs.GetInt ("wingManSelect");
		ProjectData.wingmanLevel = new int[statusWingman.Length];
		ProjectData.wingmanBulletPower = new int[statusWingman.Length];
		
		for (int i = 0; i < statusWingman.Length; i++) {
			string tempKey = "statusWingman" + (i + 1).ToString ();
			string tempValue = SecurityPlayerPrefs.GetString (tempKey, secret);
			// Same fallback as for fighters when the entry is missing.
			if (tempValue == null)
				tempValue = statusWingman[i].level.ToString () + "&" + statusWingman[i].bulletPower.ToString ();
			
			string[] tempArray = tempValue.Split ('&');
			
			ProjectData.wingmanLevel[i] = System.Convert.ToInt16 (tempArray[0]);
			ProjectData.wingmanBulletPower[i] = System.Convert.ToInt16 (tempArray[1]);
		}
		
		// Copied element by element, so ProjectData gets its own array rather than the
		// inspector's.
		ProjectData.amountWingmanByLevel = new int[amountWingmanByLevel.Length];
		for (int i = 0; i < amountWingmanByLevel.Length; i++) {
			ProjectData.amountWingmanByLevel[i] = amountWingmanByLevel[i];
		}
		
		ProjectData.currentConstellation = PlayerPrefs.GetInt ("currentConstellation");
		ProjectData.currentStage = PlayerPrefs.GetInt ("currentStage");
		ProjectData.countInfinityMode = PlayerPrefs.GetInt ("countInfinityMode");
		
		// Missing values load as 0 through the same null handling in Convert.
		ProjectData.reinforceFighter = System.Convert.ToInt16 (SecurityPlayerPrefs.GetString ("reinforceFighter", secret));
		ProjectData.reinforceWingman = System.Convert.ToInt16 (SecurityPlayerPrefs.GetString ("reinforceWingman", secret));
		ProjectData.removeEnemies = System.Convert.ToUInt32 (SecurityPlayerPrefs.GetString ("removeEnemies", secret));
		
		ProjectData.statusCashMob = System.Convert.ToInt16 (SecurityPlayerPrefs.GetString ("statusForCashMob", secret));
		ProjectData.cashMobConstellationNo = PlayerPrefs.GetInt ("constellationNoForCashMob");
		ProjectData.cashMobStageNo = PlayerPrefs.GetInt ("stageNoForCashMob");
		
		ProjectData.admobRespawn = PlayerPrefs.GetInt ("admobRespawn");
		
		ProjectData.noAds = System.Convert.ToInt16 (SecurityPlayerPrefs.GetString ("noAds", secret));
		ProjectData.rookiePackage = System.Convert.ToInt16 (SecurityPlayerPrefs.GetString ("rookiePackage", secret));
		
		ProjectData.optionSound = PlayerPrefs.GetInt ("optionSound");
		// Passes the sound option on right after loading, which needs
		// SoundManager.instanceSoundManager to be set already.
		SoundManager.instanceSoundManager.SendMessage ("SoundPlayOptionCheck", ProjectData.optionSound);
		ProjectData.optionAmbientMusic = PlayerPrefs.GetInt ("optionAmbientMusic");
		ProjectData.optionBloomLight = PlayerPrefs.GetInt ("optionBloomLight");
		ProjectData.optionVibration = PlayerPrefs.GetInt ("optionVibration");
		
		// Without the key, ProjectData.tutorialNo keeps whatever value it already holds.
		if (PlayerPrefs.HasKey ("tutorialNo"))
			ProjectData.tutorialNo = PlayerPrefs.GetInt ("tutorialNo");
		
		ProjectData.optionLanguage = PlayerPrefs.GetString ("systemLanguage");
		// Indices follow the order of the language list in SetFirstData; an unknown or missing
		// name maps to 0, the same as English.
		switch (ProjectData.optionLanguage) {
			case "English" : ProjectData.systemLanguageNo = 0; break;
			case "Korean" : ProjectData.systemLanguageNo = 1; break;
			case "ChineseSimplified" : ProjectData.systemLanguageNo = 2; break;
			case "ChineseTraditional" : ProjectData.systemLanguageNo = 3; break;
			case "Japanese" : ProjectData.systemLanguageNo = 4; break;
			case "Spanish" : ProjectData.systemLanguageNo = 5; break;
			case "Russian" : ProjectData.systemLanguageNo = 6; break;
			case "Portuguese" : ProjectData.systemLanguageNo = 7; break;
			case "Turkish" : ProjectData.systemLanguageNo = 8; break;
			case "Thai" : ProjectData.systemLanguageNo = 9; break;
			case "Vietnamese" : ProjectData.systemLanguageNo = 10; break;
			case "German" : ProjectData.systemLanguageNo = 11; break;
			case "French" : ProjectData.systemLanguageNo = 12; break;
			default : ProjectData.systemLanguageNo = 0; break;
		}
	}
	
	/// <summary>
	/// Clears every key including "0", so after the quit the next Awake treats the device as new.
	/// </summary>
	public void DeletePlayerPrefs () {
		PlayerPrefs.DeleteAll ();
		
		Application.Quit ();
	}
}
