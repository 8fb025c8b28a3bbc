// Stand-in for Unity's player loop (engine stand-in): the host API `Engine` (frames, scenes, prefabs), lifecycle messages, cloning, destruction and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		public static string PersistentDataPath = Directory.GetCurrentDirectory();
		public static string DataPath = Directory.GetCurrentDirectory();
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		public static Func<string, Type, Object> AssetLoader;
		public static Action<string> SceneLoader;
		public static float FrameTime = 1f / 30f;
		public static HashSet<KeyCode> KeysHeld = new HashSet<KeyCode>();
		public static bool QuitRequested;
		public static int ExceptionCount;
		public static IWebProxy Proxy;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static string pendingLevel;
		static float fixedTime;
		static readonly Dictionary<ValueTuple<Type, string, Type, bool>, MethodInfo> methods = new Dictionary<ValueTuple<Type, string, Type, bool>, MethodInfo>();
		static readonly object Skip = new object();

		public static void Frame()
		{
			Time.Advance();
			Input.Snapshot();
			AndroidJavaClass.Deliver();
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.started || !mb.awoken || !mb.on || mb.destroyed || !mb.gameObject.Live)
					continue;
				mb.started = true;
				IEnumerator e = Call(mb, "Start") as IEnumerator;
				if (e != null)
					StartRoutine(mb, e, "Start");
			}
			fixedTime += Time.deltaTime;
			// At most 8 fixed steps run per frame, and any time left over carries into later
			// frames; Unity instead bounds the catch-up through Time.maximumDeltaTime.
			for (int n = 0; n < 8 && fixedTime >= Time.fixedDeltaTime - 1e-5f; n++)
			{
				fixedTime -= Time.fixedDeltaTime;
				Time.inFixed = true;
				Each("FixedUpdate");
				Time.inFixed = false;
			}
			Each("Update");
			Resume(false);
			foreach (GameObject go in LiveObjects())
			{
				foreach (Component c in go.components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (c is MonoBehaviour || c.destroyed || (b != null && !b.on) || !go.Live)
						continue;
					try
					{
						c.EngineUpdate(Time.deltaTime);
					}
					catch (Exception e)
					{
						Report(e);
					}
				}
			}
			try
			{
				Physics.EngineStep();
			}
			catch (Exception e)
			{
				Report(e);
			}
			Each("LateUpdate");
			Resume(true);
			for (int n = 0; n < 10; n++)
			{
				List<Object> due = new List<Object>();
				destroyQueue.RemoveAll(p => p.Value <= Time.time && Add(due, p.Key));
				if (due.Count == 0)
					break;
				foreach (Object o in due)
					DestroyNow(o);
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				DestroyScene(false);
				Application.level = level;
				try
				{
					if (SceneLoader != null)
						SceneLoader(level);
				}
				catch (Exception e)
				{
					Report(e);
				}
			}
		}

		static bool Add(List<Object> list, Object o)
		{
			list.Add(o);
			return true;
		}

		static void DestroyScene(bool all)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.prefab && (all || !go.keep))
					DestroyNow(go);
		}

		public static void Reset()
		{
			for (int n = 0; n < 3; n++)
				DestroyScene(true);
			routines.Clear();
			destroyQueue.Clear();
			pendingLevel = null;
			fixedTime = 0f;
			AndroidJavaClass.Clear();
			KeysHeld.Clear();
			Input.Snapshot();
			Input.Snapshot();
			Time.Reset();
			QuitRequested = false;
			ExceptionCount = 0;
			Application.level = "";
			PlayerPrefs.Unload();
		}

		public static void Quit()
		{
			foreach (MonoBehaviour mb in Behaviours())
				Call(mb, "OnApplicationQuit");
		}

		public static GameObject NewPrefab(string name)
		{
			return new GameObject(name, true);
		}

		public static GameObject MakePrefab(GameObject go)
		{
			go.transform.SetParent(null, false, false);
			go.prefab = true;
			Refresh(go);
			return go;
		}

		public static GameObject FindAny(string name)
		{
			foreach (GameObject go in objects)
				if (go._name == name && go.InScene)
					return go;
			return null;
		}

		internal static List<GameObject> LiveObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in objects)
				if (go.Live)
					list.Add(go);
			return list;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in LiveObjects())
				foreach (Component c in go.components)
					if (c is MonoBehaviour)
						list.Add((MonoBehaviour)c);
			return list;
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && mb.on && !mb.destroyed && mb.gameObject.Live)
					Call(mb, message);
		}

		internal static void Refresh(GameObject go)
		{
			Apply(new List<MonoBehaviour>(go.GetComponentsInChildren<MonoBehaviour>(true)));
			foreach (Component c in go.GetComponentsInChildren<Component>(true))
				c.EngineLive(c.gameObject.Live);
		}

		// Awake for every newly live behaviour first, then OnEnable/OnDisable where the state changed.
		internal static void Apply(List<MonoBehaviour> list)
		{
			foreach (MonoBehaviour mb in list)
			{
				if (!mb.awoken && !mb.destroyed && mb.gameObject.Live)
				{
					mb.awoken = true;
					Call(mb, "Awake");
				}
			}
			foreach (MonoBehaviour mb in list)
			{
				if (mb.destroyed)
					continue;
				bool live = mb.gameObject.Live, want = live && mb.on && mb.awoken;
				if (want != mb.called)
				{
					mb.called = want;
					Call(mb, want ? "OnEnable" : "OnDisable");
				}
				if (!mb.gameObject.Live)
					foreach (Coroutine c in mb.running.ToArray())
						c.Stop();
			}
		}

		internal static void DestroyNow(Object o)
		{
			// Destroying a Transform silently does nothing in this stub; Unity also refuses it,
			// but logs an error telling the caller to destroy the GameObject instead.
			if (o == null || o is Transform)
				return;
			GameObject go = o as GameObject;
			Component comp = o as Component;
			if (go == null && comp == null)
			{
				o.destroyed = true;
				return;
			}
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			if (go != null)
				list.AddRange(go.GetComponentsInChildren<MonoBehaviour>(true));
			else if (comp is MonoBehaviour)
				list.Add((MonoBehaviour)comp);
			foreach (MonoBehaviour mb in list)
			{
				if (mb.called && !mb.destroyed)
				{
					mb.called = false;
					Call(mb, "OnDisable");
				}
			}
			foreach (MonoBehaviour mb in list)
				if (mb.awoken && !mb.destroyed)
					Call(mb, "OnDestroy");
			foreach (MonoBehaviour mb in list)
				foreach (Coroutine c in mb.running.ToArray())
					c.Stop();
			if (go == null)
			{
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
				return;
			}
			if (go.destroyed)
				return;
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.destroyed = true;
				foreach (Component c in t.gameObject.components)
					c.destroyed = true;
			}
			go.transform.SetParent(null, false, false);
			objects.RemoveAll(g => g.destroyed);
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject src = comp != null ? comp.gameObject : original as GameObject;
			if (src == null)
				return original.CloneAsset();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component[]> pairs = new List<Component[]>();
			GameObject root = Build(src, map, pairs);
			Transform t = root.transform;
			t.localPosition = position.HasValue ? position.Value : src.transform.position;
			t.localRotation = position.HasValue ? rotation : src.transform.rotation;
			root._name = src._name + "(Clone)";
			Func<object, object> remap = delegate(object o)
			{
				Object k = o as Object, v;
				return k != null && map.TryGetValue(k, out v) ? v : o;
			};
			foreach (Component[] p in pairs)
			{
				try
				{
					p[1].EngineCopyFrom(p[0], remap);
				}
				catch (Exception e)
				{
					Report(e);
				}
			}
			Refresh(root);
			return comp != null ? map[comp] : root;
		}

		static GameObject Build(GameObject src, Dictionary<Object, Object> map, List<Component[]> pairs)
		{
			GameObject go = new GameObject(src._name);
			go.self = src.self;
			go.tag = src.tag;
			go.layer = src.layer;
			Transform t = go.transform, s = src.transform;
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			map[src] = go;
			map[s] = t;
			foreach (Component c in src.components)
			{
				if (c is Transform)
					continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.Attach(go);
				if (n is Behaviour)
					((Behaviour)n).on = ((Behaviour)c).on;
				map[c] = n;
				pairs.Add(new Component[] { c, n });
			}
			foreach (Transform child in s.children)
				Build(child.gameObject, map, pairs).transform.SetParent(t, false, false);
			return go;
		}

		// Unity's serialisation rules: public or [SerializeField] fields; Objects remapped; arrays, List<T> and [Serializable] classes deep-copied.
		internal static void CopyFields(object source, object target, Func<object, object> remap, int depth)
		{
			for (Type t = target.GetType(); t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						continue;
					object v = Copy(f.GetValue(source), f.FieldType, remap, depth);
					if (v != Skip)
						f.SetValue(target, v);
				}
			}
		}

		static object Copy(object v, Type type, Func<object, object> remap, int depth)
		{
			if (typeof(Object).IsAssignableFrom(type))
				return remap(v);
			if (type.IsValueType || type == typeof(string))
				return v;
			if (depth > 7)
				return Skip;
			if (type.IsArray && type.GetArrayRank() == 1)
			{
				if (v == null)
					return null;
				Array a = (Array)v, r = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e = Copy(a.GetValue(i), type.GetElementType(), remap, depth + 1);
					r.SetValue(e == Skip ? null : e, i);
				}
				return r;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				if (v == null)
					return null;
				IList r = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v)
				{
					object x = Copy(e, type.GetGenericArguments()[0], remap, depth + 1);
					r.Add(x == Skip ? null : x);
				}
				return r;
			}
			if (type.IsClass && !type.IsArray && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) && !(type.Namespace ?? "").StartsWith("System"))
			{
				// A null [Serializable] field stays null in the copy, unlike Unity, whose
				// serializer has no null for such classes and fills in a fresh instance.
				if (v == null)
					return null;
				object r;
				try
				{
					// The copy is made from the value's runtime type, so a subclass instance
					// survives cloning; Unity serializes such fields by their declared type and
					// drops the subclass.
					r = Activator.CreateInstance(v.GetType(), true);
				}
				catch (MissingMethodException)
				{
					r = RuntimeHelpers.GetUninitializedObject(v.GetType());
				}
				CopyFields(v, r, remap, depth + 1);
				return r;
			}
			return Skip;
		}

		// The method a message reaches: most derived declaration first; with an argument the one-parameter overload
		// that takes it (then a numeric conversion), else the parameterless one.
		internal static MethodInfo Method(Type type, string name, Type arg, bool allowArg)
		{
			ValueTuple<Type, string, Type, bool> key = new ValueTuple<Type, string, Type, bool>(type, name, arg, allowArg);
			MethodInfo found = null, zero = null, conv = null;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.ContainsGenericParameters)
						continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0)
					{
						if (zero == null)
							zero = m;
						continue;
					}
					if (ps.Length != 1 || !allowArg || ps[0].ParameterType.IsByRef)
						continue;
					Type p = ps[0].ParameterType;
					if (arg == null ? !p.IsValueType : p.IsAssignableFrom(arg))
					{
						if (found == null)
							found = m;
					}
					else if (conv == null && arg != null && Numeric(p) && Numeric(arg))
						conv = m;
				}
			}
			found = arg == null ? (zero ?? found) : (found ?? conv ?? zero);
			methods[key] = found;
			return found;
		}

		static bool Numeric(Type t)
		{
			return t.IsPrimitive && t != typeof(bool) && t != typeof(char);
		}

		internal static object Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = Method(mb.GetType(), name, null, false);
			return m == null ? null : Invoke(m, mb, null);
		}

		internal static object Invoke(MethodInfo m, object target, object value)
		{
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1)
				{
					Type p = ps[0].ParameterType;
					args = new object[] { value == null || p.IsInstanceOfType(value) ? value : Convert.ChangeType(value, p, CultureInfo.InvariantCulture) };
				}
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Report(e);
			}
			return null;
		}

		internal static void Report(Exception e)
		{
			ExceptionCount++;
			Debug.LogException(e);
		}

		internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (!mb.gameObject.Live)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.owner = mb;
			c.routine = routine;
			c.name = name;
			routines.Add(c);
			mb.running.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			object cur;
			try
			{
				if (!c.routine.MoveNext())
				{
					c.Stop();
					return;
				}
				cur = c.routine.Current;
			}
			catch (Exception e)
			{
				Report(e);
				c.Stop();
				return;
			}
			c.frame = Time.frameCount;
			c.wait = cur;
			if (cur is WaitForSeconds)
				c.until = Time.time + ((WaitForSeconds)cur).seconds;
			else if (cur is IEnumerator && !c.done)
				c.wait = StartRoutine(c.owner, (IEnumerator)cur, null);
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done)
					continue;
				if (c.owner.destroyed || !c.owner.gameObject.Live)
					c.Stop();
				else if (c.Ready(endOfFrame))
					Step(c);
			}
			routines.RemoveAll(c => c.done);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal object wait;
		internal int frame;
		internal float until;
		internal bool done;

		internal Coroutine()
		{
		}

		internal void Stop()
		{
			done = true;
			owner.running.Remove(this);
		}

		internal bool Ready(bool endOfFrame)
		{
			if (wait is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame)
				return false;
			if (wait is Coroutine)
				return ((Coroutine)wait).done;
			if (frame >= Time.frameCount)
				return false;
			if (wait is WWW)
				return ((WWW)wait).isDone;
			return !(wait is WaitForSeconds) || Time.time >= until;
		}
	}
}
