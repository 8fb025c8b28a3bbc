// Stand-in for Unity's Android bridge (engine stand-in): AndroidJavaClass/AndroidJavaObject call the host's registered objects; UnitySendMessage is queued for the next frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal object target;

		internal AndroidJavaObject(object target)
		{
			this.target = target;
		}

		public void Call(string methodName, params object[] args)
		{
			args = args ?? new object[0];
			foreach (MethodInfo m in target == null ? new MethodInfo[0] : target.GetType().GetMethods())
			{
				if (m.Name != methodName || m.GetParameters().Length != args.Length)
					continue;
				try
				{
					m.Invoke(target, args);
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
				return;
			}
			// Unlike Unity, where calling a missing Java method throws an AndroidJavaException, a
			// missing method is only logged here.
			Debug.Log("AndroidJavaObject: no method " + methodName);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			object v = null;
			if (target != null)
			{
				FieldInfo f = target.GetType().GetField(fieldName);
				PropertyInfo p = target.GetType().GetProperty(fieldName);
				v = f != null ? f.GetValue(target) : p != null ? p.GetValue(target, null) : null;
			}
			if (typeof(FieldType) == typeof(AndroidJavaObject))
				v = new AndroidJavaObject(v);
			return v == null ? default(FieldType) : (FieldType)v;
		}

		/// <summary>
		/// This releases nothing in this stub. In Unity it frees the underlying Java object
		/// reference.
		/// </summary>
		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		static readonly Dictionary<string, object> registry = new Dictionary<string, object>();
		static readonly Queue<string[]> queue = new Queue<string[]>();

		public AndroidJavaClass(string className) : base(Lookup(className))
		{
		}

		static object Lookup(string className)
		{
			object o;
			lock (registry)
				return registry.TryGetValue(className, out o) ? o : null;
		}

		public static void Register(string className, object target)
		{
			lock (registry)
				registry[className] = target;
		}

		public static void UnitySendMessage(string objectName, string methodName, string message)
		{
			lock (queue)
				queue.Enqueue(new string[] { objectName, methodName, message });
		}

		internal static void Deliver()
		{
			string[][] items;
			lock (queue)
			{
				items = queue.ToArray();
				queue.Clear();
			}
			foreach (string[] m in items)
			{
				GameObject go = GameObject.Find(m[0]);
				if (go == null)
					Debug.Log("UnitySendMessage: no object " + m[0]);
				else
					go.SendMessage(m[1], m[2]);
			}
		}

		internal static void Clear()
		{
			lock (queue)
				queue.Clear();
		}
	}
}
