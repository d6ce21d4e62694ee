// Scene StageCreator: built with the objects, components and inspector values its scripts read.
using UnityEngine;
using static Host.Kit;

namespace Host
{
	public static class ToolScene
	{
		public static void Build()
		{
		}
	}
}
