// Helpers with which the host builds scenes and prefabs: the plainest objects the scripts look up or bind.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static class Build
	{
		static readonly List<GameObject> _roots = new List<GameObject>();

		// A scene root: built inactive, so Awake and OnEnable run once its fields are set (End).
		public static GameObject Root(string name)
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			_roots.Add(go);
			return go;
		}

		// Activates the roots made since the last End, in order, as a scene load does.
		public static void End()
		{
			List<GameObject> roots = new List<GameObject>(_roots);
			_roots.Clear();
			foreach (GameObject go in roots)
			{
				go.SetActive(true);
			}
		}

		public static GameObject Prefab(string name)
		{
			return Engine.NewPrefab(name);
		}

		public static GameObject Child(GameObject parent, string name, bool active = true)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			go.SetActive(active);
			return go;
		}

		public static T Add<T>(GameObject go) where T : Component
		{
			return go.AddComponent<T>();
		}

		public static UILabel Label(GameObject parent, string name, bool active = true)
		{
			return Child(parent, name, active).AddComponent<UILabel>();
		}

		// A button object with its click sound: a click calls functionName on target.
		public static GameObject Button(GameObject parent, string name, GameObject target, string functionName, bool active = true)
		{
			GameObject go = Child(parent, name, active);
			go.AddComponent<BoxCollider>();
			go.AddComponent<UIButtonSound>();
			go.AddComponent<ControlButtonSound>();
			UIButtonMessage message = go.AddComponent<UIButtonMessage>();
			message.target = target;
			message.functionName = functionName;
			return go;
		}

		// A button that broadcasts a Messenger event, as the scenes' UIButtonBroadcastMessage buttons do.
		public static GameObject Broadcast(GameObject parent, string name, string message, bool active = true)
		{
			GameObject go = Child(parent, name, active);
			go.AddComponent<BoxCollider>();
			go.AddComponent<UIButtonSound>();
			go.AddComponent<ControlButtonSound>();
			go.AddComponent<UIButtonBroadcastMessage>().message = message;
			return go;
		}

		// A sound that follows the options' FX setting (ControlEffectSound), or the BGM setting (ControlBGM) for music.
		public static AudioSource Audio(GameObject go, float length, bool music = false)
		{
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = new AudioClip();
			source.clip.length = length;
			go.AddComponent(music ? typeof(ControlBGM) : typeof(ControlEffectSound));
			return source;
		}
	}
}
