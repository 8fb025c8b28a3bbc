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

		public static UnityEngine.Object Load(string path, Type type)
		{
			UnityEngine.Object asset;
			if (!_made.TryGetValue(path, out asset))
			{
				asset = Make(path);
				_made[path] = asset;
			}
			return asset;
		}

		static UnityEngine.Object Make(string path)
		{
			switch (path)
			{
			case "GUI/UI Connecting":
				return Prefab("UI Connecting");
			case "GUI/UI Notice":
				return Notice();
			}
			return null;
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
