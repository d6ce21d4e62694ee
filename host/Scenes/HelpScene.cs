// Scene 6_Help: built with the objects, components and inspector values its scripts read.
using UnityEngine;
using static Host.Kit;

namespace Host
{
	public static class HelpScene
	{
		public static void Build()
		{
		}
	}
}
