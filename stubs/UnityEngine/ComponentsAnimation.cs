// Stand-in for Unity's legacy Animation, AnimationState, AnimationClip and AnimationEvent (engine stand-in): clip states advanced by game time, clip events sent by SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
		List<AnimationEvent> list = new List<AnimationEvent>();

		public AnimationEvent[] events
		{
			get { return list.ToArray(); }
			set
			{
				list.Clear();
				foreach (AnimationEvent e in value)
					AddEvent(e);
			}
		}

		public void AddEvent(AnimationEvent evt)
		{
			int i = list.Count;
			while (i > 0 && list[i - 1].time > evt.time)
				i--;
			list.Insert(i, evt);
		}

		internal void Collect(List<AnimationEvent> into, float from, float to)
		{
			foreach (AnimationEvent e in list)
				if (e.time >= from && e.time < to)
					into.Add(e);
		}
	}

	public class AnimationState
	{
		internal Animation owner;
		internal bool playing;
		internal int serial;
		public float time;
		public float speed = 1f;
		public int layer;
		public WrapMode wrapMode;
		public string name;

		public AnimationClip clip { get; internal set; }
		public float length { get { return clip.length; } }

		/// <summary>
		/// This has an empty body in this stub, so the transform is ignored. In Unity it limits the
		/// state to that part of the hierarchy.
		/// </summary>
		public void AddMixingTransform(Transform mix)
		{
		}

		internal void Halt()
		{
			if (playing)
				serial++;
			playing = false;
			time = 0f;
		}

		internal void Step(float dt)
		{
			float len = length, t0 = time, t1 = t0 + dt * speed;
			WrapMode w = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode;
			List<AnimationEvent> due = new List<AnimationEvent>();
			if (w == WrapMode.Loop || w == WrapMode.PingPong)
			{
				if (len > 0f)
				{
					int k = 0;
					for (float c = (float)Math.Floor(t0 / len) * len; c < t1 && k < 100; c += len, k++)
						clip.Collect(due, t0 - c, t1 - c);
				}
				time = t1;
			}
			else if (t1 >= len)
			{
				clip.Collect(due, t0, float.MaxValue);
				if (w == WrapMode.ClampForever)
					time = t1;
				else
					Halt();
			}
			else
			{
				clip.Collect(due, t0, t1);
				time = t1;
			}
			int n = serial;
			foreach (AnimationEvent e in due)
			{
				if (serial != n || owner == null || !owner.enabled || !owner.gameObject.activeInHierarchy)
					break;
				if (string.IsNullOrEmpty(e.functionName))
					continue;
				object arg = e;
				if (e.objectReferenceParameter != null)
					arg = e.objectReferenceParameter;
				else if (!string.IsNullOrEmpty(e.stringParameter))
					arg = e.stringParameter;
				else if (e.intParameter != 0)
					arg = e.intParameter;
				else if (e.floatParameter != 0f)
					arg = e.floatParameter;
				owner.gameObject.SendMessage(e.functionName, arg, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public class Animation : Behaviour
	{
		public WrapMode wrapMode;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		/// <summary>
		/// Unlike Unity, where an unknown name gives null, an unknown name here makes and keeps a
		/// new state with a blank clip of length 1. Play, CrossFade and EngineCopyFrom all rely on
		/// that.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (states.TryGetValue(name, out s))
					return s;
				AnimationClip c = new AnimationClip();
				c.name = name;
				return Add(c, name);
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states.Values)
					if (s.playing)
						return true;
				return false;
			}
		}

		AnimationState Add(AnimationClip clip, string name)
		{
			AnimationState s = new AnimationState();
			s.owner = this;
			s.clip = clip;
			s.name = name;
			s.wrapMode = clip.wrapMode;
			states[name] = s;
			return s;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null)
			{
				clip = new AnimationClip();
				clip.name = newName;
			}
			Add(clip, newName);
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s;
			return states.TryGetValue(name, out s) ? s.clip : null;
		}

		public bool IsPlaying(string name)
		{
			AnimationState s;
			return states.TryGetValue(name, out s) && s.playing;
		}

		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		/// <summary>
		/// This always returns true, because the indexer never fails. Unity returns false when
		/// there is no clip by that name.
		/// </summary>
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = this[animation];
			foreach (AnimationState o in states.Values)
				if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer))
					o.Halt();
			if (!s.playing)
			{
				s.playing = true;
				s.serial++;
			}
			return true;
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		/// <summary>
		/// Unlike Unity, fadeLength is ignored and there is no blending. The clip starts at once,
		/// and same-layer states are cut off as in Play.
		/// </summary>
		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public void Stop()
		{
			foreach (AnimationState s in states.Values)
				s.Halt();
		}

		public void Stop(string name)
		{
			AnimationState s;
			if (states.TryGetValue(name, out s))
				s.Halt();
		}

		internal override void EngineUpdate(float deltaTime)
		{
			foreach (AnimationState s in new List<AnimationState>(states.Values))
				if (s.playing)
					s.Step(deltaTime);
		}

		internal override void EngineCopyFrom(Component source, Func<object, object> remap)
		{
			base.EngineCopyFrom(source, remap);
			states.Clear();
			foreach (AnimationState s in ((Animation)source).states.Values)
			{
				AnimationState c = Add((AnimationClip)remap(s.clip), s.name);
				c.layer = s.layer;
				c.speed = s.speed;
				c.wrapMode = s.wrapMode;
			}
		}
	}
}
