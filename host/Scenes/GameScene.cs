// Scene 3_inGame: built with the objects, components and inspector values its scripts read.
using UnityEngine;
using static Host.Kit;

namespace Host
{
	public static partial class GameScene
	{
		public static void Build()
		{
			Arsenal();
			Tutorial();
		}

		// Parts added in GameScene.*.cs; they run last and find what they need with Engine.Find.
		static partial void Arsenal();
		static partial void Tutorial();
	}
}
