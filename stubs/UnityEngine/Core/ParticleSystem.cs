// Stand-in for the Unity engine (UnityEngine): ParticleSystem as a timer (alive while emitting and for one particle lifetime after).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		// A one-shot burst of one second; each particle lives one second.
		const float Duration = 1f;
		const float StartLifetime = 1f;

		[System.NonSerialized]
		bool emitting;
		[System.NonSerialized]
		float startedAt;
		[System.NonSerialized]
		float stoppedAt = float.NegativeInfinity;

		public Color startColor { get; set; } = Color.white;

		float EmitEnd
		{
			get { return emitting ? startedAt + Duration : stoppedAt; }
		}

		// Read by the host's `get` command (a test checks it).
		public bool isPlaying
		{
			get { return emitting && Time.time < EmitEnd; }
		}

		public void Play()
		{
			emitting = true;
			startedAt = Time.time;
		}

		public void Stop()
		{
			if (emitting)
			{
				stoppedAt = System.Math.Min(Time.time, EmitEnd);
				emitting = false;
			}
		}

		public bool IsAlive()
		{
			return Time.time < EmitEnd + StartLifetime;
		}

		internal override void OnEngineDeactivated()
		{
			emitting = false;
			stoppedAt = float.NegativeInfinity;
		}
	}
}
