/*
 * Backs up the player's progress to Google Play Games saved games, restores it from there, and
 * wraps Play Games sign-in, achievements and leaderboards around that. A save flattens
 * ProjectData, SecurityPlayerPrefs and the per-stage PlayerPrefs into one '|'-separated string,
 * opens the file "{playerId}_DATA", and commits the string as UTF-8 bytes. A load opens the same
 * file, reads its bytes and splits them back by fixed positions into prefs and ProjectData, then
 * reloads the lobby scene. Because the open, commit and read calls all answer through callbacks,
 * fields such as saveData and checkSavedTime carry state from one step to the next. The waiting
 * popup is shown before each request and closed or marked failed by the final callback, or by a
 * 10-second timeout.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class GPGManager : MonoBehaviour {
	public GameObject stageManager;
	/// <summary>
	/// Text gathered from every step of the flow; Update copies it into showLog each frame.
	/// </summary>
	private string logData = string.Empty;
	public UILabel showLog;
	
	

	public UIButton buttonLoadDataPopupOpen;
	public UILabel labelSavedTime;

	/// <summary>
	/// Last-modified time of the cloud file, stored when the file is opened during a saved-time
	/// check and shown once the read proves the file holds data.
	/// </summary>
	private DateTime savedTimefromCloud;
	/// <summary>
	/// True while a read is only checking the saved time; it makes OnSavedGameDataRead show a
	/// timestamp instead of replacing local data.
	/// </summary>
	private bool checkSavedTime = false;
	
	/// <summary>
	/// Retries left for the saved-time check. Each empty read takes one away and tries again a
	/// second later, so 4 gives at most four checks before "LAST SAVED: NONE".
	/// </summary>
	private int checkStatus = 4;

	private void Update() {
		// Runs every frame, so the label always shows the whole log built up so far.
		showLog.text = logData;
	}
	
	private void Start() {
		// ProjectData.appStart lets Play Games be set up and signed in only once per run, even if
		// this object's scene is loaded again.
		if(ProjectData.appStart == false) {
			ProjectData.appStart = true;
			
			if(CheckLogin() == false) {
				logData += "\nStart GPGS..";
				// Init
				InitiatePlayGames();
				// try to login
				Login();
			}
		}
		else {
			if(CheckLogin()) {
			}
		}
		
		// The notice asking the player to sign in always starts hidden, whichever branch ran
		// above.
		popupNoticeNeedLogin.SetActive(false);
	}

	// initialize
	public void InitiatePlayGames() {
		// EnableSavedGames is needed for PlayGamesPlatform.Instance.SavedGame, which every save,
		// load and delete here goes through.
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
			.EnableSavedGames()
			.Build();
		
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = false; // When enabled, additional logging will be available
		// Activate makes Play Games the Social.Active platform, so Social.localUser and the Social
		// UI calls in this class reach Play Games. Without it, Logout's cast would fail.
		PlayGamesPlatform.Activate();

		logData += "\nInitiate...";
	}

	public void Login() {
		logData += "\nTry login....";
		
		// The callback runs after sign-in finishes, so the code that follows Login does not wait
		// for it. Save and Load wait a fixed two seconds instead.
		Social.localUser.Authenticate((bool _login) => {
			if(_login) {
				logData += "\nlogin Complete";

				// A player still named with the "new_user" default takes the Play Games id as
				// name, and the name is kept in PlayerPrefs for later runs.
				if(ProjectData.userName == "new_user") {
					string playerId = Social.localUser.id;
					ProjectData.userName = playerId;
					PlayerPrefs.SetString("userName", playerId);
				}
			}
			else {
				logData += "\nlogin Fail";
			}
		});
	}
	
	public bool CheckLogin() {
		return Social.localUser.authenticated;
	}
	
	public void Logout() {
		if(Social.localUser.authenticated) {
			((PlayGamesPlatform) Social.Active).SignOut();
		}
	}

	private void CheckSavedTime() {
		// Once checkStatus reaches 0, a retry that is already scheduled does nothing. This is how
		// both a found save and the last empty retry end the loop.
		if(checkStatus > 0) {
			checkSavedTime = true;
			// The load button stays off while the check runs, and is turned back on when a
			// timestamp is found or a request fails.
			buttonLoadDataPopupOpen.isEnabled = false;
		
			string id = Social.localUser.id;
			// The same "{id}_DATA" name is built for save, load, check and delete, so they all
			// work on one file per player. For example, an id "p1" gives "p1_DATA".
			string fileName = string.Format("{0}_DATA", id);
		
			OpenSavedGame(fileName, false);
		}
	}
	
	public void SaveToCloud() {
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			stageManager.SendMessage("NetworkNotReachable", SendMessageOptions.DontRequireReceiver);
			return;
		}

		// The string is built right away from the current local state, before the coroutine waits
		// for any sign-in.
		string data = GetLocalData();
		StartCoroutine(Save(data));

		// The old timestamp is cleared. It is filled again by the saved-time check that starts
		// after a successful write.
		labelSavedTime.text = "-";

		StartWaiting(true);
	}
	
	public void LoadFromCloud() {
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			stageManager.SendMessage("NetworkNotReachable", SendMessageOptions.DontRequireReceiver);
			return;
		}

		StartCoroutine(Load());
		// The warning popup that asked for confirmation is closed while the load runs.
		popupWarning.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);

		StartWaiting(false);
	}
	
	
	// SAVE
	private bool onSaving = false;
	private string saveData = string.Empty;
	/// <summary>
	/// Starts the save chain: open, then OnSavedGameOpenedToSave, then SaveGame, then
	/// OnSavedGameWritten.
	/// </summary>
	private IEnumerator Save(string _data) {
		logData += "\ntry Save data...";
		// One sign-in try: a save without it is refused, and the failure shows.
		if(!CheckLogin()) {
			Login();
			yield return new WaitForSeconds(2.0f);
		}

		onSaving = true;

		string id = Social.localUser.id;
		string fileName = string.Format("{0}_DATA", id);

		// The open callback only gets the file's metadata, so the string to write is held here
		// until that callback runs.
		saveData = _data;
		OpenSavedGame(fileName, true);
	}

	/// <summary>
	/// One entry point for opening the file. _saved chooses which callback gets the opened
	/// metadata, the one that writes or the one that reads. With UseMostRecentlySaved, a conflict
	/// between versions is settled by the open call itself.
	/// </summary>
	private void OpenSavedGame(string _fileName, bool _saved) {
		ISavedGameClient savedGameClient = GooglePlayGames.PlayGamesPlatform.Instance.SavedGame;

		
		if(_saved) {
			logData += "\nSave Start";
			
			savedGameClient.OpenWithAutomaticConflictResolution(_fileName, GooglePlayGames.BasicApi.DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseMostRecentlySaved, OnSavedGameOpenedToSave);
		}
		else {
			logData += "\nLoad Start";
			
			savedGameClient.OpenWithAutomaticConflictResolution(_fileName, GooglePlayGames.BasicApi.DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseMostRecentlySaved, OnSavedGameOpenedToRead);
		}
	}

	private void OnSavedGameOpenedToSave(SavedGameRequestStatus _status, ISavedGameMetadata _data) {
		if(_status == SavedGameRequestStatus.Success) {
			// The bytes are UTF-8. GetLocalData builds the string from numbers, pipes, ampersands
			// and the stored pref values.
			byte[] myData = Encoding.UTF8.GetBytes(string.Format(saveData));

			// The played-time field gets the current time of day, so a save made at 14:30 records
			// 14 h 30 min.
			SaveGame(_data, myData, DateTime.Now.TimeOfDay);
		}
		else {
			logData += "\nFail Save ============ ";
			StopWaiting(false);
		}
	}

	/// <summary>
	/// Commits the bytes with a description that holds the local time. The result arrives in
	/// OnSavedGameWritten.
	/// </summary>
	private void SaveGame(ISavedGameMetadata _data, byte[] _byte, TimeSpan _playTime) {
		logData += "\nSave Game";
		
		ISavedGameClient savedGameClient = GooglePlayGames.PlayGamesPlatform.Instance.SavedGame;
		SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
		builder = builder.WithUpdatedPlayedTime(_playTime).WithUpdatedDescription("Saved at "+ DateTime.Now);

		SavedGameMetadataUpdate updatedMetadata = builder.Build();
		
		savedGameClient.CommitUpdate(_data, updatedMetadata, _byte, OnSavedGameWritten);
	}

	private void OnSavedGameWritten(SavedGameRequestStatus _status, ISavedGameMetadata _data) {
		logData += "\nWritten.... ";
		
		// The saving flag is cleared whatever the outcome, before the status is checked.
		onSaving = false;
		if(_status == SavedGameRequestStatus.Success) {
			popupWaiting.transform.Find("successCloud").gameObject.SetActive(true);
			SoundManager.instanceSoundManager.SendMessage("UiSoundReward", "meteor");
			
			// A new countdown of four tries and a 0.3-second delay start the check that reads back
			// the file just written and shows its timestamp.
			checkStatus = 4;
			Invoke("CheckSavedTime", 0.3f);

			ClosePopupWarning();
			
			StopWaiting(true);
			
			logData += "\nSave Complete !! ============== !!";
		}
		else {
			StopWaiting(false);
			
			logData += "\nSave Fail !! ================== !!";
		}
	}

	// LOAD
	private bool onLoading = false;
	/// <summary>
	/// Starts the load chain: open, then OnSavedGameOpenedToRead, then LoadGameData, then
	/// OnSavedGameDataRead, then ReplaceLocalData and the scene reload.
	/// </summary>
	private IEnumerator Load() {
		logData += "\nLoad Start  ";
		onLoading = true;
		// One sign-in try: a load without it is refused, and the failure shows.
		if(!CheckLogin()) {
			Login();
			yield return new WaitForSeconds(2.0f);
		}
		
		logData += "\ntry to load...... ";

		string id = Social.localUser.id;
		string fileName = string.Format("{0}_DATA", id);

		OpenSavedGame(fileName, false);
	}

	private void OnSavedGameOpenedToRead(SavedGameRequestStatus _status, ISavedGameMetadata _data) {
		logData += "\nOpen Read";
		
		if(_status == SavedGameRequestStatus.Success) {
			LoadGameData(_data);
			
			if(checkSavedTime) {
				// Only the saved-time check needs the timestamp. It is stored before the
				// asynchronous read returns, so the data callback can already use it.
				savedTimefromCloud = _data.LastModifiedTimestamp;
			}
		}
		else {
			StopWaiting(false);
			logData += "\nFail load - 1 ";
			// A failed check of the saved time leaves loading to the player.
			checkSavedTime = false;
			buttonLoadDataPopupOpen.isEnabled = true;
		}
	}

	/// <summary>
	/// Reads the whole file's bytes. The result arrives in OnSavedGameDataRead, which serves both
	/// the load and the saved-time check.
	/// </summary>
	private void LoadGameData(ISavedGameMetadata _data) {
		logData += "\nLoad Data";
		ISavedGameClient savedGameClient = GooglePlayGames.PlayGamesPlatform.Instance.SavedGame;
		
		savedGameClient.ReadBinaryData(_data, OnSavedGameDataRead);
	}

	private void OnSavedGameDataRead(SavedGameRequestStatus _status, byte[] _byte) {
		logData += "\nDisplay Load Data";
		// A failed read may hand over no array at all.
		int byteLength = _byte != null ? _byte.Length : 0;
		logData += "\nLength: "+ byteLength.ToString();

		if(_status == SavedGameRequestStatus.Success) {
			// A full load replaces local data only when the file holds at least one byte. An empty
			// file counts as a failed load.
			if(!checkSavedTime) {
				if(byteLength > 0) {
					string myDataString = Encoding.Default.GetString(_byte);
					
					ReplaceLocalData(myDataString);
					logData += "\nLoad Data : Success!!";
					
					//Control Popup UI
					popupWaiting.transform.Find("successCloud").gameObject.SetActive(true);
					//Audio
					SoundManager.instanceSoundManager.SendMessage("UiSoundReward", "meteor");
					
					StopWaiting(true);
	
					// The 0.4-second delay leaves time for the success popup and sound before the
					// lobby scene is reloaded with the restored prefs.
					Invoke("ReloadScene", 0.4f);
				}
				else {
					StopWaiting(false);
					logData += "\nLoad Fail ================= ";
				}
			}
			else {
				if(byteLength > 0) {
					// The read proved the file is not empty, so the stored modified time is shown
					// in local time, and the retry loop is ended and unscheduled.
					labelSavedTime.text = "LAST SAVED: "+ savedTimefromCloud.ToLocalTime().ToString();

					checkStatus = 0;
					checkSavedTime = false;
					CancelInvoke("CheckSavedTime");
					buttonLoadDataPopupOpen.isEnabled = true;
				}
				else {
					// An empty file during the check costs one retry, and the label shows what is
					// left. From 4, the labels read "CHECKING....3", then 2, then 1, then "LAST
					// SAVED: NONE".
					checkStatus--;
					
					labelSavedTime.text = "CHECKING...."+ checkStatus.ToString();
					// This is scheduled even on the last empty read. CheckSavedTime then finds
					// checkStatus at 0 and does nothing.
					Invoke("CheckSavedTime", 1.0f);
					
					if(checkStatus < 1) {
						labelSavedTime.text = "LAST SAVED: NONE";
						checkSavedTime = false;
					}
				}
			}
			
			onLoading = false;
		}
		else {
			StopWaiting(false);
			logData += "\nLoad Fail ================= ";
			checkSavedTime = false;
			buttonLoadDataPopupOpen.isEnabled = true;
		}
	}

	/// <summary>
	/// The field order here sets the fixed indexes that ReplaceLocalData reads after splitting on
	/// '|'. Changing, adding or removing a field means shifting those indexes too.
	/// </summary>
	private string GetLocalData() {
		MD5 md5Hash = new MD5CryptoServiceProvider();
		// A 16-byte MD5 digest of a fixed string, used as the key for every SecurityPlayerPrefs
		// read and write. ReplaceLocalData derives the same bytes, so values it writes can be read
		// back here.
		byte[] hashthis = md5Hash.ComputeHash(Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));

		string myData = string.Empty;
		myData += ProjectData.optionSound.ToString();
		myData += "&";
		myData += ProjectData.optionAmbientMusic.ToString();
		myData += "&";
		myData += ProjectData.optionBloomLight.ToString();
		myData += "&";
		myData += ProjectData.optionVibration.ToString();
		myData += "&";
		myData += ProjectData.optionLanguage;
		
		myData += "|";
		// Index 1. Index 2 is a fixed "0" placeholder that keeps the later positions in place.
		myData += ProjectData.tutorialNo.ToString();
		
		myData += "|";
		myData += "0";
		
		myData += "|";
		// Index 3 holds seven '&'-joined values, from the score sum to noAds. Indexes 4 and 5
		// follow with rookiePackage and another "0".
		myData += ProjectData.scoreSum.ToString();
		myData += "&";
		myData += ProjectData.starSum.ToString();
		myData += "&";
		myData += ProjectData.cashSum.ToString();
		myData += "&";
		myData += ProjectData.gemSum.ToString();
		myData += "&";
		myData += ProjectData.fStoneSum.ToString();
		myData += "&";
		myData += ProjectData.wStoneSum.ToString();
		myData += "&";
		myData += ProjectData.noAds.ToString();
		
		myData += "|";
		myData += ProjectData.rookiePackage.ToString();
		
		myData += "|";
		myData += "0";
		
		myData += "|"; // infinity
		// Index 6 holds the infinity high score, play time and date, joined by '&'. The "0|0"
		// after it fills indexes 7 and 8.
		myData += ProjectData.highScoreInfinity.ToString();
		myData += "&";
		myData += ProjectData.playTimeInfinity.ToString();
		myData += "&";
		myData += ProjectData.dateInfinity.ToString();
		
		myData += "|";
		myData += "0|0";
		
		myData += "|";
		// Index 9. The fighter entries that follow take indexes 10 to 39.
		myData += ProjectData.fighterSelect.ToString();
		
		myData += "|";
		// Always writes exactly 30 entries. Fighters the array lacks are padded with "-2&0", so
		// the wingman block starts at index 40 whatever the fighter count.
		for(int i = 0; i < 30; i++) {
			if(i < ProjectData.fighterLevel.Length) {
				myData += ProjectData.fighterLevel[i].ToString();
				myData += "&";
				myData += ProjectData.fighterDefensive[i].ToString();
				myData += "|";
			}
			else {
				myData += "-2&0";
				myData += "|";
			}
		}
		
		// Index 40. The 30 wingman entries, padded with "-2&1", take indexes 41 to 70.
		myData += ProjectData.wingmanSelect.ToString();
		myData += "|";
		for(int i = 0; i < 30; i++) {
			if(i < ProjectData.wingmanLevel.Length) {
				myData += ProjectData.wingmanLevel[i].ToString();
				myData += "&";
				myData += ProjectData.wingmanBulletPower[i].ToString();
				myData += "|";
			}
			else {
				myData += "-2&1";
				myData += "|";
			}
		}
		
		// Code Reward System
		myData += SecurityPlayerPrefs.GetString("ra0", hashthis);
		myData += "|";
		myData += SecurityPlayerPrefs.GetString("ra1", hashthis);
		myData += "|";
		myData += SecurityPlayerPrefs.GetString("ra2", hashthis);
		myData += "|";
		myData += SecurityPlayerPrefs.GetString("ra3", hashthis);
		myData += "|";
		myData += SecurityPlayerPrefs.GetString("reinforceFighter", hashthis);
		myData += "|";
		myData += SecurityPlayerPrefs.GetString("ra4", hashthis);
		myData += "|";
		myData += SecurityPlayerPrefs.GetString("reinforceWingman", hashthis);
		myData += "|";
		myData += SecurityPlayerPrefs.GetString("ra5", hashthis);
		myData += "|";
		myData += SecurityPlayerPrefs.GetString("removeEnemies", hashthis);
		myData += "|";
		myData += SecurityPlayerPrefs.GetString("ra6", hashthis);
		myData += "|";
		myData += SecurityPlayerPrefs.GetString("ra7", hashthis);
		
		myData += "|";
		myData += SecurityPlayerPrefs.GetString("rr0", hashthis);
		myData += "|";
		myData += SecurityPlayerPrefs.GetString("rr1", hashthis);
		myData += "|";
		myData += SecurityPlayerPrefs.GetString("rr2", hashthis);
		myData += "|";
		myData += SecurityPlayerPrefs.GetString("rr3", hashthis);
		myData += "|";
		myData += SecurityPlayerPrefs.GetString("rr4", hashthis);
		myData += "|";
		myData += SecurityPlayerPrefs.GetString("rr5", hashthis);
		
		myData += "|";
		// All fourteen rc values share index 88, joined by '&'.
		myData += SecurityPlayerPrefs.GetString("rc0", hashthis);
		myData += "&";
		myData += SecurityPlayerPrefs.GetString("rc1", hashthis);
		myData += "&";
		myData += SecurityPlayerPrefs.GetString("rc2", hashthis);
		myData += "&";
		myData += SecurityPlayerPrefs.GetString("rc3", hashthis);
		myData += "&";
		myData += SecurityPlayerPrefs.GetString("rc4", hashthis);
		myData += "&";
		myData += SecurityPlayerPrefs.GetString("rc5", hashthis);
		myData += "&";
		myData += SecurityPlayerPrefs.GetString("rc6", hashthis);
		myData += "&";
		myData += SecurityPlayerPrefs.GetString("rc7", hashthis);
		myData += "&";
		myData += SecurityPlayerPrefs.GetString("rc8", hashthis);
		myData += "&";
		myData += SecurityPlayerPrefs.GetString("rc9", hashthis);
		myData += "&";
		myData += SecurityPlayerPrefs.GetString("rc10", hashthis);
		myData += "&";
		myData += SecurityPlayerPrefs.GetString("rc11", hashthis);
		myData += "&";
		myData += SecurityPlayerPrefs.GetString("rc12", hashthis);
		myData += "&";
		myData += SecurityPlayerPrefs.GetString("rc13", hashthis);
		
		myData += "|";
		// Six placeholders fill indexes 89 to 94.
		myData += "0|0|0|0|0|0";
		
		myData += "|";
		// Index 95, with currentStage at 96. The "0|0|0" after them fills indexes 97 to 99.
		myData += ProjectData.currentConstellation.ToString();
		
		myData += "|";
		myData += ProjectData.currentStage.ToString();
		
		myData += "|";
		myData += "0|0|0";
		
		// get Play Score code
		myData += "|";
		// Stage records start at index 100. Only the keys that exist are written, each as
		// "key%value|", so the string ends with '|' and its last split element is empty.
		for(int constellation = 0; constellation < stageManager.GetComponent<StageManager>().consteletion.Length; constellation++) {
			for(int stage = 0; stage < stageManager.GetComponent<StageManager>().consteletion[constellation].amountStage; stage++) {
				// Keys are 1-based, so constellation 0, stage 2 becomes "STAGE 1-3".
				string tryKey = "STAGE "+ (constellation + 1).ToString() +"-"+ (stage + 1).ToString();
				if(PlayerPrefs.HasKey(tryKey)) {
					myData += tryKey +"%"+ PlayerPrefs.GetString(tryKey);
					myData += "|";
				}
			}
		}
		
		return myData;
	}
	
	/// <summary>
	/// Undoes GetLocalData by fixed index and writes each value to both ProjectData and prefs. A
	/// value that Convert cannot parse, or a missing index, throws and stops the restore, leaving
	/// the fields already written in place.
	/// </summary>
	private void ReplaceLocalData(string cloudData) {
		MD5 md5Hash = new MD5CryptoServiceProvider();
		byte[] hashthis = md5Hash.ComputeHash(Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));
		
		string[] dataSum = cloudData.Split(char.Parse("|"));
		
		// set Option , Property and Infinity
		{
			logData += "\nSave option, property, infinity..";
			string[] optionSum = dataSum[0].Split(char.Parse("&"));
			ProjectData.optionSound = Convert.ToInt16(optionSum[0]);
			ProjectData.optionAmbientMusic = Convert.ToInt16(optionSum[1]);
			ProjectData.optionBloomLight = Convert.ToInt16(optionSum[2]);
			ProjectData.optionVibration = Convert.ToInt16(optionSum[3]);
			ProjectData.optionLanguage = optionSum[4];
			
			PlayerPrefs.SetInt("optionSound", ProjectData.optionSound);
			PlayerPrefs.SetInt("optionAmbientMusic", ProjectData.optionAmbientMusic);
			PlayerPrefs.SetInt("optionBloomLight", ProjectData.optionBloomLight);
			PlayerPrefs.SetInt("optionVibration", ProjectData.optionVibration);
			PlayerPrefs.SetString("systemLanguage", ProjectData.optionLanguage);
		
			// Indexes 2, 5, 7 and 8 are placeholders and are skipped.
			ProjectData.tutorialNo = Convert.ToInt16(dataSum[1]);
			PlayerPrefs.SetInt("tutorialNo", ProjectData.tutorialNo);
			
			string[] propertySum = dataSum[3].Split(char.Parse("&"));
			ProjectData.scoreSum = Convert.ToUInt32(propertySum[0]);
			ProjectData.starSum = Convert.ToInt32(propertySum[1]);
			ProjectData.cashSum = Convert.ToInt32(propertySum[2]);
			ProjectData.gemSum = Convert.ToInt32(propertySum[3]);
			ProjectData.fStoneSum = Convert.ToInt32(propertySum[4]);
			ProjectData.wStoneSum = Convert.ToInt32(propertySum[5]);
			ProjectData.noAds = Convert.ToInt16(propertySum[6]);
			
			// The raw strings are stored, not the converted numbers, so the prefs keep exactly the
			// text that came from the cloud.
			SecurityPlayerPrefs.SetString("scoreSum", propertySum[0], hashthis);
			SecurityPlayerPrefs.SetString("starSum", propertySum[1], hashthis);
			SecurityPlayerPrefs.SetString("cashSum", propertySum[2], hashthis);
			SecurityPlayerPrefs.SetString("gemSum", propertySum[3], hashthis);
			SecurityPlayerPrefs.SetString("fStoneSum", propertySum[4], hashthis);
			SecurityPlayerPrefs.SetString("wStoneSum", propertySum[5], hashthis);
			SecurityPlayerPrefs.SetString("noAds", propertySum[6], hashthis);
			
			ProjectData.rookiePackage = Convert.ToInt16(dataSum[4]);
			SecurityPlayerPrefs.SetString("rookiePackage", dataSum[4], hashthis);
			
			string[] infinitySum = dataSum[6].Split(char.Parse("&"));
			ProjectData.highScoreInfinity = Convert.ToUInt32(infinitySum[0]);
			ProjectData.playTimeInfinity = Convert.ToInt32(infinitySum[1]);
			ProjectData.dateInfinity = infinitySum[2];
			
			SecurityPlayerPrefs.SetString("highScoreInfinity", infinitySum[0], hashthis);
			PlayerPrefs.SetInt("playTimeInfinity", ProjectData.playTimeInfinity);
			PlayerPrefs.SetString("dateInfinity", ProjectData.dateInfinity);
		}
		
		// Set Fighter and Wingman
		{
			logData += "\nSave Fighter, Wingman...";
			ProjectData.fighterSelect = Convert.ToInt16(dataSum[9]);
			PlayerPrefs.SetInt("fighterSelect", ProjectData.fighterSelect);
			// Reads one entry per fighter the local array holds, starting at index 10. Up to 30
			// fighters fit in the fixed block the save writes.
			for(int i = 0; i < ProjectData.fighterLevel.Length; i++) {
				string[] statusFighter = dataSum[i + 10].Split(char.Parse("&"));
				ProjectData.fighterLevel[i] = Convert.ToInt16(statusFighter[0]);
				ProjectData.fighterDefensive[i] = Convert.ToInt16(statusFighter[1]);
				string keyFighter = "statusFighter"+ (i + 1).ToString();
				string valueFighter = statusFighter[0] +"&"+ statusFighter[1];
				SecurityPlayerPrefs.SetString(keyFighter, valueFighter, hashthis);
			}
			
			// Index 40 comes right after the 30 fighter slots.
			ProjectData.wingmanSelect = Convert.ToInt16(dataSum[40]);
			PlayerPrefs.SetInt("wingManSelect", ProjectData.wingmanSelect);
			for(int i = 0; i < ProjectData.wingmanLevel.Length; i++) {
				string[] statusWingman = dataSum[i + 41].Split(char.Parse("&"));
				ProjectData.wingmanLevel[i] = Convert.ToInt16(statusWingman[0]);
				ProjectData.wingmanBulletPower[i] = Convert.ToInt16(statusWingman[1]);
				string keyWingman = "statusWingman"+ (i + 1).ToString();
				string valueWingman = statusWingman[0] +"&"+ statusWingman[1];
				SecurityPlayerPrefs.SetString(keyWingman, valueWingman, hashthis);
			}
		}	
	
		// Save Reward
		{
			logData += "\nSave reward...";
			
			// Indexes 71 to 87 hold single values, in the same order GetLocalData writes them.
			SecurityPlayerPrefs.SetString("ra0", dataSum[71], hashthis);
			SecurityPlayerPrefs.SetString("ra1", dataSum[72], hashthis);
			SecurityPlayerPrefs.SetString("ra2", dataSum[73], hashthis);
			SecurityPlayerPrefs.SetString("ra3", dataSum[74], hashthis);
			SecurityPlayerPrefs.SetString("reinforceFighter", dataSum[75], hashthis);
			SecurityPlayerPrefs.SetString("ra4", dataSum[76], hashthis);
			SecurityPlayerPrefs.SetString("reinforceWingman", dataSum[77], hashthis);
			SecurityPlayerPrefs.SetString("ra5", dataSum[78], hashthis);
			SecurityPlayerPrefs.SetString("removeEnemies", dataSum[79], hashthis);
			SecurityPlayerPrefs.SetString("ra6", dataSum[80], hashthis);
			SecurityPlayerPrefs.SetString("ra7", dataSum[81], hashthis);
			SecurityPlayerPrefs.SetString("rr0", dataSum[82], hashthis);
			SecurityPlayerPrefs.SetString("rr1", dataSum[83], hashthis);
			SecurityPlayerPrefs.SetString("rr2", dataSum[84], hashthis);
			SecurityPlayerPrefs.SetString("rr3", dataSum[85], hashthis);
			SecurityPlayerPrefs.SetString("rr4", dataSum[86], hashthis);
			SecurityPlayerPrefs.SetString("rr5", dataSum[87], hashthis);
			
			// Index 88 is split on '&' into the fourteen rc values.
			string[] recordSum = dataSum[88].Split(char.Parse("&"));
			SecurityPlayerPrefs.SetString("rc0", recordSum[0], hashthis);
			SecurityPlayerPrefs.SetString("rc1", recordSum[1], hashthis);
			SecurityPlayerPrefs.SetString("rc2", recordSum[2], hashthis);
			SecurityPlayerPrefs.SetString("rc3", recordSum[3], hashthis);
			SecurityPlayerPrefs.SetString("rc4", recordSum[4], hashthis);
			SecurityPlayerPrefs.SetString("rc5", recordSum[5], hashthis);
			SecurityPlayerPrefs.SetString("rc6", recordSum[6], hashthis);
			SecurityPlayerPrefs.SetString("rc7", recordSum[7], hashthis);
			SecurityPlayerPrefs.SetString("rc8", recordSum[8], hashthis);
			SecurityPlayerPrefs.SetString("rc9", recordSum[9], hashthis);
			SecurityPlayerPrefs.SetString("rc10", recordSum[10], hashthis);
			SecurityPlayerPrefs.SetString("rc11", recordSum[11], hashthis);
			SecurityPlayerPrefs.SetString("rc12", recordSum[12], hashthis);
			SecurityPlayerPrefs.SetString("rc13", recordSum[13], hashthis);
		}
		
		// Set current Constellation, Stage
		{
			logData += "\nSave current Constelleation.. Stage..";
			// Indexes 95 and 96. The placeholders at 89 to 94 and 97 to 99 are skipped.
			ProjectData.currentConstellation = Convert.ToInt16(dataSum[95]);
			ProjectData.currentStage = Convert.ToInt16(dataSum[96]);
			PlayerPrefs.SetInt("currentConstellation", ProjectData.currentConstellation);
			PlayerPrefs.SetInt("currentStage", ProjectData.currentStage);
		}
		
		logData += "\nSave >> Start stage...."+ "100~ "+ dataSum.Length.ToString();
		
		// Every known stage key is deleted first, so stages missing from the cloud data do not
		// stay behind locally.
		for(int constellation = 0; constellation < stageManager.GetComponent<StageManager>().consteletion.Length; constellation++) {
			
			for(int stage = 0; stage < stageManager.GetComponent<StageManager>().consteletion[constellation].amountStage; stage++) {
				string findKey = "STAGE "+ (constellation + 1).ToString() +"-"+ (stage + 1).ToString();
				
				if(PlayerPrefs.HasKey(findKey)) {
					PlayerPrefs.DeleteKey(findKey);
				}
			}		
		}
		
		// Stage entries run from index 100 until an element does not split into exactly key and
		// value. The empty element after the trailing '|' ends the loop, and so does index 100
		// when no stage was saved.
		for(int i = 100; i < dataSum.Length; i++) {
			string[] stageSum = dataSum[i].Split(char.Parse("%"));
			
			if(stageSum.Length == 2) {
				PlayerPrefs.SetString(stageSum[0], stageSum[1]);
			}
			else {
				logData += "\nSave >> Finish!!!! ";
				return;
			}
		}
	}

	// DELETE
	public void DeleteCloudData() {
		if(CheckLogin()) {
			string id = Social.localUser.id;
			string fileName = string.Format("{0}_DATA", id);
			
			DeleteSavedGame(fileName);
		}
	}
	
	/// <summary>
	/// Opens the player's file first, because Delete needs the metadata that a successful open
	/// hands to the callback.
	/// </summary>
	private void DeleteSavedGame(string filename) {
		ISavedGameClient savedGameClient = GooglePlayGames.PlayGamesPlatform.Instance.SavedGame;
		savedGameClient.OpenWithAutomaticConflictResolution(filename, GooglePlayGames.BasicApi.DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseMostRecentlySaved, OnDeleteSavedGame);
	}
	
	
	public void OnDeleteSavedGame(SavedGameRequestStatus status, ISavedGameMetadata game) {
		ISavedGameClient savedGameClient = GooglePlayGames.PlayGamesPlatform.Instance.SavedGame;
		if(status == SavedGameRequestStatus.Success) {
			// A failed open, like a delete with no one signed in, leaves the cloud file in place
			// without any message.
			savedGameClient.Delete(game);
		}
		else {
		}
	}
	
	private void ReloadScene() {
		Application.LoadLevel("2_Lobby");
	}
	
	// UI SUB
	public GameObject popupWarning;
	public GameObject popupWaiting;	
	
	/// <summary>
	/// Returns both popups to their starting state: no icon, no failure mark, progress visible, and
	/// both hidden.
	/// </summary>
	private void ResetSubPopup() {
		popupWarning.SetActive(false);
		popupWaiting.transform.Find("iconSave").gameObject.SetActive(false);
		popupWaiting.transform.Find("iconLoad").gameObject.SetActive(false);
		popupWaiting.transform.Find("failedCloud").gameObject.SetActive(false);
		popupWaiting.transform.Find("progress").gameObject.SetActive(true);
		
		popupWaiting.SetActive(false);
	}
	
	public void OpenPopupWarningSave() {
		popupWarning.SetActive(true);
		// One warning popup serves both actions. Only the button for the chosen action is shown.
		popupWarning.transform.Find("buttonSaveData").gameObject.SetActive(true);
		popupWarning.transform.Find("buttonLoadData").gameObject.SetActive(false);
		popupWarning.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundPurchase", "lack");
	}
	
	public void OpenPopupWarningLoad() {
		popupWarning.SetActive(true);
		popupWarning.transform.Find("buttonSaveData").gameObject.SetActive(false);
		popupWarning.transform.Find("buttonLoadData").gameObject.SetActive(true);
		popupWarning.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);

		SoundManager.instanceSoundManager.SendMessage("UiSoundPurchase", "lack");	
	}
	
	public void ClosePopupWarning() {
		popupWarning.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
	}
	
	
	/// <summary>
	/// _save chooses the save or the load icon. Any earlier failure mark is cleared first, so a
	/// retry starts looking like a fresh request.
	/// </summary>
	private void StartWaiting(bool _save) {
		popupWaiting.SetActive(true);
		
		popupWaiting.transform.Find("failedCloud").gameObject.SetActive(false);
		popupWaiting.transform.Find("progress").gameObject.SetActive(true);
	
		popupWaiting.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
		if(_save) {
			popupWaiting.transform.Find("iconSave").gameObject.SetActive(true);
			popupWaiting.transform.Find("iconLoad").gameObject.SetActive(false);
		}
		else {
			popupWaiting.transform.Find("iconSave").gameObject.SetActive(false);
			popupWaiting.transform.Find("iconLoad").gameObject.SetActive(true);
		}
		
		// Whether this timeout marks a failure depends on whether popupWaiting is still active
		// after ten seconds.
		Invoke("CheckProgress", 10.0f);
	}
	
	private void CheckProgress() {
		if(popupWaiting.activeSelf) {
			StopWaiting(false);
		}
	}

	private void StopWaiting(bool _status) {
		// A success tweens the popup closed. A failure keeps it open, swaps the progress indicator
		// for the failure mark, and leaves closing to ClosePopupWaiting.
		if(_status) {
			popupWaiting.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
			
			SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "yes");
		}
		else {
			popupWaiting.transform.Find("failedCloud").gameObject.SetActive(true);
			popupWaiting.transform.Find("progress").gameObject.SetActive(false);
			
			SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl", "failed");
		}
	}
	
	public void ClosePopupWaiting() {
		popupWaiting.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
	}
	
	public void ShowAchievementUI() {
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			stageManager.SendMessage("NetworkNotReachable", SendMessageOptions.DontRequireReceiver);
			return;
		}
		
		// When the player is not signed in, sign-in is tried first and the achievement UI opens
		// only if it succeeds. A failed sign-in shows nothing.
		if(!Social.localUser.authenticated) {
			Social.localUser.Authenticate((bool success) => {
				// handle success or failure
				if(success) {
					Social.ShowAchievementsUI();
				}
			});
			return;
		}
		
		Social.ShowAchievementsUI();
	}
	
	public void UnlockAchievement(int numAchievement) {
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			return;
		}
		
		if(!Social.localUser.authenticated) {
			return;
		}
		
		// The thresholds add up: 7 reports the first three achievements, and 13 or more reports
		// all five. Anything below 3 reports none.
		if(numAchievement >= 3) {
			if(numAchievement >= 3) {
				PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_1", 200.0f, null);
			}

			if(numAchievement >= 5) {
				PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_2", 200.0f, null);
			}
			
			if(numAchievement >= 7) {
				PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_3", 200.0f, null);
			}
			
			if(numAchievement >= 10) {
				PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_4", 200.0f, null);
			}
			
			if(numAchievement >= 13) {
				PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_5", 200.0f, null);
			}
		}
	}
	
	public void ShowLeaderboardUI() {
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			stageManager.SendMessage("NetworkNotReachable", SendMessageOptions.DontRequireReceiver);
			return;
		}
		
		if(!Social.localUser.authenticated) {
			Social.localUser.Authenticate((bool success) => {
				// handle success or failure
				if(success) {
					Social.ShowLeaderboardUI();
				}
			});
			return;
		}
		
		// Signed-in players go through PlayGamesPlatform.Instance, while the path after a fresh
		// sign-in uses Social.ShowLeaderboardUI.
		PlayGamesPlatform.Instance.ShowLeaderboardUI();
	}	

	// Report Score
	private bool leaerboardTypeInfinity = false;
	
	public void SelectLeaderBoardHighScore() {
		leaerboardTypeInfinity = false;
	}
	
	public void SelectLeaderBoardInfinity() {
		leaerboardTypeInfinity = true;
	}
	
	private int scoreType;
	
	private void ReportAllScore(int n) {
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			return;
		}
		
		if(!Social.localUser.authenticated) {
			return;
		}
		
		// The score kind is kept in a field for the delayed call. Two calls within a second both
		// report whichever kind was stored last.
		scoreType = n;
		Invoke("DoReportScore", 1.0f);
	}
	
	private void DoReportScore() {
		// Cases 1 and 2 both report the score sum. Case 3 and any other value report nothing.
		switch(scoreType) {
			case 0: // all
				ReportHiScore(ProjectData.scoreSum);
				ReportInfinityHiScore(ProjectData.highScoreInfinity);
				break;
			
			case 1: // high score
				ReportHiScore(ProjectData.scoreSum);
				break;
			
			case 2: // star
				ReportHiScore(ProjectData.scoreSum);
				break;
				
			case 4: // infinity
				ReportInfinityHiScore(ProjectData.highScoreInfinity);
				break;
		}
	}
	
	
	// Report score

	public void ReportHiScore(uint score) {
		// Posts to the high-score board. The result of the callback is not acted on in either
		// branch.
		PlayGamesPlatform.Instance.ReportScore(score, "LEADERBOARD_ID_PLACEHOLDER_HIGHSCORE", (bool success) => {
			if(success) {
				
			}
			else {
				
			}
		});
	}
	
	public void ReportInfinityHiScore(uint score) {
		// Posts to the infinity-mode board, again with no action taken on the result.
		PlayGamesPlatform.Instance.ReportScore(score, "LEADERBOARD_ID_PLACEHOLDER_INFINITY", (bool success) => {
			if(success) {
				
			}
			else {
				
			}
		});
	}
	
	// NOTICE LOGIN
	public GameObject popupNoticeNeedLogin;
	private void PopupOpenNoticeLoginGameCenter() {
		// ReplayTween plays the popup's opening tween. The close method below plays it in reverse.
		popupNoticeNeedLogin.SetActive(true);
		popupNoticeNeedLogin.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
	}
	
	public void PopupCloseNoticeLoginGameCenter() {
		popupNoticeNeedLogin.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
	}
}
