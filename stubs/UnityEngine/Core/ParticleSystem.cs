// Stand-in for the Unity engine (UnityEngine): ParticleSystem as a timer (alive while emitting and for one particle lifetime after).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		[System.NonSerialized]
		bool emitting;
		[System.NonSerialized]
		float startedAt;
		[System.NonSerialized]
		float stoppedAt = float.NegativeInfinity;

		// Defaults suit one-shot effects: a short burst that does not loop or start by itself.
		public float duration { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; }
		public float startLifetime { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;

		// How many times Play has been called.
		public int timesPlayed { get; private set; }

		float EmitEnd
		{
			get
			{
				if (emitting)
				{
					return loop ? float.PositiveInfinity : startedAt + duration;
				}
				return stoppedAt;
			}
		}

		// Read by the host's `get` command (a test checks it).
		public bool isPlaying
		{
			get { return emitting && Time.time < EmitEnd; }
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			timesPlayed++;
			emitting = true;
			startedAt = Time.time;
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			if (emitting)
			{
				stoppedAt = System.Math.Min(Time.time, EmitEnd);
				emitting = false;
			}
		}

		public bool IsAlive()
		{
			return IsAlive(true);
		}

		public bool IsAlive(bool withChildren)
		{
			return Time.time < EmitEnd + startLifetime;
		}

		internal override void OnEngineActivated()
		{
			if (playOnAwake)
			{
				Play();
			}
		}

		internal override void OnEngineDeactivated()
		{
			emitting = false;
			stoppedAt = float.NegativeInfinity;
		}
	}
}
