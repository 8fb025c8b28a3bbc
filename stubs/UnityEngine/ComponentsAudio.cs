// Stand-in for Unity's AudioSource, AudioClip and ParticleSystem (engine stand-in): silent players that are playing for the clip's length or the system's duration in game time.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1f;
	}

	/// <summary>
	/// Unlike Unity, no audio is output in this stub. isPlaying only follows a game-time timer
	/// measured against clip.length.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		float time;
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			playing = clip != null;
			time = 0f;
		}

		public void Stop()
		{
			playing = false;
			time = 0f;
		}

		internal override void EngineUpdate(float deltaTime)
		{
			if (!playing)
				return;
			time += deltaTime;
			if (time < clip.length)
				return;
			if (loop && clip.length > 0f)
				time %= clip.length;
			else
				Stop();
		}
	}

	public class ParticleSystem : Component
	{
		public float duration = 1f;
		public bool loop;
		public bool playOnAwake = true;
		float t;
		bool playing;
		bool wasLive;

		public bool isPlaying { get { return playing; } }
		public float time { get { return t; } set { t = value; } }

		internal override void EngineLive(bool live)
		{
			if (live && !wasLive && playOnAwake)
				Begin();
			wasLive = live;
		}

		void Begin()
		{
			if (!playing)
				t = 0f;
			playing = true;
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			Begin();
			if (withChildren)
				foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
					p.Begin();
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			playing = false;
			if (withChildren)
				foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
					p.playing = false;
		}

		internal override void EngineUpdate(float deltaTime)
		{
			if (!playing)
				return;
			t += deltaTime;
			if (t < duration)
				return;
			if (loop && duration > 0f)
				t %= duration;
			else
			{
				t = duration;
				playing = false;
			}
		}
	}
}
