// What the later stage jobs add: sentry guns and assist units, character specials, revival, relay and pause
// popups, the boss, survival sectors, the result screens and infected friends.
using System;
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static class StageMore
	{
		public static void Register()
		{
		}

		// Sets the Stage's fields for these parts.
		public static void Fill(Stage stage)
		{
		}
	}
}
