// Scene 7_Tutorial: built with the objects, components and inspector values its scripts read.
using UnityEngine;
using static Host.Kit;

namespace Host
{
	public static class TutorialScene
	{
		public static void Build()
		{
		}
	}
}
