// Scene 3_inGame: built with the objects, components and inspector values its scripts read.
using UnityEngine;
using static Host.Kit;

namespace Host
{
	public static class GameScene
	{
		public static void Build()
		{
		}
	}
}
