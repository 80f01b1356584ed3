// Stand-in for the Unity engine (UnityEngine): AudioClip, AudioSource and AudioListener (values kept, no sound).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip { samples = lengthSamples, channels = channels, frequency = frequency };
			clip.name = name;
			clip.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
			return clip;
		}
	}

	// isPlaying lasts the clip's length (or until Stop when looping).
	public class AudioSource : Behaviour
	{
		[System.NonSerialized]
		bool playing;
		[System.NonSerialized]
		float startedAt;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool ignoreListenerVolume { get; set; }

		// How many times Play or PlayOneShot has been called.
		public int timesPlayed { get; private set; }

		public bool isPlaying
		{
			get
			{
				if (!playing || clip is null)
				{
					return false;
				}
				return loop || Time.time - startedAt < clip.length;
			}
		}

		public void Play()
		{
			timesPlayed++;
			playing = true;
			startedAt = Time.time;
		}

		public void Stop()
		{
			playing = false;
		}

		public void Pause()
		{
			playing = false;
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			timesPlayed++;
		}

		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			timesPlayed++;
		}

		internal override void OnEngineActivated()
		{
			if (playOnAwake && enabled && !(clip is null))
			{
				Play();
			}
		}

		internal override void OnEngineDeactivated()
		{
			playing = false;
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
