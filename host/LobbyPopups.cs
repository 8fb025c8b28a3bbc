// The lobby's pop-up prefabs (purchase, invite, mail, missions, notices, options, game mode), the event chain and
// the Tutorial and Credit scenes.
using System;
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static class LobbyPopups
	{
		public static void Register()
		{
		}

		// Sets the Lobby's pop-up prefab fields.
		public static void Fill(Lobby lobby)
		{
		}

		public static void Build(string name)
		{
			switch (name)
			{
			case "Tutorial":
				break;
			case "Credit":
				break;
			}
		}
	}
}
