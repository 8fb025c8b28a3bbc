// The Lobby, Tutorial and Credit scenes and the lobby's prefabs, built as the plainest objects the scripts need.
using System;
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static class LobbyScene
	{
		// Adds the lobby's prefab builders to Assets.Builders.
		public static void Register()
		{
			LobbyPopups.Register();
		}

		public static void Build(string name)
		{
			switch (name)
			{
			case "Lobby":
				Lobby();
				break;
			default:
				LobbyPopups.Build(name);
				break;
			}
		}

		static void Lobby()
		{
			GameObject lobby = Root("Lobby");
			Add<FadeInOut>(lobby).fadeTime = 0.5f;
			Lobby script = Add<Lobby>(lobby);
			LobbyPopups.Fill(script);
		}
	}
}
