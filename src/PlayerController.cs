/*
 * Turns one touch on a pad into the movement of a fighter and its wingmen, and handles the
 * player's guns, shield, lives, bomb and a "unite" weapon. Start and StartRelayGame build the
 * fighter, an optional shield, up to four formation wingmen and any extra tracking wingmen from
 * PlayerData and a per-wingman CSV table. Update moves the fighter and camera pivot from the touch
 * and switches to unite when the finger is near the top of its band. LateUpdate then drags the
 * wingmen after a lagged copy of the fighter's position. Items, hits and bomb charge arrive as
 * messages that update the static ProjectData counters and the UI, while Invoke timers run the
 * invincibility countdown, forced wingman drops, hit flashes and camera shake.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;

public class PlayerController : MonoBehaviour {

	// オブジェクト参照
	public GameObject itemManager;
	public GameObject effDestroyMark;
	public GameObject defensiveShieldPrefab;
	private GameObject defensiveShield;
	public UISlider sliderDefensiveShield;
	public UILabel lbDefensiveShield;
	public GameObject effLackDef;
	/// <summary>
	/// Full-scale defensive value: the shield slider shows _fighterDefensive divided by this, and
	/// shield items add a fraction of it.
	/// </summary>
	private int maxDefensiveShield = 100;

	// 機体チェック用
	private float correctLimitRatioMaxY;

	/// <summary>
	/// Set by PressTouchPad and cleared by ReleaseTouchPad; Update steers the fighter only while it
	/// is set.
	/// </summary>
	private bool pressPad;

	// プレイヤー
	public float playerSpeed = 1F;
	/// <summary>
	/// Multiplies the centred horizontal touch value to give the fighter's X, which Update then
	/// clamps to ±35.
	/// </summary>
	public float stageLimitX = 10F;
	/// <summary>
	/// Multiplies the clamped vertical touch fraction to give the fighter's local Z, so with 2 and
	/// a band of 0.2–0.4 the fighter moves between Z 0.4 and 0.8.
	/// </summary>
	public float playerLimitY = 2F;
	/// <summary>
	/// Start sets this to 1 / Screen.width times controlRatioPosX, turning touch pixels into a
	/// scaled screen fraction.
	/// </summary>
	private float ratioPosX = 1F;
	private float ratioPosY = 1F;
	/// <summary>
	/// The vertical touch band, as fractions of screen height; Start rewrites both limits on
	/// screens taller than ratio 1.778.
	/// </summary>
	public float limitRatioMinY = 0.2F;
	public float limitRatioMaxY = 0.4F;
	/// <summary>
	/// After Start this holds half the horizontal scale and is subtracted from the scaled touch X,
	/// so the screen centre maps to 0.
	/// </summary>
	public float controlRatioPosX = 1F;
	/// <summary>
	/// Start sets it to 1 / (max − 0.03 − min); with 0.2 and 0.4 that is 1 / 0.17 ≈ 5.88.
	/// </summary>
	private float multiplyY = 1F;
	public GameObject fighterMain;
	private GameObject _fighterMain;
	/// <summary>
	/// Points at the fighter's transform until GameOver swaps in this object's own transform.
	/// </summary>
	private Transform fighterTransform;
	private GameObject currentFighter;
	public float intervalInvincibleMissile = 0.5F;

	// 僚機の情報
	private Vector3 fighterTrackingPos;
	/// <summary>
	/// Collapsed spot behind the fighter; formation wingmen slide from their CSV slot toward it as
	/// wingmanRatioPos falls to 0.
	/// </summary>
	private Vector3 wingmanFromPosition;
	/// <summary>
	/// Live counts of formation and tracking wingmen; they drop in HitWingman and rise in
	/// AddWingman, and their sum is compared with totalWingman.
	/// </summary>
	private int amountWingman;
	/// <summary>
	/// Number of formation slots created (0–4); loops over currentWingman use this, not the live
	/// count.
	/// </summary>
	private int maxWingman;
	private int amountTrackingWingman;
	private int maxTrackingWingman;
	/// <summary>
	/// Full wingman count for the wingman level, from ProjectData.amountWingmanByLevel; it stays 0
	/// on status 3, where SetWingman builds nothing.
	/// </summary>
	private int totalWingman;

	// 基本となる位置の情報
	private int wingmanNo;
	/// <summary>
	/// Per-slot formation offsets read from the CSV; SetWingman resizes the array to maxWingman.
	/// </summary>
	private Vector3[] wingmanPosition = new Vector3[2];
	/// <summary>
	/// 1 at the bottom of the touch band, falling to 0 at max − 0.03 and slightly below 0 above
	/// that. It drives the camera pivot's Y and how far the wingmen spread.
	/// </summary>
	private float playrSubRatioPos = 1F;
	/// <summary>
	/// Seconds of unite charge needed before the united weapon fires; SetUweaponInterval sets it
	/// and GameOver raises it to 1000.
	/// </summary>
	private float intervalUweapon = 1F;
	private float uWeaponSliderRatio = 1F;

	// 機体のチェンジングパレットの追加
	public Material fighterMaterial;
	public Color fighterColor;
	public Material wingmanMaterial;
	public Color wingmanColor;
	public Color invincibleColor;

	/// <summary>
	/// Replaced in SetWingman by arrays of maxWingman and maxTrackingWingman instances; on status 3
	/// they stay one empty slot long, and the loop counts are 0.
	/// </summary>
	private GameObject[] currentWingman = new GameObject[1];
	private GameObject[] currentTrackingWingman = new GameObject[1];
	// 追尾する際の表示を更新するときの位置(ローカル変換)
	private Vector3[] trackingWingmanPos = new Vector3[1];

	// 僚機の列を後方に配置した時の展開率 0で重なり。1はここから中編まで展開
	private float wingmanRatioPos = 1F;
	/// <summary>
	/// Rate at which LateUpdate's wingmanRatioPos follows playrSubRatioPos, so the formation opens
	/// and closes more slowly than the finger moves.
	/// </summary>
	public float wingmanRatioSpeed = 0.1F;
	public float distWingmanY = -3.6F;
	public float speedTrackingFighter = 10F;
	public float spaceTrackingWingmanY = -6F;

	/// <summary>
	/// Kept between 1 and 10 and used as bulletLevel − 1 to index PlayerData.intervalRatioForLevel.
	/// </summary>
	private int bulletLevel = 1;
	private float bulletInterval = 1F;

	public GameObject weaponStopEnemy;
	public GameObject wingmanClearEnemy;
	public UISprite panelTouchpad;
	public Color panelBaseColor;
	public Color panelHitColor;
	public Color panelGameoverColor;
	public GameObject effectGameover;
	public GameObject effectPlayerOutro;
	public GameObject effectInvinciblePanel;

	/// <summary>
	/// Bomb charge from 0 to 1; above 0.3 a release drops a scaled bomb, and at 1 readyBomb is set
	/// for a full one. SetFighter replaces the inspector value except on status 3.
	/// </summary>
	public float chargeBomb = 0.2F;
	private bool readyBomb;
	/// <summary>
	/// Set on clearing the stage and also on losing the last life; it stops ChargeBomb, and
	/// Update's outro branch additionally needs life above 0.
	/// </summary>
	private bool gameClear;
	private Vector3 clearPlayerPos = Vector3.zero;

	public GameObject cameraPivot;
	public GameObject cameraMain;
	/// <summary>
	/// Camera pivot Y equals (playrSubRatioPos − 1) × this, so at 8 the pivot drops by up to 8 as
	/// the finger nears the top.
	/// </summary>
	public float pivotMoveY = 8F;
	public float cameraMoveRatio = 0.12F;
	private bool cameraNoiseOn;
	/// <summary>
	/// Captured in Start as the camera's rest position; shake offsets are added to it and
	/// CameraNoiseOff restores it.
	/// </summary>
	private Vector3 cameraPos;

	/// <summary>
	/// Lerp rate for the camera pivot: 0.3 × playerSpeed normally, or playerSpeed on status 3.
	/// </summary>
	private float screenSpeed;

	public GameObject fingerPos;
	/// <summary>
	/// Multiplier that turns the vertical touch fraction into the finger marker's local Y; Start
	/// scales it up on taller screens.
	/// </summary>
	private float fingerPosSupportY = 1920F;

	bool soundPlay = true;

	/// <summary>
	/// Set when SetFighter or SetWingman writes the first-use level for the selected fighter or
	/// wingman.
	/// </summary>
	public bool checkRent;

	// 無敵アイテムの取得
	private bool invincible;
	/// <summary>
	/// Start of the invincibility countdown; invincibleMode overwrites it with the number of
	/// countdown icons.
	/// </summary>
	public int countdownInvincible = 11;
	public GameObject[] displayCountInvincible = new GameObject[1];


	// プレイヤーの情報あれこれ
	bool statusUnite;
	GameObject _unitedMark;
	public GameObject uiUnitedMark;
	/// <summary>
	/// Seconds of unite charge gathered so far; it resets when the weapon fires but is kept when
	/// the finger leaves the unite zone.
	/// </summary>
	float _tickUniteWeapon;
	public UISlider uWeaponSlider;
	public UISlider uWeaponSliderR;
	public UIButton weaponFireLine;

	private float[] rotateWingman;
	/// <summary>
	/// Horizontal spacing of the tracking row, read from the CSV's first row column "distX".
	/// </summary>
	public float spaceTrackingWingman;
	public GameObject invincibleMissile;

	public UILabel labelCountGem;
	public GameObject effectCountGem;
	public GameObject objectStone;
	public UILabel labelCountWingmanStone;
	public GameObject effectCountWStone;
	public UILabel labelCountFighterStone;
	public GameObject effectCountFStone;

	public GameObject explosionWeapon;
	public GameObject effectFullBomb;
	public GameObject effectReadyBomb;
	public GameObject effectReadyBombFinger;
	public UISlider bombSlider;
	public UILabel labelBomb;

	/// <summary>
	/// Icons 0 to _fighterLife − 1 are shown; CheckFighterStatus and AddLife allow up to 3 lives,
	/// so at least three entries are needed.
	/// </summary>
	public GameObject[] lifeMark = new GameObject[1];


	//暫定他のファイルの情報利用
	public GameObject playerData;



	/*
	 * インターバルを終えたあと
	 */
	public void DoneIntro() {

		// Unparents the fighter and the first amountWingman formation and all tracking wingmen
		// from this object, so they stop moving with it. LateUpdate later writes their world
		// position, or their localPosition, which equals world position once they have no parent.
		fighterTransform.transform.parent = null;
		for (int i=0; i<amountWingman; i++) {
			if (currentWingman[i]) {
				currentWingman[i].transform.parent = null;
			}
		}
		for (int i=0; i<maxTrackingWingman; i++) {
			if (currentTrackingWingman[i]) {
				currentTrackingWingman[i].transform.parent = null;
			}		
		}
	}

	// Use this for initialization
	void Start () {

		// Start adjusts the touch mapping to the screen shape, then builds the player. Example for
		// the mapping at 1080×1920 (ratio 1.7778, just under 1.778): controlRatioPosX becomes 1,
		// ratioPosX becomes 1/1080 and the offset becomes 0.5, so a touch at x 540 maps to 0 and
		// one at x 1080 maps to 0.5.
		float  checkScreenX = Screen.width;
		float checkScreenY = Screen.height;
		float screenRatio = checkScreenY / checkScreenX;

		if (screenRatio > 1.778F) {
			// Example at 1080x2160 (ratio 2.0): shiftY = (2.0 - 1.778) * 0.5 = 0.111, so
			// limitRatioMaxY = 0.4 * 1.778 + 0.111 = 0.822. Dividing by 2.0 gives about 0.411, and
			// limitRatioMinY works out the same way to about 0.233.
			float shiftY = (screenRatio - 1.778F) * 0.5F;
			limitRatioMaxY = limitRatioMaxY * 1.778F + shiftY;
			limitRatioMinY = limitRatioMinY * 1.778F + shiftY;

			limitRatioMaxY = limitRatioMaxY * (1F / screenRatio);
			limitRatioMinY = limitRatioMinY * (1F / screenRatio);


			// Scales the marker's vertical multiplier with the screen ratio: at ratio 2.0 it
			// becomes 1920 × 2.0 / 1.778 ≈ 2160.
			fingerPosSupportY = 1920F * (screenRatio / 1.778F);
		}
		// Screens wider than ratio 1.778 widen the horizontal range: at 1536×2048,
		// controlRatioPosX = 0.75 / 0.5625 ≈ 1.333, so the right edge maps to 0.667 and the
		// fighter reaches X 6.67 with stageLimitX 10.
		if (screenRatio < 1.778F) {
			controlRatioPosX = (checkScreenX / checkScreenY) / 0.5625F;
		}
		ratioPosX = 1F / Screen.width;
		ratioPosY = 1F / Screen.height;

		// Unite is triggered from 0.035 below the top of the band. With a top of 0.4 the threshold
		// is 0.365, and touches are clamped at 0.4, so only the top sliver unites.
		correctLimitRatioMaxY = limitRatioMaxY - 0.035F;

		// Maps the band to roughly 1..0 for playrSubRatioPos: with 0.2 and 0.4, posY 0.2 gives 1,
		// posY 0.37 gives 0 and posY 0.4 gives about −0.18.
		multiplyY = 1F / (limitRatioMaxY - 0.03F - limitRatioMinY);
		// The order matters: ratioPosX takes the full scale, and the subtracted offset takes half
		// of it, which centres the range on 0.
		ratioPosX *= controlRatioPosX;
		controlRatioPosX *= 0.5F;

		// fingerposの描画設定変更
		float fingerMoveY = (limitRatioMaxY - 0.1F) * (fingerPosSupportY);
		// Places the finger marker 0.1 below the top of the band: with 0.4 and 1920 it sits at
		// local Y 576.
		fingerPos.transform.localPosition = new Vector3 (0F, fingerMoveY, 0F);
		screenSpeed = playerSpeed * 0.3F;


		// チュートリアルなどの場合はジュエルを表示しない
		if (ProjectData.currentStatus < 3) {
			// Statuses below 3 hide the stone counter and 3 and above show it.
			objectStone.SetActive(false);
		} else {
			objectStone.SetActive(true);
		}

		effectCountGem.SetActive (false);
		effectCountWStone.SetActive (false);
		effectCountFStone.SetActive (false);

		// ゲームステージ"bossbattle"の場合カメラPivot等の補正を行う
		if (ProjectData.currentStatus == 3) {
			// On status 3 the pivot does not drop with the finger, follows the fighter twice as
			// much, and moves at playerSpeed; the wider X range is still clamped to ±35 in Update.
			pivotMoveY = 0F;
			cameraMoveRatio *= 2F;
			stageLimitX = 45F;
			screenSpeed = playerSpeed;
			cameraMain.transform.localPosition = new Vector3 (0F, 28F, -35F);
			cameraMain.transform.localRotation = new Quaternion (0.3F, 0F, 0F, 1F);
		}
		// cameraPos is the rest position that camera shake offsets from and returns to, so it must
		// be read after the bonus-stage override.
		cameraPos = cameraMain.transform.localPosition;

		// This object is the formation root; the fighter and wingmen are created as its children
		// and stay so until DoneIntro.
		gameObject.transform.position = new Vector3 (0F, 0F, -15F);

		wingmanNo = ProjectData.wingmanSelect - 1;

		// Bullet pool size = offTime / (intervalBullet × 0.6) + 1; for example, an interval of 0.1
		// and an offTime of 1.2 give 20 + 1 = 21. It is stored on the shared PlayerData entry
		// before SetFighter, which sends it with CreateBullet.
		int amountBulletForInterval = (int)(1F / (
			playerData.GetComponent<PlayerData> ().wingman [ProjectData.wingmanSelect - 1].intervalBullet * 0.6F) * 
			playerData.GetComponent<PlayerData> ().wingman [wingmanNo].bulletObject.GetComponent<BulletObjectFull>().offTime);

		// 弾の数については一旦サブに紐付けする設計へ
		playerData.GetComponent<PlayerData> ().wingman [wingmanNo].amountBullet = amountBulletForInterval+1;

		// SetBulletLevel has to run first, because SetFighter and SetWingman pass bulletLevel and
		// bulletInterval on to every shooter they create.
		SetBulletLevel ();

		// SetFighter comes before SetWingman, which places the wingmen using fighterTransform. It
		// also replaces chargeBomb, which the bomb UI below shows.
		SetFighter ();

		SetWingman ();

		CheckDefensiveShieldStatus ();
		CheckFighterStatus (0);

		effLackDef.SetActive (false);

		SetUweaponInterval ();

		for(int i=0; i<lifeMark.Length; i++) {
			lifeMark[i].SetActive (true);
		}

		// Shows the starting charge: at a start value of 0.45 the slider reads 0.45 and the label
		// "45".
		bombSlider.value = chargeBomb;
		labelBomb.text = ((int)(chargeBomb*100F)).ToString();
		// 演出図
		effectInvinciblePanel.SetActive (false);

		if (chargeBomb > 0.3F) {
			effectReadyBombFinger.SetActive (true);
			// 演出
			effectReadyBombFinger.transform.localScale = new Vector3 (1F + chargeBomb, 1F + chargeBomb, 1F + chargeBomb);
			effectReadyBomb.transform.localScale = Vector3.one;
			// A start value of 1 shows the full effect, but readyBomb is set only in ChargeBomb,
			// so a release before any charge goes through the partial-bomb branch.
			if (chargeBomb >= 1F) {
				effectFullBomb.SetActive (true);
			} else {
				effectFullBomb.SetActive (false);
			}
		} else {
			effectReadyBomb.transform.localScale = Vector3.zero;
			effectReadyBombFinger.SetActive (false);
			effectFullBomb.SetActive (false);
		}

		SetBaseColor ();

		if (ProjectData.optionSound == 1) {
			soundPlay = true;
		} else {
			soundPlay = false;
		}
	}

	/*
	 * リレー形式が選択されたストーリーの場合に用いるスタート時のリセット命令
	 */
	void StartRelayGame() {
		// Rebuilds the fighter, wingmen and gauges for a relay stage, reusing the same setup steps
		// as Start; the instance created from wingmanClearEnemy is not kept.
		GameObject relayObject = Instantiate (wingmanClearEnemy);
		gameClear = false;

		wingmanNo = ProjectData.wingmanSelect - 1;

		// Resets the spread factor so the camera pivot and formation start fully open.
		playrSubRatioPos = 1F;

		SetBulletLevel ();

		SetFighter ();

		SetWingman ();

		CheckDefensiveShieldStatus ();
		CheckFighterStatus (0);

		SetUweaponInterval ();
		for(int i=0; i<lifeMark.Length; i++) {
			lifeMark[i].SetActive (true);
		}
		bombSlider.value = chargeBomb;
		labelBomb.text = ((int)(chargeBomb*100F)).ToString();

		effLackDef.SetActive (false);

		effectReadyBomb.transform.localScale = Vector3.zero;
		effectReadyBombFinger.SetActive (false);
		effectFullBomb.SetActive (false);
		effectInvinciblePanel.SetActive (false);

		SetBaseColor ();
	}


	void Update () {
		// While the pad is held, the touch steers the fighter and unite state; after a clear with
		// life left, the outro flies the fighter off instead.
		if (pressPad) {

			// Steering and unite read the touch only when exactly one finger is down; with two
			// fingers the fighter holds its target, but the pivot below still follows.
			if (Input.touchCount == 1) {
				Touch tempTouch = Input.GetTouch (0);
				// Scaled, centred X fraction, roughly −0.5..0.5 on a 1080-wide screen; Y is a
				// plain fraction of screen height.
				float posX = ratioPosX * tempTouch.position.x - controlRatioPosX;
				float posY = ratioPosY * tempTouch.position.y;

				posY = Mathf.Clamp (posY, limitRatioMinY, limitRatioMaxY);
				float correctX = posX*1080F;
				float correctY = posY*(fingerPosSupportY);
				fingerPos.transform.localPosition = new Vector3 (correctX, correctY, 0F);
				
				// For example, posY 0.285 with min 0.2 and multiplier 5.88 gives 1 − 0.5 = 0.5.
				playrSubRatioPos = 1F - (posY - limitRatioMinY) * multiplyY;
				
				float fighterX = stageLimitX * posX;
				// Hard limit of ±35 whatever stageLimitX is, so on the bonus stage (stageLimitX 45)
				// the ship stops short of the full range.
				fighterX = Mathf.Clamp (fighterX, -35F, 35F);
				// Z comes from the clamped fraction directly, not from playrSubRatioPos.
				float fighterZ = playerLimitY * posY;



				Vector3 fighterPos = new Vector3 (fighterX, 0F, fighterZ);
				// Exponential smoothing: each frame the fighter covers deltaTime × playerSpeed of
				// the gap, which is about 1.7% at 60 fps with speed 1.
				fighterTransform.localPosition = Vector3.Lerp (fighterTransform.localPosition, fighterPos, Time.deltaTime * playerSpeed);

				// Crossing the threshold first only flips statusUnite and calls OnUnited; charging
				// starts on the next frame.
				if (posY >= correctLimitRatioMaxY) {

					if (statusUnite) {
						// ユナイト条件を満たしてる

						if (_tickUniteWeapon < intervalUweapon) {
							// The slider fills as tick / interval: with a 2 s interval the ratio
							// is 0.5, so after 1 s both sliders read 0.5.
							_tickUniteWeapon += Time.deltaTime;
							
							float sliderValue = _tickUniteWeapon * uWeaponSliderRatio;
							uWeaponSlider.value = sliderValue;
							uWeaponSliderR.value = sliderValue;
						} else {
							// The bonus stage charges the gauge but never spawns the united weapon.
							if (ProjectData.currentStatus != 3) {
								// Uses fighterTransform.localPosition as the spawn point, which is
								// the world position once DoneIntro has unparented the fighter.
								GameObject newBomb = Instantiate (playerData.GetComponent<PlayerData> ().weaponUnited [ProjectData.fighterSelect - 1].weaponObject, fighterTransform.localPosition, Quaternion.identity);

								if (soundPlay) {
									SoundManager.instanceSoundManager.weaponAudio.Play ();
								}
							
							
								uiUnitedMark.SetActive (true);
							}
							
							// The tick resets after a full charge, on status 3 too, so the gauge
							// cycles even though nothing is spawned.
							_tickUniteWeapon = 0F;
						}
					} else {
						// 弾は撃たないが一旦ユナイトに設定

						statusUnite = true;

						// OnUnited stops all guns and leaves a single wingman collider on until
						// the finger drops back below the threshold.
						OnUnited ();
					}
				} else {
					
					// Leaving the zone reverses OnUnited; the gathered charge in _tickUniteWeapon
					// is kept for the next time.
					if (statusUnite) {
						statusUnite = false;
					
						OffUnited ();
					}
				}
			}

			// X and Z follow the fighter scaled by cameraMoveRatio: at fighter X 5 and ratio 0.12
			// the pivot aims for 0.6. Y drops to −pivotMoveY as playrSubRatioPos reaches 0.
			Vector3 pivotPosition = fighterTransform.localPosition * cameraMoveRatio;
			pivotPosition.y = (playrSubRatioPos - 1F) * pivotMoveY;
			cameraPivot.transform.localPosition = Vector3.Lerp (cameraPivot.transform.localPosition, pivotPosition, Time.deltaTime * screenSpeed);


		} else if (gameClear && ProjectData._fighterLife > 0) {
			// ゲームをクリアした
			
			if (playrSubRatioPos < 1F) {
				// Eases the spread factor back to 1, so the pivot returns to Y 0 and the formation
				// reopens.
				playrSubRatioPos += Time.deltaTime;
			}

			// Moves at a tenth of normal speed toward clearPlayerPos, which is the root's origin
			// until GameClearPosZero sets Z 100.
			fighterTransform.localPosition = Vector3.Lerp (fighterTransform.localPosition, clearPlayerPos, Time.deltaTime*playerSpeed*0.1F);

			// Eases each active formation wingman's yaw toward 0; LateUpdate applies
			// rotateWingman, so the formation straightens during the outro.
			for (int i=0; i<maxWingman; i++) {
				if (currentWingman [i].activeSelf) {
					rotateWingman [i] = Mathf.Lerp (rotateWingman [i], 0F, Time.deltaTime);
				}
			} 

			Vector3 pivotPosition = Vector3.zero;
			pivotPosition.y = (playrSubRatioPos - 1F) * pivotMoveY;

			cameraPivot.transform.localPosition = Vector3.Lerp (cameraPivot.transform.localPosition, pivotPosition, Time.deltaTime * screenSpeed);

		}						
	}

	void LateUpdate() {
		// The wingmen hang off this lagged copy of the fighter's world position, not off the
		// fighter itself, so they trail behind its moves.
		fighterTrackingPos = Vector3.Lerp (fighterTrackingPos, fighterTransform.position, Time.deltaTime * speedTrackingFighter);

		// Clamped because playrSubRatioPos can go slightly below 0 at the top of the band.
		wingmanRatioPos = Mathf.Lerp (wingmanRatioPos, playrSubRatioPos, Time.deltaTime * wingmanRatioSpeed);
		wingmanRatioPos = Mathf.Clamp (wingmanRatioPos, 0F, 1F);

		for (int i=0; i<maxWingman; i++) {
			if (currentWingman[i].activeSelf) {
				// Blends between the collapsed spot and the CSV slot: with ratio 0.5, slot
				// (3,0,−2) and collapsed spot (0,0,−3.6), the offset is (1.5,0,−2.8). The yaw is
				// scaled by the same ratio.
				Vector3 pos = fighterTrackingPos + Vector3.Lerp (wingmanFromPosition, wingmanPosition [i], wingmanRatioPos);
				float rotation = Mathf.Lerp (0F, rotateWingman[i], wingmanRatioPos);

				currentWingman[i].transform.SetPositionAndRotation (pos, Quaternion.Euler (0F, rotation, 0F));
			}
		}
		for (int i=0; i<maxTrackingWingman; i++) {
			if (currentTrackingWingman[i].activeSelf) {
				// The tracking row's X spacing shrinks with the ratio while its Z stays fixed, so
				// at ratio 0 the row folds onto one point behind the fighter.
				Vector3 pos = fighterTrackingPos + new Vector3 (trackingWingmanPos[i].x*wingmanRatioPos, 0F, trackingWingmanPos[i].z);
				currentTrackingWingman[i].transform.localPosition = pos;
			}
		}

		if (cameraNoiseOn) {
			// Shake adds a random offset of up to ±1 on each axis to the rest position, drawn
			// fresh every frame until CameraNoiseOff.
			Vector3 noisePos = new Vector3 (Random.Range (-1F, 1F), Random.Range (-1F, 1F), Random.Range (-1F, 1F));
			cameraMain.transform.localPosition = cameraPos + noisePos;
		}
	}

	void SetBulletLevel() {
		// The saved power is clamped to 1–10 before indexing; interval = base interval × level
		// ratio, so for example 0.1 × 0.7 gives 0.07 s.
		bulletLevel = ProjectData.wingmanBulletPower [ProjectData.wingmanSelect - 1];

		// 少し補正 無印0なので
		if (bulletLevel < 1) {
			bulletLevel = 1;
		} else if (bulletLevel > 10) {
			bulletLevel = 10;
		}

		bulletInterval = playerData.GetComponent<PlayerData> ().wingman [ProjectData.wingmanSelect - 1].intervalBullet * playerData.GetComponent<PlayerData> ().intervalRatioForLevel [bulletLevel - 1];
	}

	void SetUweaponInterval() {
		int levelIndex;
		// Levels below 1 (first-use values 0 or −1) use the first level ratio; level n uses index
		// n − 1.
		if (ProjectData.fighterLevel [ProjectData.fighterSelect - 1] < 1) {
			levelIndex = 0;
		} else {
			levelIndex = ProjectData.fighterLevel [ProjectData.fighterSelect - 1] - 1;
		}
		
		float levelRatio = playerData.GetComponent<PlayerData> ().intervalRatioForLevel [levelIndex];
		
		// The unite charge time is the weapon's base interval scaled by the level ratio, and it
		// also sets the slider rate below.
		intervalUweapon = playerData.GetComponent<PlayerData> ().weaponUnited[ProjectData.fighterSelect - 1].interval * levelRatio;
		
		SoundManager.instanceSoundManager.SendMessage("SetWeaponSound",playerData.GetComponent<PlayerData> ().weaponUnited[ProjectData.fighterSelect - 1].soundNo,SendMessageOptions.DontRequireReceiver );
		
		uiUnitedMark.SetActive (false);
		
		// Resets the unite gauge to empty and disables the fire line until OnUnited or
		// CheckPressPos enables it again.
		uWeaponSliderRatio = 1F / intervalUweapon;
		uWeaponSlider.value = 0F;
		uWeaponSliderR.value = 0F;				
		weaponFireLine.isEnabled = false;
	}

	void SetFighter() {

		// Fighterのカット生成
		_fighterMain = Instantiate (fighterMain);
		// The fighter root sits at this object's origin; SetPlayerController gives it a reference
		// back here, and the send requires a receiver.
		_fighterMain.transform.parent = transform;
		_fighterMain.transform.localPosition = Vector3.zero;
		_fighterMain.SendMessage ("SetPlayerController", gameObject);

		// ステータスに応じて機体カットの選択と追加			
		if (ProjectData.currentStatus != 3) {
			// Outside status 3 the model is the selected fighter, created with the prefab's own
			// rotation.
			currentFighter = Instantiate (playerData.GetComponent<PlayerData> ().fighter [ProjectData.fighterSelect - 1], _fighterMain.transform.position, playerData.GetComponent<PlayerData> ().fighter [ProjectData.fighterSelect - 1].transform.rotation);

			// ここで初回レンタル処理の場合はステータスを書き換えを行う
			if (ProjectData.fighterLevel [ProjectData.fighterSelect - 1] < 1) {

				//レベル１に設定
				MD5 md5 = new MD5CryptoServiceProvider ();
				// The MD5 digest of a fixed string is the key that SecurityPlayerPrefs uses to
				// encode the saved status text.
				byte[] md5Data = md5.ComputeHash (System.Text.Encoding.UTF8.GetBytes ("SECURITY_KEY_PLACEHOLDER"));

				string fighterPlayerPrefs = "statusFighter" + (ProjectData.fighterSelect).ToString ();

				// First use stores level −1 in memory, then saves "level&defensive" under
				// "statusFighter" plus the 1-based number, for example "-1&3".
				ProjectData.fighterLevel [ProjectData.fighterSelect - 1] = -1;
				string encryptText = ProjectData.fighterLevel [ProjectData.fighterSelect - 1].ToString () + "&" + ProjectData.fighterDefensive [ProjectData.fighterSelect - 1].ToString ();
				SecurityPlayerPrefs.SetString (fighterPlayerPrefs, encryptText, md5Data);

				checkRent = true;
			}

			// The order matters: bullet type, then pool creation with the size computed in Start,
			// then level and interval, and only then StartFire.
			_fighterMain.SendMessage ("ApplyBulletType", playerData.GetComponent<PlayerData> ().wingman [ProjectData.wingmanSelect - 1].bulletObject, SendMessageOptions.DontRequireReceiver);
			// 先に弾オブジェクトを生成
			_fighterMain.SendMessage ("CreateBullet", playerData.GetComponent<PlayerData> ().wingman [ProjectData.wingmanSelect - 1].amountBullet, SendMessageOptions.DontRequireReceiver);

			_fighterMain.SendMessage ("LevelUpBullet", bulletLevel, SendMessageOptions.DontRequireReceiver);

			_fighterMain.SendMessage ("ApplyIntervalBullet", bulletInterval, SendMessageOptions.DontRequireReceiver);
			_fighterMain.SendMessage ("StartFire", SendMessageOptions.DontRequireReceiver);

			// The per-fighter start charge replaces the inspector value, so the bomb UI in Start
			// shows it.
			chargeBomb = playerData.GetComponent<PlayerData> ().bombStartValue [ProjectData.fighterSelect - 1];

			// The saved defensive stat × 10 gives the shield value out of 100: a stat of 3 gives
			// 30, and a stat of 0 creates no shield.
			ProjectData._fighterDefensive = ProjectData.fighterDefensive [ProjectData.fighterSelect - 1] * 10;

			if (ProjectData._fighterDefensive > 0) {
				// The shield is placed using the prefab's position, then reparented under the
				// fighter root and zeroed, so it rides on the fighter.
				defensiveShield = Instantiate (defensiveShieldPrefab, fighterMain.transform.position, Quaternion.identity);
				defensiveShield.transform.parent = _fighterMain.transform;
				defensiveShield.transform.localPosition = Vector3.zero;
				defensiveShield.SendMessage ("SetPlayerController", gameObject, SendMessageOptions.DontRequireReceiver);
			}

			SoundManager.instanceSoundManager.SendMessage ("SetBulletSound", playerData.GetComponent<PlayerData> ().wingman [ProjectData.wingmanSelect - 1].soundNo, SendMessageOptions.DontRequireReceiver);
		} else {
			// The bonus stage always shows the first fighter model, laid flat, and sets up no guns,
			// bombs or shield.
			currentFighter = Instantiate (playerData.GetComponent<PlayerData> ().fighter [0], _fighterMain.transform.position, playerData.GetComponent<PlayerData> ().fighter [ProjectData.fighterSelect - 1].transform.rotation);
			currentFighter.transform.localRotation = Quaternion.Euler (-90F, 0F, 0F);
		}

		currentFighter.transform.parent = _fighterMain.transform;


		// From here on the fighter root's transform is what Update moves, the wingmen follow and
		// bombs spawn from.
		fighterTransform = _fighterMain.transform;
	}

	void SetWingman() {

		// Everything inside the status check is skipped on status 3, so the wingman counts stay 0
		// and CheckAmountWingman clears createWingmanItem.
		int wingmanLevelingUp = ProjectData.wingmanLevel [wingmanNo];
		
		if (ProjectData.currentStatus != 3) {
			
			// Table "DataTable/wingman" plus the 1-based number; row i gives slot i's position and
			// yaw, and row 0 also gives the tracking spacing.
			string loadWingmanTable = "DataTable/wingman" + (wingmanNo+1).ToString ();
			
			List<Dictionary<string,object>> data = CSVReader.Read (loadWingmanTable);
			
			// Negative levels (first use) count as level 0 for the amount lookup.
			if (wingmanLevelingUp < 0) {
				wingmanLevelingUp = 0;
			}
			
			// The wingman level selects how many wingmen are built in total.
			totalWingman = ProjectData.amountWingmanByLevel [wingmanLevelingUp];
			
			// The same pool-size formula as Start, worked out again for the current wingmanNo
			// before the wingmen send CreateBullet.
			int amountBulletForInterval = (int)(1F / (
				playerData.GetComponent<PlayerData> ().wingman [wingmanNo].intervalBullet * 0.6F) * 
				playerData.GetComponent<PlayerData> ().wingman [wingmanNo].bulletObject.GetComponent<BulletObjectFull>().offTime);
			
			// 弾の数については一旦サブに紐付けする設計へ
			playerData.GetComponent<PlayerData> ().wingman [wingmanNo].amountBullet = amountBulletForInterval+1;
			
			// 条件分岐で初回レンタルならここでmode設定をおこなう
			if (wingmanLevelingUp == 0) {
				//レベル１に設定
				MD5 md5 = new MD5CryptoServiceProvider ();
				byte[] md5Data = md5.ComputeHash (System.Text.Encoding.UTF8.GetBytes ("SECURITY_KEY_PLACEHOLDER"));
				
				string wingmanPlayerPrefs = "statusWingman" + (ProjectData.wingmanSelect).ToString ();
				
				// A level of 0 is treated as first use: it stores level −1 and power 1 in memory
				// and saves "-1&1" under "statusWingman" plus the number.
				ProjectData.wingmanLevel [ProjectData.wingmanSelect - 1] = -1;
				ProjectData.wingmanBulletPower [ProjectData.wingmanSelect - 1] = 1;
				string encryptText = "-1" + "&" + (1).ToString ();
				SecurityPlayerPrefs.SetString (wingmanPlayerPrefs, encryptText, md5Data);
				
				checkRent = true;
			}
			
			
			// Up to four wingmen fly in formation and the rest go to the tracking row: a total of
			// 7 gives 4 + 3.
			if (totalWingman <= 4) {			
				maxWingman = totalWingman;
				amountWingman = totalWingman;
				amountTrackingWingman = 0;
			} else {
				maxWingman = 4;
				amountWingman = 4;			
				amountTrackingWingman = totalWingman - 4;
			}

			// Fixes the tracking row size; AddWingman can refill dead slots but never grow past
			// this.
			maxTrackingWingman = amountTrackingWingman;
			

			wingmanPosition = new Vector3[maxWingman];
			rotateWingman = new float[maxWingman];
			for (int i=0; i<maxWingman; i++) {
				// These unboxing casts need CSVReader to have stored the cells as float; a boxed
				// int or string would throw InvalidCastException. The table needs at least
				// maxWingman rows.
				float posX = (float)data [i] ["posX"];
				float posZ = (float)data [i] ["posZ"];
				float rotation = (float)data [i] ["rotation"];
				wingmanPosition [i] = new Vector3 (posX, 0F, posZ);
				rotateWingman [i] = rotation;
			}

			// Row 0 supplies the spacing even when the tracking row is empty.
			spaceTrackingWingman = (float)data [0] ["distX"];


			wingmanFromPosition = new Vector3 (0F, 0F, distWingmanY);

			
			// Formation wingmen start as children of this object at their slot offsets, with the
			// same bullet setup sequence as the fighter.
			currentWingman = new GameObject[maxWingman];
			for (int i=0; i<maxWingman; i++) {
				currentWingman [i] = Instantiate (playerData.GetComponent<PlayerData> ().wingman [wingmanNo].wingmanObject, wingmanPosition [i], fighterTransform.rotation);
				currentWingman [i].transform.parent = gameObject.transform;
				currentWingman [i].transform.localPosition = wingmanPosition [i];
				// The slot index and type 0 (formation) or 1 (tracking) are what the wingman later
				// sends back in HitWingman.
				currentWingman [i].SendMessage ("SetWingmanNo", i, SendMessageOptions.DontRequireReceiver);
				currentWingman [i].SendMessage ("SetWingmanType", 0, SendMessageOptions.DontRequireReceiver);
				currentWingman [i].SendMessage ("SetPlayerControler", gameObject, SendMessageOptions.DontRequireReceiver);
				// 弾のオブジェクを先に生成

				currentWingman [i].SendMessage ("ApplyBulletType", playerData.GetComponent<PlayerData> ().wingman [wingmanNo].bulletObject, SendMessageOptions.DontRequireReceiver);				
				currentWingman [i].SendMessage ("CreateBullet", playerData.GetComponent<PlayerData> ().wingman [ProjectData.wingmanSelect - 1].amountBullet, SendMessageOptions.DontRequireReceiver);
				
				currentWingman [i].SendMessage ("LevelUpBullet", bulletLevel, SendMessageOptions.DontRequireReceiver);
				
				currentWingman [i].SendMessage ("ApplyIntervalBullet", bulletInterval, SendMessageOptions.DontRequireReceiver);
				currentWingman [i].SendMessage ("StartFire", SendMessageOptions.DontRequireReceiver);
			}

			// Positions are computed before creating the tracking wingmen so each spawns at its
			// place in the row.
			trackingWingmanPos = new Vector3[maxTrackingWingman];
			ArignTrackWingman ();

			currentTrackingWingman = new GameObject[maxTrackingWingman];
			for (int i=0; i<maxTrackingWingman; i++) {
				currentTrackingWingman [i] = Instantiate (playerData.GetComponent<PlayerData> ().wingman [wingmanNo].wingmanObject, trackingWingmanPos [i], fighterTransform.rotation);
				currentTrackingWingman [i].transform.parent = gameObject.transform;
				currentTrackingWingman [i].transform.localPosition = trackingWingmanPos[i];
				currentTrackingWingman [i].SendMessage ("SetWingmanNo", i, SendMessageOptions.DontRequireReceiver);
				// Type 1 marks a tracking wingman, so HitWingman decrements amountTrackingWingman
				// for it.
				currentTrackingWingman [i].SendMessage ("SetWingmanType", 1, SendMessageOptions.DontRequireReceiver);
				currentTrackingWingman [i].SendMessage ("SetPlayerControler", gameObject, SendMessageOptions.DontRequireReceiver);

				currentTrackingWingman [i].SendMessage ("ApplyBulletType", playerData.GetComponent<PlayerData> ().wingman [wingmanNo].bulletObject, SendMessageOptions.DontRequireReceiver);				
				currentTrackingWingman [i].SendMessage ("CreateBullet", playerData.GetComponent<PlayerData> ().wingman [ProjectData.wingmanSelect - 1].amountBullet, SendMessageOptions.DontRequireReceiver);
				
				currentTrackingWingman [i].SendMessage ("LevelUpBullet", bulletLevel, SendMessageOptions.DontRequireReceiver);
				
				currentTrackingWingman [i].SendMessage ("ApplyIntervalBullet", bulletInterval, SendMessageOptions.DontRequireReceiver);
				currentTrackingWingman [i].SendMessage ("StartFire", SendMessageOptions.DontRequireReceiver);
			}

			// The unite mark rides on the fighter and stays hidden until OnUnited or CheckPressPos
			// shows it.
			_unitedMark = Instantiate (playerData.GetComponent<PlayerData> ().weaponUnited [ProjectData.fighterSelect - 1].markObject, fighterTransform.position, fighterTransform.rotation);
			_unitedMark.transform.parent = fighterTransform;
			_unitedMark.SetActive (false);

		}


		// GameManager gets the full count first, then CheckAmountWingman reports the live count
		// and may schedule a forced drop.
		GameManager.instanceGameManager.SendMessage ("FirstAmountWingman", totalWingman, SendMessageOptions.DontRequireReceiver);

		CheckAmountWingman (); 
	}

	// 追従する僚機の位置を算出
	void ArignTrackWingman() {
		// Centres the row on X 0: with 3 wingmen and spacing 4, dist = 4 × 2 × 0.5 = 4, giving X
		// −4, 0 and 4 at Z spaceTrackingWingmanY.
		for (int i=0; i<amountTrackingWingman; i++) {
			if (i == 0) {
				float dist = spaceTrackingWingman * (amountTrackingWingman - 1) * 0.5F;
				trackingWingmanPos [i] = new Vector3 (-dist, 0F, spaceTrackingWingmanY);
			} else {
				trackingWingmanPos [i] = trackingWingmanPos [i - 1] + new Vector3 (spaceTrackingWingman, 0F, 0F);
			}
		}
	}

	/*
	 * アイテムスポーンしたらウイングマンを追加表示
	 */
	public void AddWingman() {
		// Refills formation slots first; the count is raised before the search, so the loop covers
		// the slots up to the new count and reactivates the first inactive one.
		if (amountWingman < 4) {
			amountWingman += 1;
			bool loopStop = false;
			for (int i=0; i<amountWingman; i++) {
				if (!loopStop) {
					if (currentWingman[i]) {
						if (!currentWingman[i].activeSelf) {
							currentWingman[i].SetActive (true);

							// The level and interval are sent again because bulletLevel may have
							// risen while this wingman was inactive.
							currentWingman [i].SendMessage ("LevelUpBullet", bulletLevel, SendMessageOptions.DontRequireReceiver);

							currentWingman [i].SendMessage ("ApplyIntervalBullet", bulletInterval, SendMessageOptions.DontRequireReceiver);
							currentWingman [i].SendMessage ("StartFire", SendMessageOptions.DontRequireReceiver);

							loopStop = true;													
						}
					}
				} else {
					break;
				}
			}
		} else {
			// Once the formation has four, a tracking slot is refilled, but only while the
			// tracking count is below the row size set in SetWingman.
			if (maxTrackingWingman > amountTrackingWingman) {
				amountTrackingWingman += 1;
				bool loopStop = false;
				for (int i=0; i<maxTrackingWingman; i++) {
					if (!loopStop) {
						if (!currentTrackingWingman [i].activeSelf) {
							currentTrackingWingman [i].SetActive (true);
	
							currentTrackingWingman [i].SendMessage ("LevelUpBullet", bulletLevel, SendMessageOptions.DontRequireReceiver);

							currentTrackingWingman [i].SendMessage ("ApplyIntervalBullet", bulletInterval, SendMessageOptions.DontRequireReceiver);
							currentTrackingWingman [i].SendMessage ("StartFire", SendMessageOptions.DontRequireReceiver);

							loopStop = true;	
						}
					}
				}
			}
		}
		// While united, the single hittable wingman is chosen again so that the newest arrival
		// takes the collider.
		if (statusUnite) {
			LastWingmanColliderOn();
		}
		CheckAmountWingman ();
	}

	/*
	 * ユナイト開始処理
	 */
	void OnUnited() {
		// On status 3 unite changes no guns or UI; elsewhere it shows the mark, leaves one wingman
		// collider on, silences every gun and brightens the gauge.
		if (ProjectData.currentStatus != 3) {
	//		ユナイトマークを表示
			_unitedMark.SetActive (true);

			LastWingmanColliderOn ();
			StopFire();

			uWeaponSliderR.alpha = 1F;
			uWeaponSlider.alpha = 1F;
			weaponFireLine.isEnabled = true;
		}
	}

	void StartFire() {
		// Sends StartFire to the fighter and every created wingman slot, skipping empty slots
		// through Unity's object truth test.
		_fighterMain.SendMessage ("StartFire", SendMessageOptions.DontRequireReceiver);
		for (int i=0; i<maxWingman; i++) {
			if (currentWingman [i]) {
				currentWingman [i].SendMessage ("StartFire", SendMessageOptions.DontRequireReceiver);
			}
		}
		for (int i=0; i<maxTrackingWingman; i++) {
			if (currentTrackingWingman [i]) {
				currentTrackingWingman [i].SendMessage ("StartFire", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void StopFire() {
		_fighterMain.SendMessage ("StopFire", SendMessageOptions.DontRequireReceiver);
		for (int i=0; i<maxWingman; i++) {
			if (currentWingman [i]) {				
				currentWingman [i].SendMessage ("StopFire", SendMessageOptions.DontRequireReceiver);
			}
		}
		for (int i=0; i<maxTrackingWingman; i++) {
			if (currentTrackingWingman [i]) {
				currentTrackingWingman [i].SendMessage ("StopFire", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void OffUnited() {
		// Turns every wingman collider back on and restarts all guns; the gauge is dimmed to half
		// alpha and the fire line disabled.
		if (ProjectData.currentStatus != 3) {
			_unitedMark.SetActive (false);

			for (int i=0; i<maxWingman; i++) {
				if (currentWingman [i]) {
					currentWingman [i].GetComponent<SphereCollider> ().enabled = true;				
				}
			}
			for (int i=0; i<maxTrackingWingman; i++) {
				if (currentTrackingWingman [i]) {
					currentTrackingWingman [i].GetComponent<SphereCollider> ().enabled = true;
				}
			}

			// メインはユナイトが解除されたらビルドアップへ移行
			StartFire ();

			uWeaponSliderR.alpha = 0.5F;
			uWeaponSlider.alpha = 0.5F;
			weaponFireLine.isEnabled = false;
		}

	}

	void LastWingmanColliderOn() {

		// Disables every wingman collider, then turns one back on: the highest-index active
		// tracking wingman, or if none is active, the highest-index active formation wingman. For
		// example, with tracking slots 0 and 1 active out of 3, only tracking slot 1 can be hit.
		for (int i=0; i<maxWingman; i++) {
			if (currentWingman [i]) {
				currentWingman [i].GetComponent<SphereCollider> ().enabled = false;				
			}
		}
		for (int i=0; i<maxTrackingWingman; i++) {
			if (currentTrackingWingman [i]) {
				currentTrackingWingman [i].GetComponent<SphereCollider> ().enabled = false;
			}
		}

		// Clearing this flag when a tracking wingman is found stops the formation loop from
		// enabling a second collider.
		bool searching = true;

		for (int i=maxTrackingWingman-1; i>=0; i--) {
			if (currentTrackingWingman[i].activeSelf) {
				if (searching) {
					searching = false;
					currentTrackingWingman [i].GetComponent<SphereCollider> ().enabled = true;
					break;
				}
			}
		}

		for (int i=maxWingman-1; i>=0; i--) {

			if (currentWingman[i].activeSelf) {
				if (searching) {
					searching = false;
					currentWingman [i].GetComponent<SphereCollider> ().enabled = true;
					break;
				}
			}
		}	
	}

	/*
	 * プレイヤーへのダメージ算出
	 */
	void HitFighter() {

		// A shield object absorbs the hit completely; Unity's overloaded null check also treats a
		// destroyed shield object as absent, so life is lost once it is gone.
		if (defensiveShield == null) {
			ProjectData._fighterLife -= 1;

			// Status 2 places the break mark on the icon just lost before the game-over check.
			CheckFighterStatus (2);

			if (ProjectData._fighterLife <= 0) {
				// 破壊音を鳴らす

				if (soundPlay) {
					SoundManager.instanceSoundManager.destroyFighter.Play ();
				}

				// Setting gameClear on death stops bomb charging; Update's outro branch still
				// stays off because it needs life above 0.
				gameClear = true;
				GameOver ();
			} else {
				// 被弾音を鳴らす
				// 被弾した場合は画面を少し赤くする

				if (soundPlay) {
					SoundManager.instanceSoundManager.hitFighter.Play ();
				}

				panelTouchpad.color = panelHitColor;
				// Flashes the pad in the hit colour for 0.2 s, after which ReturnPanelColor
				// restores the base colour.
				Invoke ("ReturnPanelColor", 0.2F);

			}

			if (ProjectData.optionVibration == 1) {
				Handheld.Vibrate();
			}

			CameraNoise();

		}
	}

	void ReturnPanelColor() {
		panelTouchpad.color = panelBaseColor;
	}

	void CheckFighterStatus(int status) {
		// Hides all life icons and then shows the first _fighterLife of them, so the display is
		// rebuilt from the life value on each call.
		for (int i=0; i<lifeMark.Length; i++) {
			lifeMark [i].SetActive (false);
		}
		for (int i=0; i<ProjectData._fighterLife; i++) {
			lifeMark [i].SetActive (true);
		}

		switch (status) {
		case 0: // Mode Start
			effDestroyMark.SetActive (false);
			break;
		case 1: // LifeUP
			// Plays the pop tween on the highest shown icon; at 3 lives AddLife does not add one,
			// so icon 2 pops again.
			int newestIndex = ProjectData._fighterLife - 1;
			lifeMark [newestIndex].GetComponent<TweenScale> ().ResetToBeginning ();
			lifeMark [newestIndex].GetComponent<TweenScale> ().PlayForward ();
			break;
		case 2: // LifeDamage
			// After damage the mark moves onto the icon at the new life value: going from 3 to 2
			// marks icon 2, and losing the last life marks icon 0.
			if (ProjectData._fighterLife < 3) {
				effDestroyMark.SetActive (true);
				effDestroyMark.transform.localPosition = lifeMark [ProjectData._fighterLife].transform.localPosition;
			}
			break;
		}
	}

	// プレイヤーへのダメージ算出
	void HitShield(int damage) {
	// shield
		
		if (ProjectData._fighterDefensive > 0) {
			// Damage can overshoot: 30 − 40 is clamped to 0, and then the shield is told to
			// destroy itself.
			ProjectData._fighterDefensive -= damage;
			
			if (soundPlay) {
				SoundManager.instanceSoundManager.hitShield.Play ();	
			}
			
			// Hitting 0 is the point at which the shield object is told to destroy itself, and the
			// destroy sound plays.
			if (ProjectData._fighterDefensive <= 0) {
				ProjectData._fighterDefensive = 0;

				// shieldobject破壊
				defensiveShield.SendMessage ("DestroyShield", SendMessageOptions.DontRequireReceiver);	
				if (soundPlay) {
					SoundManager.instanceSoundManager.destoryShield.Play ();
				}	
				
			}
		}
		// どの場合も状態の確認を行う
		CheckDefensiveShieldStatus(); 
	}

	void CheckDefensiveShieldStatus() {
		// 防御値に応じてefefctを変更
		if (defensiveShield) {
			defensiveShield.SendMessage("SetValue",ProjectData._fighterDefensive, SendMessageOptions.DontRequireReceiver);
		}
		// For example, 12 gives slider 0.12 and label "12", which is below 0.15 and above 0, so
		// the low-defence warning shows; at 0 it is hidden.
		sliderDefensiveShield.value =(float)ProjectData._fighterDefensive/(float)maxDefensiveShield;
		lbDefensiveShield.text = ((int)(sliderDefensiveShield.value*100)).ToString();
		
		// The warning covers the range strictly between 0 and 0.15; an empty shield and one at
		// 0.15 or more hide it.
		if (sliderDefensiveShield.value < 0.15F) {
			if (sliderDefensiveShield.value <= 0F) {
				effLackDef.SetActive (false);
			} else {
				effLackDef.SetActive (true);
			}
		} else {
			effLackDef.SetActive (false);
		}
	}

	/*
	 * ウイングマンへのダメージ演算
	 */
	void HitWingman(int type) {
		// Only the counts change here; type 0 decrements the formation count and any other type
		// the tracking count.
		if (type == 0) {
			amountWingman -= 1;
		} else {
			amountTrackingWingman -= 1;
		}

		// While united, the collider passes to the next highest surviving wingman.
		if (statusUnite) {
			LastWingmanColliderOn();
		}

		if (soundPlay) {
			SoundManager.instanceSoundManager.destroywingman.Play ();	
		}

		CheckAmountWingman ();

		CameraNoise ();

		// The red flash is skipped once the fighter is dead, so it does not override the game-over
		// panel colour.
		if (ProjectData._fighterLife > 0) {
			panelTouchpad.color = panelHitColor;
			Invoke ("ReturnPanelColor", 0.2F);
		}
	}

	void CheckAmountWingman() {
		// Below the full count, wingman items may spawn; below 2 with the fighter still present, a
		// forced drop is scheduled 2–8 s ahead. For example, a total of 6 with 1 alive sets the
		// flag and schedules one.
		int nowAmount = amountWingman + amountTrackingWingman;

		if (nowAmount < totalWingman) {
			ProjectData.createWingmanItem = true;
			// プレイヤーの機体が1つ以下の場合はアイテムを呼ぶ
			if (nowAmount < 2 && _fighterMain) {
				// One forced-drop chain at a time: a pending one is replaced.
				CancelInvoke ("CreateWingman");
				CancelInvoke ("CheckAmountWingmanAgain");
				Invoke ("CreateWingman", Random.Range (2F, 8F));
			}
		} else {
			ProjectData.createWingmanItem = false;
		}

		GameManager.instanceGameManager.SendMessage ("CheckAmountWingman", nowAmount, SendMessageOptions.DontRequireReceiver);
		
	}
	void CheckAmountWingmanAgain() {
		// Runs 11–16 s after each forced drop; if fewer than 2 wingmen remain, it schedules
		// another drop 2–5 s later. The chain continues until the count reaches 2 or
		// CheckAmountWingman cancels it.
		int nowAmount = amountWingman + amountTrackingWingman;

		// プレイヤーの機体が1つ以下の場合はアイテムを呼ぶ
		if (nowAmount < 2 && _fighterMain) {
			ProjectData.createWingmanItem = true;
			Invoke ("CreateWingman", Random.Range (2F, 5F));
		}
	}

	void CreateWingman() {
		// Asks the item manager for a wingman item and queues the follow-up check.
		itemManager.SendMessage ("CreateWingman", SendMessageOptions.DontRequireReceiver);
		Invoke ("CheckAmountWingmanAgain", Random.Range (11F, 16F));
	}

	void GetItem(int itemType) {
		// Every item except a gem (type 0) counts toward countGetItem, including types outside
		// 0–9, which also play the default pickup sound.
		if (itemType != 0) {
			ProjectData.countGetItem++;
		}

		switch(itemType) {
		case 0:
		// アイテムジェムの場合はジェムを増やす
			GetGem ();
			break;
		case 1:
			AddLife();
			break;
		// A wingman item adds one only while the live count is below the full count; otherwise it
		// only counts and plays the sound.
		case 2:
		// ウイングマンを足せる場合はウイングマンを追加
			if (totalWingman > amountWingman + amountTrackingWingman) {
				AddWingman();
			}
			break;
		case 3:
		// 弾レベルを上げる
			if (bulletLevel < 10) {
				// Bullet power goes up one level at a time, to a maximum of 10, and LevelUpBullet
				// pushes the new interval to every shooter.
				bulletLevel += 1;
				LevelUpBullet ();
			}
			break;
		case 4:
			// Adds 15% of the full shield value, or creates a shield at 15 if none exists.
			AddDefensiveShield (0.15F);
			break;
		case 5:
			invincibleMode();
			break;
		case 6:
			// Setting the charge to 1 first makes ChargeBomb skip its increment and go straight to
			// the ready state.
			chargeBomb = 1F;
			ChargeBomb(10000);
			break;
		case 7:
			// 敵の強制破壊だが
			GetStopEnemy();
			break;
		case 8:
			GetWingmanStone();
			break;
		case 9:
			GetFighterStone ();
			break;
		}

		// Gems use their own audio source; other items swap the clip on the shared pickup source:
		// index 2 for bombs, 1 for stones, 0 otherwise.
		if (soundPlay) {
			// 各タイプごとのsoundの再生に変更
			switch (itemType) {
				case 0:
				// ジェムなどの場合を再生
					SoundManager.instanceSoundManager.getItemGem.Play();
					break;
				case 6:
				// 爆弾の場合を再生
					SoundManager.instanceSoundManager.getItem.clip = SoundManager.instanceSoundManager.getItemClip [2];
					SoundManager.instanceSoundManager.getItem.Play ();

					break;
				case 8: case 9:
				// ストーンのクラスを再生(8 9の場合)
					SoundManager.instanceSoundManager.getItem.clip = SoundManager.instanceSoundManager.getItemClip [1];
					SoundManager.instanceSoundManager.getItem.Play ();

					break;
				default:
				// デフォルトの再生場合を再生(通常の場合)
					SoundManager.instanceSoundManager.getItem.clip = SoundManager.instanceSoundManager.getItemClip [0];
					SoundManager.instanceSoundManager.getItem.Play ();
					break;
			}
		}
	}

	void AddLife() {
		// Life is capped at 3; the status 1 refresh runs even at the cap.
		if (ProjectData._fighterLife < 3) {
			ProjectData._fighterLife += 1;
		}
		CheckFighterStatus (1);
	}

	void invincibleMode() {		
		// Starts or restarts invincibility. The countdown equals the number of icons, the flag is
		// set on the fighter, wingmen and shield, and the missile and countdown timers are
		// cancelled before they restart. Picking up another item therefore resets the full
		// duration.
		invincible = true;
		// With 11 icons the countdown ticks at 0.2 s and then every second after, reaching 0 on
		// the 11th tick at about 10.2 s.
		countdownInvincible = displayCountInvincible.Length;

		// プレイヤーの状態を無敵モードへと変更

		if (_fighterMain) {
			_fighterMain.GetComponent<FighterMain> ().invincible = true;
		}
		for (int i=0; i<maxWingman; i++) {
			if (currentWingman [i]) {
				currentWingman [i].GetComponent<Wingman> ().invincible = true;				
			}
		}
		for (int i=0; i<maxTrackingWingman; i++) {
			if (currentTrackingWingman [i]) {
				currentTrackingWingman [i].GetComponent<Wingman> ().invincible = true;
			}
		}

		if (defensiveShield != null) {
			defensiveShield.GetComponent<WeaponDefensiveShield> ().invincible = true;
			defensiveShield.SendMessage ("ReflashShieldColor");
		}


		for (int i=0; i<countdownInvincible; i++) {
			displayCountInvincible [i].SetActive (true);
		}
		// Missiles fire every intervalInvincibleMissile seconds from the fighter and each active
		// wingman until finishInvincibleMode.
		CancelInvoke("FireInvincibleMissile");
		InvokeRepeating("FireInvincibleMissile",intervalInvincibleMissile, intervalInvincibleMissile);
		CancelInvoke("CountdownInvincible");
		InvokeRepeating("CountdownInvincible",0.200F, 1F);

		// These are shared materials, so every object using them changes colour until SetBaseColor
		// runs.
		fighterMaterial.color = invincibleColor;
		wingmanMaterial.color = invincibleColor;
		effectInvinciblePanel.SetActive (true);
		effectInvinciblePanel.SendMessage ("ResetTween");
		effectInvinciblePanel.SendMessage ("ReplayTween", SendMessageOptions.DontRequireReceiver);
	}


	void finishInvincibleMode() {
		// Clears the invincible flag on the fighter, each wingman and the shield, restores the
		// base colours and stops the missile timer; the countdown timer is cancelled by the
		// caller.
		if (_fighterMain) {
			_fighterMain.GetComponent<FighterMain> ().invincible = false;
		}
		for (int i=0; i<maxWingman; i++) {
			if (currentWingman [i]) {
				currentWingman [i].GetComponent<Wingman> ().invincible = false;				
			}
		}
		for (int i=0; i<maxTrackingWingman; i++) {
			if (currentTrackingWingman [i]) {
				currentTrackingWingman [i].GetComponent<Wingman> ().invincible = false;
			}
		}
		if (defensiveShield != null) {
			defensiveShield.GetComponent<WeaponDefensiveShield> ().invincible = false;
			defensiveShield.SendMessage ("ReflashShieldColor");
		}

		SetBaseColor ();

		CancelInvoke("FireInvincibleMissile");
		invincible = false;
	}

	void CountdownInvincible() {
		// Each tick hides the icon at the new count: going from 11 to 10 hides icon 10.
		countdownInvincible -= 1;
		displayCountInvincible [countdownInvincible].SetActive (false);
		// At 4 seconds left and below, a warning cue plays each tick until the clear; at 0 the
		// mode ends and the countdown stops.
		if (countdownInvincible < 5) {
			if (countdownInvincible < 1) {
				finishInvincibleMode ();
				CancelInvoke("CountdownInvincible");
				if (!gameClear) {
					SoundManager.instanceSoundManager.SendMessage ("UiSoundChangeScene", "map");
				}
			} else {
				if (!gameClear) {
					SoundManager.instanceSoundManager.SendMessage ("UiSoundScreenControl", "selectConstellation");
				}
			}
		}
	}

	void FireInvincibleMissile() {
		// One missile is created per shooter, and every missile takes the fighter's rotation.
		if (_fighterMain) {
			GameObject missile = Instantiate(invincibleMissile, _fighterMain.transform.position, _fighterMain.transform.rotation);
		}
		for (int i=0; i<maxWingman; i++) {
			if (currentWingman [i].activeSelf) {
				GameObject missile = Instantiate(invincibleMissile, currentWingman[i].transform.position, _fighterMain.transform.rotation);
			}
		}
		for (int i=0; i<maxTrackingWingman; i++) {
			if (currentTrackingWingman [i].activeSelf) {
				GameObject missile = Instantiate(invincibleMissile, currentTrackingWingman[i].transform.position, _fighterMain.transform.rotation);
			}
		}	
	}

	/*
	 *バウンス表示
	 */
	void GetGem() {
		//ジェムの場合＋ ProjectData.countGetGem ++
		ProjectData.countGetGem++;
		// Gem counts go into ProjectData, stone counts into GameManager; turning the effect object
		// on plays its bounce.
		labelCountGem.text = ProjectData.countGetGem.ToString ();
		effectCountGem.SetActive (true);
	}


	void GetWingmanStone() {
		// The UI label shows the running stone count kept on GameManager.
		GameManager.instanceGameManager.GetComponent<GameManager>().getWingmanStone++;
		labelCountWingmanStone.text = GameManager.instanceGameManager.GetComponent<GameManager> ().getWingmanStone.ToString ();
		effectCountWStone.SetActive (true);
	}

	void GetFighterStone() {
		GameManager.instanceGameManager.GetComponent<GameManager>().getFighterStone++;
		labelCountFighterStone.text = GameManager.instanceGameManager.GetComponent<GameManager> ().getFighterStone.ToString ();
		effectCountFStone.SetActive (true);
	}

	void AddDefensiveShield(float ratio) {
		

		// With no live shield, a new one starts at ratio × 100 (15 for the shield item) and
		// inherits invincibility. Otherwise the value rises and is capped at 100: 90 + 15 gives
		// 100.
		if (defensiveShield == null) {
			ProjectData._fighterDefensive = (int)(maxDefensiveShield * ratio);
			defensiveShield = Instantiate (defensiveShieldPrefab, fighterMain.transform.position, Quaternion.identity);
			defensiveShield.transform.parent = _fighterMain.transform;
			defensiveShield.transform.localPosition = Vector3.zero;
			defensiveShield.SendMessage ("SetPlayerController", gameObject, SendMessageOptions.DontRequireReceiver);
			if (invincible) {
				defensiveShield.GetComponent<WeaponDefensiveShield> ().invincible = true;
				defensiveShield.SendMessage ("ReflashShieldColor");
			}
		} else {
			ProjectData._fighterDefensive += (int)(maxDefensiveShield * ratio);
			if (ProjectData._fighterDefensive > maxDefensiveShield) {
				ProjectData._fighterDefensive =  maxDefensiveShield;
			}
		}
		CheckDefensiveShieldStatus ();
	}
	
	void LevelUpBullet() {
		// The interval is worked out again for the new level, then each shooter is stopped and
		// updated; fire restarts only when not united, so unite keeps the guns silent.
		bulletInterval = playerData.GetComponent<PlayerData>().wingman [ProjectData.wingmanSelect-1].intervalBullet * playerData.GetComponent<PlayerData>().intervalRatioForLevel [bulletLevel - 1];
		
		_fighterMain.SendMessage ("LevelUpBullet", bulletLevel, SendMessageOptions.DontRequireReceiver);
		_fighterMain.SendMessage ("StopFire", bulletInterval, SendMessageOptions.DontRequireReceiver);
		_fighterMain.SendMessage ("ApplyIntervalBullet", bulletInterval, SendMessageOptions.DontRequireReceiver);
		
		// Guns that stay silent here restart through StartFire in OffUnited when unite ends.
		if (!statusUnite) {
			_fighterMain.SendMessage ("StartFire", SendMessageOptions.DontRequireReceiver);
		}
		for (int i=0; i<maxWingman; i++) {
			if (currentWingman [i]) {
				currentWingman [i].SendMessage ("LevelUpBullet", bulletLevel, SendMessageOptions.DontRequireReceiver);
				currentWingman [i].SendMessage ("StopFire", bulletInterval, SendMessageOptions.DontRequireReceiver);
				currentWingman [i].SendMessage ("ApplyIntervalBullet", bulletInterval, SendMessageOptions.DontRequireReceiver);
				if (!statusUnite) {
					currentWingman [i].SendMessage ("StartFire", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		for (int i=0; i<maxTrackingWingman; i++) {
			if (currentTrackingWingman [i]) {
				currentTrackingWingman [i].SendMessage ("LevelUpBullet", bulletLevel, SendMessageOptions.DontRequireReceiver);
				currentTrackingWingman [i].SendMessage ("StopFire", bulletInterval, SendMessageOptions.DontRequireReceiver);
				currentTrackingWingman [i].SendMessage ("ApplyIntervalBullet", bulletInterval, SendMessageOptions.DontRequireReceiver);
				if (!statusUnite) {
					currentTrackingWingman [i].SendMessage ("StartFire", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
		
	void GetStopEnemy() {
		GameObject booom = Instantiate (weaponStopEnemy, fighterTransform.position,Quaternion.identity);
	}

	// ゲームオーバー
	void GameOver() {

		// Releasing the pad first: with life at 0, ReleaseTouchPad drops no bomb and resets the
		// finger effects.
		ReleaseTouchPad ();

		// プレイヤー本体の爆発演出を表示
		GameObject effObject = Instantiate (effectGameover, _fighterMain.transform.position, Quaternion.identity);

		// 一度機体に追従させている親の関係を解除
		gameObject.transform.position = fighterTransform.position;
		// The root is moved to where the fighter was and takes its place in fighterTransform, so
		// LateUpdate's tracking point and later bomb spawns read a live transform.
		fighterTransform = gameObject.transform;

		// DestroyFighter is sent without DontRequireReceiver, so the fighter object must handle
		// it.
		ProjectData.destoriedFighter++;

		_fighterMain.SendMessage ("DestroyFighter");

		for (int i=0; i<maxWingman; i++) {
			if (currentWingman[i]) {
				currentWingman [i].SendMessage ("StopFire", SendMessageOptions.DontRequireReceiver);
				// 9999 damage is sent to every created wingman after its guns are stopped.
				currentWingman [i].SendMessage ("ApplyDamage", 9999, SendMessageOptions.DontRequireReceiver);
			} 
		}
		for (int i=0; i<maxTrackingWingman; i++) {
			if (currentTrackingWingman[i]) {
				currentTrackingWingman [i].SendMessage ("StopFire", SendMessageOptions.DontRequireReceiver);
				currentTrackingWingman [i].SendMessage ("ApplyDamage", 9999, SendMessageOptions.DontRequireReceiver);
			}
		}

		if (_unitedMark) {
			_unitedMark.SetActive (false);
		}
		// At 1000 the unite gauge would need 1000 seconds to fill, so the united weapon cannot
		// fire again.
		intervalUweapon = 1000F;


		if (soundPlay) {
			SoundManager.instanceSoundManager.destroyFighter.Play ();	
		}

		// 各フラグやタグシーケンスを停止する
		GameManager.instanceGameManager.SendMessage ("GameOverStart");

		// Restores the base material colours, in case invincibility was active, before tinting the
		// pad with the game-over colour.
		SetBaseColor ();
		panelTouchpad.color = panelGameoverColor;
	}

	public void PressTouchPad() {
		// Steering starts at once; the unite UI is restored 0.05 s later by CheckPressPos.
		pressPad = true;

		Invoke ("CheckPressPos", 0.05f);
	}

	void CheckPressPos() {
		// ReleaseTouchPad hides the unite UI but keeps statusUnite, so pressing again while still
		// united shows it again.
		if (statusUnite) {
			// ユナイトマークの表示のオン
			if (_unitedMark) {
				_unitedMark.SetActive (true);
			}

			uWeaponSliderR.alpha = 1F;
			uWeaponSlider.alpha = 1F;
			weaponFireLine.isEnabled = true;
		}
	}


	public void ReleaseTouchPad() {
		// Releasing stops steering, may drop a bomb, and hides the bomb effects and unite UI.
		pressPad = false;


		// While paused (time scale 0) or on the bonus stage, releasing never drops a bomb.
		if (Time.timeScale > 0F && ProjectData.currentStatus != 3) {

			// A full charge drops an unscaled bomb; a fighter already lost drops no bomb, but the
			// charge is still emptied.
			if (readyBomb) {
				if (ProjectData._fighterLife > 0) {				
				// ボンム

					GameObject newBomb = Instantiate (explosionWeapon, fighterTransform.position, fighterTransform.rotation);
				}
				// A fighter already lost drops no bomb: no sound, and it is not counted.
				if (soundPlay && ProjectData._fighterLife > 0) {					
					SoundManager.instanceSoundManager.weaponBomb.clip = SoundManager.instanceSoundManager.weaponBombFullPowerClip;
					SoundManager.instanceSoundManager.weaponBomb.volume = 1F;
					SoundManager.instanceSoundManager.weaponBomb.Play ();		
				}

				// Both branches empty the charge and reset the slider and label to 0.
				readyBomb = false;
				chargeBomb = 0F;
				bombSlider.value = 0F;
				labelBomb.text = "0";

				if (ProjectData._fighterLife > 0)
					ProjectData.countBomb++;
				// A garbage collection is forced after each full-bomb release.
				System.GC.Collect ();
			} else {
				// A partial bomb needs a living fighter and more than 0.3 charge; at 0.3 or less
				// the charge is kept for later, though its effects are still turned off below.
				if (ProjectData._fighterLife > 0 && chargeBomb > 0.3F) {				
					// たまってる分だけボンを出す
					GameObject newBomb = Instantiate (explosionWeapon, fighterTransform.position, fighterTransform.rotation);
					// 強制の調整と表示比率 少し長めに調整
					float bombScale = chargeBomb * 0.8F;
					// Example at charge 0.5: bombScale is 0.4, so lifetime, tween delay and target
					// scale are multiplied by 0.4 and duration by 0.5. The ray effect reference is
					// cleared, and the sound volume is 0.5 × 0.5 + 0.3 = 0.55.
					newBomb.GetComponent<WeaponBomb> ().destoryTime *= bombScale;
					newBomb.GetComponent<WeaponBomb> ().effectRay = null;
					newBomb.GetComponent<TweenScale> ().delay *= bombScale;
					newBomb.GetComponent<TweenScale> ().duration *= chargeBomb;
					newBomb.GetComponent<TweenScale> ().to *= bombScale;

					if (soundPlay) {
						SoundManager.instanceSoundManager.weaponBomb.clip = SoundManager.instanceSoundManager.weaponBombSmallClip;
						SoundManager.instanceSoundManager.weaponBomb.volume = chargeBomb * 0.5F + 0.3F;
						SoundManager.instanceSoundManager.weaponBomb.Play ();
					}

					readyBomb = false;
					chargeBomb = 0F;
					bombSlider.value = 0F;
					labelBomb.text = "0";
				}
			}

			// 演出オブジェクトをオフ
			effectReadyBomb.transform.localScale = Vector3.zero;
			// Reached on each release while running and off status 3, whatever the charge.
			effectReadyBombFinger.SetActive (false);
			effectFullBomb.SetActive (false);
		}



		// This part also runs while paused and on status 3.
		if (_unitedMark) {
			_unitedMark.SetActive (false);
		}

		uWeaponSliderR.alpha = 0.5F;
		uWeaponSlider.alpha = 0.5F;
		weaponFireLine.isEnabled = false;
	}

	/*
	 * ボンパ関連の処理
	 */
	public void ChargeBomb(int n) {
		// Charging is ignored after a clear or game over.
		if (gameClear) {

		} else {
			if (chargeBomb < 1F) {
				// Each unit adds 0.00005, so 2000 units add 0.1 and filling from 0 takes 20,000; a
				// last step can overshoot, for example 0.98 + 0.05 gives 1.03.
				chargeBomb += n * 0.00005f;
				bombSlider.value = chargeBomb;
				labelBomb.text = ((int)(chargeBomb * 100F)).ToString();

				if (chargeBomb > 0.3F) {
					// The ready sound plays when the finger effect turns on; ReleaseTouchPad turns
					// it off, so it plays again the next time the charge passes 0.3.
					if (!effectReadyBombFinger.activeSelf) {
						effectReadyBombFinger.SetActive (true);
						// エフェクトのサイズをリセット
						effectReadyBomb.transform.localScale = Vector3.one;
						SoundManager.instanceSoundManager.PlayEtcAudio (3);
					}
				}

			}
			if (chargeBomb >= 1F) {
				// Charging above 1 is not needed. The ready state is entered once, by the charge
				// that reaches 1, and held until release.
				if (!readyBomb) {
					readyBomb = true;
					bombSlider.value = 1F;
					labelBomb.text = "100";

					// エフェクトのサイズをリセット
					effectReadyBomb.transform.localScale = Vector3.one;
					// エフェクトをオンに戻す
					effectReadyBombFinger.SetActive (true);
					effectFullBomb.SetActive (true);
				}
			}

			// エフェクトのサイズを変えていく処理
			effectReadyBombFinger.transform.localScale = new Vector3 (1F + chargeBomb, 1F + chargeBomb, 1F + chargeBomb);
		}
	}

	//	クリア時のアウトロ再生
	void GameClearOutro() {
		// Removes the fighter from collisions and reparents it under this object, so the outro in
		// Update moves it in the root's local space.
		fighterTransform.GetComponent<SphereCollider> ().enabled = false;
		// The fighter first eases toward the root's origin (clearPlayerPos is zero) until
		// GameClearPosZero sets the target to Z 100.
		fighterTransform.parent = gameObject.transform;

		_fighterMain.SendMessage ("StopFire");
		for (int i=0; i<maxWingman; i++) {
			if (currentWingman [i]) {
				currentWingman[i].SendMessage("StopFire", SendMessageOptions.DontRequireReceiver);
				currentWingman[i].SendMessage("ColliderOff", SendMessageOptions.DontRequireReceiver);
			}
		}
		for (int i=0; i<maxTrackingWingman; i++) {
			if (currentTrackingWingman [i]) {
				currentTrackingWingman[i].SendMessage("StopFire", SendMessageOptions.DontRequireReceiver);
				currentTrackingWingman[i].SendMessage("ColliderOff", SendMessageOptions.DontRequireReceiver);
			}		
		}

		// gameClear must be set before ReleaseTouchPad so that Update's outro branch takes over
		// once pressPad is false.
		gameClear = true;

		// A release here can still drop a bomb if one is charged, since ReleaseTouchPad does not
		// check gameClear.
		ReleaseTouchPad ();
		if (_unitedMark) {
			_unitedMark.SetActive (false);
		}

		// The bonus stage starts the fly-off sooner.
		if (ProjectData.currentStatus < 3) {
			Invoke ("GameClearPosZero",4F);
		} else {
			Invoke ("GameClearPosZero",1.8F);
		}
	}
	void GameClearPosZero() {

		// Attaches the outro effect to the fighter and to each active wingman, so it travels with
		// them.
		GameObject excitedV = Instantiate (effectPlayerOutro, fighterTransform.position, fighterTransform.rotation);
		excitedV.transform.parent = fighterTransform;
		for (int i=0; i<maxWingman; i++) {
			if (currentWingman [i].activeSelf) {
				GameObject excitedW = Instantiate (effectPlayerOutro, currentWingman[i].transform.position, fighterTransform.rotation);
				excitedW.transform.parent = currentWingman[i].transform;
			}
		}
		for (int i=0; i<maxTrackingWingman; i++) {
			if (currentTrackingWingman [i].activeSelf) {
				GameObject excitedT = Instantiate (effectPlayerOutro, currentTrackingWingman[i].transform.position, fighterTransform.rotation);
				excitedT.transform.parent = currentTrackingWingman[i].transform;
			}
		}
		SoundManager.instanceSoundManager.PlayEtcAudio(4);

		// Gives the outro branch in Update its fly-off target, 100 units ahead in the root's local
		// space.
		clearPlayerPos = new Vector3 (0F, 0F, 100F);
		// A one-off increase of about four frames' worth of time, roughly 0.067 at 60 fps; the
		// outro moves at a tenth of playerSpeed.
		playerSpeed += Time.deltaTime*4F;
	}

	void PauseGame() {
		// Pausing ends any shake at once and returns the camera to its rest position.
		CameraNoiseOff();
	}

	void ResumeGame() {

	}

	void CameraNoise() {
		cameraNoiseOn = true;
		// Each shake lasts 0.25 s from the latest hit.
		CancelInvoke ("CameraNoiseOff");
		Invoke ("CameraNoiseOff", 0.25F);
	}
	void CameraNoiseOff() {
		// Clears the shake flag and puts the camera back at cameraPos, so no offset is left
		// behind.
		CancelInvoke ("CameraNoise");
		cameraNoiseOn = false;
		cameraMain.transform.localPosition = cameraPos;
	}

	void SetBaseColor() {
		// Puts the normal colours back on the shared fighter and wingman materials; called at
		// start, when invincibility ends and at game over.
		fighterMaterial.color = fighterColor;
		wingmanMaterial.color = wingmanColor;
	}
}
