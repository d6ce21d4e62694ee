// Scene StageCreator (a developer's tool, loaded with `load StageCreator`): ToolStageCreator writes
// a random stage table for the enemies of enemyInfo to its log label.
using UnityEngine;
using static Host.Kit;

namespace Host
{
	public static class ToolScene
	{
		public static void Build()
		{
			GameObject root = Obj("UI Root");
			GameObject tool = Obj("ToolStageCreator");
			ToolStageCreator c = Add<ToolStageCreator>(tool, t =>
			{
				t.enemyTypeName = new[] { "tracker", "fighter", "shooter", "bomb", "rotate", "sShooter", "unique", "boss", "middleBoss" };
				// enemyType indexes enemyTypeName; enemyNo is the row within that type in enemyInfo.
				int[,] pool = { { 0, 0, 4 }, { 0, 1, 2 }, { 1, 0, 3 }, { 1, 1, 2 }, { 2, 0, 2 }, { 3, 0, 1 }, { 4, 0, 1 }, { 5, 0, 1 } };
				t.enemy = new ToolStageMaker[pool.GetLength(0)];
				for (int i = 0; i < t.enemy.Length; i++)
					t.enemy[i] = new ToolStageMaker { enemyType = pool[i, 0], enemyNo = pool[i, 1], createRatio = pool[i, 2] };
				t.playTime = 30f;
				t.log = Label(root, "LabelLog");
			});
			Add<ToolStageChecker>(tool);
			Button(root, "ButtonMake", c, "MakeStageData");
		}
	}
}
