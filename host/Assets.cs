// The host's asset table: the prefabs and bundle assets the code loads by path, built once on first use.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static class Assets
	{
		static readonly Dictionary<string, UnityEngine.Object> _made = new Dictionary<string, UnityEngine.Object>();
		// Builders of the prefabs and bundle assets by path ("bundle:<file>" for a bundle's main asset); each part of
		// the host adds its own (boot here, LobbyScene and StageScene theirs).
		public static readonly Dictionary<string, Func<UnityEngine.Object>> Builders = new Dictionary<string, Func<UnityEngine.Object>>();

		static Assets()
		{
			Builders["GUI/UI Connecting"] = () => Prefab("UI Connecting");
			Builders["GUI/UI Notice"] = Notice;
			LobbyScene.Register();
			StageScene.Register();
		}

		public static UnityEngine.Object Load(string path, Type type)
		{
			UnityEngine.Object asset;
			if (!_made.TryGetValue(path, out asset))
			{
				Func<UnityEngine.Object> build;
				asset = Builders.TryGetValue(path, out build) ? build() : null;
				_made[path] = asset;
			}
			return asset;
		}

		static GameObject Notice()
		{
			GameObject go = Prefab("UI Notice");
			UINotice notice = Add<UINotice>(go);
			notice.labelTitle = Label(go, "title");
			notice.labelText = Label(go, "text");
			notice.buttonOK = Button(go, "OK", go, "OnClickOK");
			notice.buttonYes = Button(go, "Yes", go, "OnClickYes");
			notice.buttonNo = Button(go, "No", go, "OnClickNo");
			return go;
		}
	}
}
