/*
 * Central audio player that stays alive across scene loads as one static instance, with its
 * sources and clip tables assigned in the inspector. The UI methods map string keys to fixed
 * indices into uiSoundClip and play them through the single shared uiSound source. Explosion and
 * hit effects are rate-limited by flags that a delayed Invoke resets. Effects and UI sounds follow
 * the dontPlaySound switch, and ambient music follows ProjectData.optionAmbientMusic instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour {

	/// <summary>
	/// The first instance to wake sets this; any later duplicate destroys its own GameObject in
	/// Awake.
	/// </summary>
	public static SoundManager instanceSoundManager = null;

	public AudioSource hitFighter; //hit Damage 
	public AudioSource destroyFighter; //Explosion Hitpoin 0, 200
	public AudioSource hitShield; //hitDamageShield
	public AudioSource destoryShield; //Explosion Shield 0
	public AudioSource weaponBomb;
	public AudioClip weaponBombSmallClip;
	public AudioClip weaponBombFullPowerClip;
	public AudioSource destroywingman;
	public AudioSource bulletAudio;
	/// <summary>
	/// These clip and source tables start with one slot each, so every index passed below must fit
	/// the array as it is filled in the inspector, or the access throws.
	/// </summary>
	public AudioClip[] bulletClip = new AudioClip[1];
	public AudioSource weaponAudio;
	public AudioClip[] weaponClip = new AudioClip[1];
	public AudioSource getItemGem;
	public AudioSource getItem;
	public AudioClip[] getItemClip = new AudioClip[1];
	public AudioSource[] explosion = new AudioSource[1];
	public AudioSource[] explosionLarge = new AudioSource[1];
	public AudioSource[] hitSound = new AudioSource[1];
	public AudioSource etcAudio;
	public AudioClip[] etcAudioClip = new AudioClip[1];


	public AudioSource uiSound;
	public AudioClip[] uiSoundClip = new AudioClip[1];
	public AudioSource ambientMusic;
	public AudioClip lobbyAmbientMusicClip;
	public AudioClip mapAmbientMusicClip;
	public AudioClip[] ambientMusicClip = new AudioClip[1];

	/// <summary>
	/// True means the matching effect may play now; playing clears it, and the Invoke-scheduled
	/// reset method sets it back.
	/// </summary>
	bool playSoundExplosion = true;
	bool playSoundExplosionLarge = true;
	bool playSoundHit = true;
	bool dontPlaySound;


	void Awake() {
		if (instanceSoundManager == null) {
			instanceSoundManager = this;
		} else if (instanceSoundManager != this) {
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Only 1 enables sound; 0, negative numbers or any other value mute the effects and UI sounds
	/// but leave ambientMusic as it is.
	/// </summary>
	void SoundPlayOptionCheck(int n){
		if (n == 1) {
			dontPlaySound = false;
		} else {
			dontPlaySound = true;
		}
	}
		
	/// <summary>
	/// An unknown key matches no case and plays nothing. Across all these UiSound methods the keys
	/// use indices 0 to 34, so uiSoundClip needs at least 35 entries for every key to work.
	/// </summary>
	void UiSoundButton(string str){
		switch (str) {
		case "normal": 
			PlayUiSound (0);
			break;
		case "yes": 
			PlayUiSound (1);
			break;
		case "no": 
			PlayUiSound (2);
			break;
		case "levelUp": 
			PlayUiSound (3);
			break;
		case "levelDown": 
			PlayUiSound (4);
			break;
		case "startButton": 
			PlayUiSound (5);
			break;
		}
	}
	void UiSoundPopup(string str){
		switch (str) {
		case "openNormal": 
			PlayUiSound (6);
			break;
		case "closeNormal": 
			PlayUiSound (7);
			break;
		case "selectStage": 
			PlayUiSound (8);
			break;
		case "closeSelectStage": 
			PlayUiSound (9);
			break;
		}
	}
	void UiSoundChangeScene(string str){
		switch (str) {
		case "gameStart": 
			PlayUiSound (10);
			break;
		case "lobby": 
			PlayUiSound (11);
			break;
		case "back": 
			PlayUiSound (12);
			break;
		case "map": 
			PlayUiSound (13);
			break;
		case "mapToLobby": 
			PlayUiSound (14);
			break;
		}
	}
	void UiSoundScreenControl(string str){
		switch (str) {
		case "failed": 
			PlayUiSound (15);
			break;
		case "selectConstellation": 
			PlayUiSound (16);
			break;
		case "selectTab": 
			PlayUiSound (17);
			break;
		case "nextPage": 
			PlayUiSound (18);
			break;
		case "lock": 
			PlayUiSound (19);
			break;
		}
	}
	void UiSoundReward(string str){
		switch (str) {
		case "getReward": 
			PlayUiSound (20);
			break;
		case "meteor": 
			PlayUiSound (21);
			break;
		case "newRecord": 
			PlayUiSound (22);
			break;
		}
	}
	void UiSoundPurchase(string str){
		switch (str) {
		case "purchase": 
			PlayUiSound (23);
			break;
		case "lack": 
			PlayUiSound (24);
			break;
		}
	}
	void UiSoundGamePlaying(string str){
		switch (str) {
		case "pause": 
			PlayUiSound (25);
			break;
		case "bombFull": 
			PlayUiSound (26);
			break;
		case "destroy70": 
			PlayUiSound (27);
			break;
		case "destroy100": 
			PlayUiSound (28);
			break;
		case "intro": 
			PlayUiSound (29);
			break;
		case "raidBoss": 
			PlayUiSound (30);
			break;
		}
	}
	void UiSoundGameResult(string str){
		switch (str) {
		case "gameClear": 
			PlayUiSound (31);
			break;
		case "gameOver": 
			PlayUiSound (32);
			break;
		case "star": 
			PlayUiSound (33);
			break;
		case "score": 
			PlayUiSound (34);
			break;
		}
	}


	/// <summary>
	/// Setting the clip and then calling Play restarts the one shared source, which cuts off any UI
	/// sound still playing.
	/// </summary>
	public void PlayUiSound (int n) {
		if (dontPlaySound) {
			return;
		}
		uiSound.clip = uiSoundClip[n];
		uiSound.Play ();
	}

	public void PlayGetItemSound () {
	}

	/// <summary>
	/// This only swaps the clip; nothing here starts playback.
	/// </summary>
	void SetBulletSound (int n) {
		bulletAudio.clip = bulletClip [n];
	}
	void SetWeaponSound (int n) {
		weaponAudio.clip = weaponClip [n];
	}

	public void PlayExplosionSound (int n) {
		if (dontPlaySound) {
			return;
		}
		// Small explosions are dropped, not queued, while a large explosion's 0.2 s window is
		// open. Example: if a call plays at 0 s and draws a 0.05 s reset, every call is ignored
		// until 0.05 s, and the next one plays at a pitch between 0.7 and 1.3.
		if (playSoundExplosionLarge) {
			if (playSoundExplosion) {
				playSoundExplosion = false;
				Invoke ("StopSoundExplosion", Random.Range (0.01f, 0.1f));
				explosion [n].pitch = Random.Range (0.7f, 1.3f);
				explosion [n].Play ();
			}
		}
	}
	void StopSoundExplosion () {
		playSoundExplosion = true;
	}

	public void PlayExplosionSoundLarge (int n) {
		if (dontPlaySound) {
			return;
		}
		// At most one large explosion plays per 0.2 s window.
		if (playSoundExplosionLarge) {
			playSoundExplosionLarge = false;
			Invoke ("StopSoundExplosionLarge", 0.2f);
			explosionLarge [n].pitch = Random.Range (0.8f, 1.2f);
			explosionLarge [n].Play ();
		}
	}
	void StopSoundExplosionLarge () {
		playSoundExplosionLarge = true;
	}

	public void PlayHitSound (int n) {
		if (dontPlaySound) {
			return;
		}
		// Hits are throttled to one per random window of 0.03 to 0.11 s, and each gets a random
		// pitch so repeated hits vary.
		if (playSoundHit) {
			playSoundHit = false;
			Invoke ("StopHitSound", Random.Range (0.03f, 0.11f));
			hitSound [n].pitch = Random.Range (0.7f, 1.3f);
			hitSound [n].Play ();
		}
	}
	void StopHitSound () {
		playSoundHit = true;
	}

	public void PlayEtcAudio (int n) {
		if (dontPlaySound) {
			return;
		}
		etcAudio.clip = etcAudioClip [n];
		etcAudio.Play ();
	}

	/// <summary>
	/// When the option is 1, the current clip restarts from the beginning; otherwise the music
	/// stays stopped.
	/// </summary>
	public void PlayAmbientMusic() {
		ambientMusic.Stop ();
		if (ProjectData.optionAmbientMusic == 1) {
			ambientMusic.Play ();
		} else {
			ambientMusic.Stop ();
		}
	}

	/// <summary>
	/// With music turned off, neither the clip nor the current playback changes.
	/// </summary>
	void PlayLobbyAmbientMusic() {
		if (ProjectData.optionAmbientMusic == 1) {
			ambientMusic.Stop ();
			ambientMusic.clip = lobbyAmbientMusicClip;
			ambientMusic.Play ();
		}
	}
	void PlayMapAmbientMusic() {
		if (ProjectData.optionAmbientMusic == 1) {
			ambientMusic.Stop ();
			ambientMusic.clip = mapAmbientMusicClip;
			ambientMusic.Play ();
		}
	}


}
