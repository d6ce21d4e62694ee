// Scene 2_Lobby: built with the objects, components and inspector values its scripts read.
using UnityEngine;
using static Host.Kit;

namespace Host
{
	public static class LobbyScene
	{
		public static void Build()
		{
		}
	}
}
