// Scene 2_Lobby: built with the objects, components and inspector values its scripts read.
using UnityEngine;
using static Host.Kit;

namespace Host
{
	public static partial class LobbyScene
	{
		public static void Build()
		{
			Panels();
		}

		// The lobby panels (LobbyScene.Panels.cs) run last and find what they need with Engine.Find.
		static partial void Panels();
	}
}
