// Stand-in for Unity's GameObject, Component, Behaviour and MonoBehaviour (engine stand-in): components, activation, lookups, SendMessage and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool self = true, prefab, keep;
		Transform t;
		string _tag = "Untagged";

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool prefab)
		{
			_name = name;
			this.prefab = prefab;
			t = new Transform();
			t.Attach(this);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return t; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any integer is stored as the layer here; Unity rejects a value outside 0 to 31 with an
		/// error.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws for a tag not
		/// defined in the project's tag list.
		/// </summary>
		public string tag { get { return _tag; } set { _tag = value; } }
		public bool activeSelf { get { return self; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform p = t; p != null; p = p.parent)
					if (!p.gameObject.self)
						return false;
				return !destroyed;
			}
		}

		internal bool InScene { get { return !t.root.gameObject.prefab && !destroyed; } }
		internal bool Live { get { return activeInHierarchy && InScene; } }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public void SetActive(bool value)
		{
			if (self == value)
				return;
			self = value;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.type != null && !r.type.IsAbstract && GetComponent(r.type) == null)
					AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.Attach(this);
			c.EngineLive(Live);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
				Engine.Apply(new List<MonoBehaviour> { mb });
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T)
					return (T)c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T)
					list.Add((T)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> list = new List<T>();
			if (includeInactive || activeInHierarchy)
				Gather(list, includeInactive);
			return list.ToArray();
		}

		void Gather<T>(List<T> list, bool inactive) where T : Component
		{
			foreach (Component c in components)
				if (c is T)
					list.Add((T)c);
			foreach (Transform child in t.children)
				if (inactive || child.gameObject.self)
					child.gameObject.Gather(list, inactive);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Send(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal bool Send(string methodName, object value)
		{
			if (!activeInHierarchy)
				return false;
			bool any = false;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed)
					continue;
				MethodInfo m = Engine.Method(mb.GetType(), methodName, value == null ? null : value.GetType(), true);
				if (m == null)
					continue;
				any = true;
				Engine.Invoke(m, mb, value);
			}
			return any;
		}

		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string path = rooted ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (go._name != first || (rooted && go.t.parent != null))
					continue;
				if (slash < 0)
					return go;
				Transform c = go.t.Find(path.Substring(slash + 1));
				if (c != null && c.gameObject.Live)
					return c.gameObject;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array here, and null from the single-object
		/// finders, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.LiveObjects())
				if (go._tag == tag)
					list.Add(go);
			return list.ToArray();
		}
	}

	public class Component : Object
	{
		GameObject go;

		internal void Attach(GameObject owner)
		{
			go = owner;
			owner.components.Add(this);
		}

		/// <summary>
		/// This still returns the owner after the component is destroyed; Unity throws a
		/// MissingReferenceException when a destroyed component is accessed.
		/// </summary>
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public Animation animation { get { return go.animation; } }
		public AudioSource audio { get { return go.audio; } }
		public Camera camera { get { return go.camera; } }
		public Collider collider { get { return go.collider; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }
		public Renderer renderer { get { return go.renderer; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }

		// Told whenever the object's activation may have changed (live: active in a scene).
		internal virtual void EngineLive(bool live)
		{
		}

		internal virtual void EngineUpdate(float deltaTime)
		{
		}

		internal virtual void EngineCopyFrom(Component source, Func<object, object> remap)
		{
			Engine.CopyFields(source, this, remap, 0);
		}
	}

	public class Behaviour : Component
	{
		internal bool on = true;

		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value)
					return;
				on = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && !mb.destroyed)
					Engine.Apply(new List<MonoBehaviour> { mb });
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, called;
		internal List<Coroutine> running = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartRoutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.Method(GetType(), methodName, value == null ? null : value.GetType(), true);
			IEnumerator e = m == null ? null : Engine.Invoke(m, this, value) as IEnumerator;
			if (e == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Engine.StartRoutine(this, e, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in running.ToArray())
				if (c.name == methodName)
					c.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in running.ToArray())
				c.Stop();
		}
	}
}
