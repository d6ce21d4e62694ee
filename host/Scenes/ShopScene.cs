// Scene 5_Shop: built with the objects, components and inspector values its scripts read.
using UnityEngine;
using static Host.Kit;

namespace Host
{
	public static class ShopScene
	{
		public static void Build()
		{
		}
	}
}
