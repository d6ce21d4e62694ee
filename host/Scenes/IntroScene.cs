// Scene 1_Intro: the boot singletons, the save data setup and the touch-to-start screen.
using UnityEngine;
using static Host.Kit;

namespace Host
{
	public static class IntroScene
	{
		public static void Build()
		{
			// Every Audio call hangs its result on the SoundManager object itself. Clip and Clips
			// get only a name, and for Clips a count as well.
			GameObject sound = Obj("SoundManager");
			Add<SoundManager>(sound, s =>
			{
				s.hitFighter = Audio(sound, "hitFighter");
				s.destroyFighter = Audio(sound, "destroyFighter");
				s.hitShield = Audio(sound, "hitShield");
				s.destoryShield = Audio(sound, "destoryShield");
				s.weaponBomb = Audio(sound, "weaponBomb");
				s.weaponBombSmallClip = Clip("weaponBombSmall");
				s.weaponBombFullPowerClip = Clip("weaponBombFullPower");
				s.destroywingman = Audio(sound, "destroywingman");
				s.bulletAudio = Audio(sound, "bulletAudio");
				s.bulletClip = Clips("bullet", 10);
				s.weaponAudio = Audio(sound, "weaponAudio");
				s.weaponClip = Clips("weapon", 10);
				s.getItemGem = Audio(sound, "getItemGem");
				s.getItem = Audio(sound, "getItem");
				s.getItemClip = Clips("item", 10);
				// Explosions, large explosions and hits each get three separate entries, numbered
				// 0 to 2 in their names.
				s.explosion = new[] { Audio(sound, "explosion0"), Audio(sound, "explosion1"), Audio(sound, "explosion2") };
				s.explosionLarge = new[] { Audio(sound, "explosionLarge0"), Audio(sound, "explosionLarge1"), Audio(sound, "explosionLarge2") };
				s.hitSound = new[] { Audio(sound, "hitSound0"), Audio(sound, "hitSound1"), Audio(sound, "hitSound2") };
				s.etcAudio = Audio(sound, "etcAudio");
				s.etcAudioClip = Clips("etc", 10);
				s.uiSound = Audio(sound, "uiSound");
				s.uiSoundClip = Clips("ui", 35);
				s.ambientMusic = Audio(sound, "ambientMusic");
				s.lobbyAmbientMusicClip = Clip("lobbyMusic");
				s.mapAmbientMusicClip = Clip("mapMusic");
				s.ambientMusicClip = Clips("music", 5);
			});

			GameObject iap = Obj("IAPManager");
			// The purchase progress panel is a child of the IAPManager object, so it is built with
			// the other boot objects.
			Add<IAPManager>(iap, m => m.purchaseProgressPanel = Obj("PurchaseProgressPanel", iap));
			Add<AdMobManager>(Obj("AdMobManager"));
			Add<IGAWBootstrap>(Obj("IGAWBootstrap"));

			SetupData setup = Add<SetupData>(Obj("SetupData"), s =>
			{
				// There are ten fighter slots and ten wingman slots. Only slot 0 starts at level
				// 1; every other slot starts at -2, and every wingman starts with bulletPower 1.
				s.statusFighter = new StatusFighter[10];
				s.statusWingman = new StatusWingman[10];
				for (int i = 0; i < 10; i++)
				{
					s.statusFighter[i] = new StatusFighter { level = i == 0 ? 1 : -2 };
					s.statusWingman[i] = new StatusWingman { level = i == 0 ? 1 : -2, bulletPower = 1 };
				}
				// Eleven counts, one more than the ten status slots, so indexes 0 through 10 all
				// have an entry.
				s.amountWingmanByLevel = new[] { 1, 1, 2, 2, 3, 4, 4, 4, 4, 4, 4 };
			});

			GameObject intro = Obj("IntroManager");
			IntroManager manager = Add<IntroManager>(intro, m =>
			{
				m.scene1 = "2_Lobby";
				m.colliderObject = Obj("BlockCollider", intro, false);
			});
			GameObject root = Obj("UI Root");
			// The start button wires two IntroManager handlers, StartToTouchSound and GotoScene1,
			// to one click. The delete button targets SetupData instead.
			Button(root, "ButtonStart", manager, "StartToTouchSound", "GotoScene1");
			Button(root, "ButtonDeleteData", setup, "DeletePlayerPrefs");
		}
	}
}
