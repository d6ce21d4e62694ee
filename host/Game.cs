// The engine host's part: registers the scene builders, starts 1_Intro and carries out the
// player's commands (clicks, touches, keys, waits) on simulated frames.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Host
{
	public static class Game
	{
		/// <summary>
		/// The object the last press command went down on, kept so the next release can send it the
		/// matching press-up; null while no press is open.
		/// </summary>
		static GameObject pressed;

		/// <summary>
		/// Resets the engine and reloads the stored preferences before anything is registered, so
		/// each boot starts from the same state. The closing Step runs the first frame of 1_Intro,
		/// so the first command finds the intro already built.
		/// </summary>
		public static void Boot()
		{
			Engine.Reset();
			PlayerPrefs.Reload();
			Engine.Register("1_Intro", IntroScene.Build);
			Engine.Register("2_Lobby", LobbyScene.Build);
			Engine.Register("3_inGame", GameScene.Build);
			Engine.Register("5_Shop", ShopScene.Build);
			Engine.Register("6_Help", HelpScene.Build);
			Engine.Register("7_Tutorial", TutorialScene.Build);
			Engine.Register("StageCreator", ToolScene.Build);
			Engine.Load("1_Intro");
			Engine.Step();
		}

		/// <summary>
		/// Uses the invariant culture so "0.5" reads the same on any machine; text that is not a
		/// number throws instead of giving a value.
		/// </summary>
		static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		// Carries out one command line and returns what it has to say (empty when nothing).
		public static string Command(string line)
		{
			// Runs of spaces collapse, so "click  ButtonPause" gives ["click", "ButtonPause"]. A
			// blank line gives no words and returns before any frame is stepped.
			string[] p = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (p.Length == 0) return string.Empty;
			// The second word is looked up for every command, even where it is a number (move,
			// wait); those cases never read target. A missing third or fourth word for press or
			// move throws on the array index.
			GameObject target = p.Length > 1 ? Engine.Find(p[1]) : null;
			string result = string.Empty;
			switch (p[0])
			{
				case "click":
					if (target == null) return "no object " + p[1];
					// A refused click still falls through to the frame step below; only its
					// message differs.
					if (!UICamera.Click(target)) result = "cannot click " + p[1];
					break;
				case "press":
					if (target == null) return "no object " + p[1];
					pressed = target;
					// The position is the third and fourth words, as in "press TouchPad 540 500".
					Input.Press(new Vector2(Number(p[2]), Number(p[3])));
					UICamera.Press(target, true);
					break;
				case "move":
					Input.Move(new Vector2(Number(p[1]), Number(p[2])));
					break;
				case "release":
					Input.Release();
					// A release with no open press only lifts the input.
					if (pressed != null) UICamera.Press(pressed, false);
					pressed = null;
					break;
				case "key":
					if (p[1] == "escape") Input.PressKey(KeyCode.Escape);
					break;
				case "wait":
					// Time passes only through Engine.Run here, with no extra Step afterward.
					Engine.Run(Number(p[1]));
					return string.Empty;
				case "show":
					return target == null ? "no object " + p[1] : Show(target);
				case "pause":
				case "resume":
					// Both words share one call: the flag is true for pause and false for resume.
					Engine.SendToAll("OnApplicationPause", p[0] == "pause");
					break;
				case "load":
					Application.LoadLevel(p[1]);
					break;
				case "quit":
					Application.Quit();
					return string.Empty;
				default:
					return "unknown command " + p[0];
			}
			// The scene is noted before stepping so that a load (for example "load 2_Lobby") shows
			// up as a changed name after the Step.
			string scene = Engine.loadedScene;
			Engine.Step();
			// A newly loaded scene shows its first frame before the player can touch it.
			if (Engine.loadedScene != scene) Engine.Step();
			return result;
		}

		/// <summary>
		/// Builds one line such as Score: active text="120", with the parts always in this order
		/// and each present only when that component exists. The bar value keeps up to three
		/// decimals, so 0.5 prints as 0.5.
		/// </summary>
		static string Show(GameObject go)
		{
			StringBuilder s = new StringBuilder(go.name + ":");
			s.Append(go.activeInHierarchy ? " active" : " inactive");
			UILabel label = go.GetComponent<UILabel>();
			if (label != null) s.Append(" text=\"" + label.text + "\"");
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null) s.Append(" sprite=" + sprite.spriteName);
			UIProgressBar bar = go.GetComponent<UIProgressBar>();
			if (bar != null) s.Append(" value=" + bar.value.ToString("0.###", CultureInfo.InvariantCulture));
			UIButton button = go.GetComponent<UIButton>();
			if (button != null) s.Append(button.isEnabled ? " enabled" : " disabled");
			return s.ToString();
		}
	}
}
