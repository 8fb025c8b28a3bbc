// The stage scene, the wave bundles' main assets and the stage's prefabs (characters, zombies, items, HUD).
using System;
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static class StageScene
	{
		// The stage scene's name: the code never names it; the Loading scene's LoadLevel.levelName does.
		public const string Name = "Stage";

		// Adds the stage's prefab and bundle builders to Assets.Builders.
		public static void Register()
		{
			StageMore.Register();
		}

		public static void Build()
		{
			GameObject stage = Root("Stage");
			Stage script = Add<Stage>(stage);
			StageMore.Fill(script);
		}
	}
}
