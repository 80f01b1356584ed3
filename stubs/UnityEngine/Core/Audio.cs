// Stand-in for the Unity engine (UnityEngine): AudioClip, AudioSource and AudioListener (values kept, no sound).
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool ignoreListenerVolume { get; set; }

		// How many times Play has been called (a test checks that a sound played).
		public int timesPlayed { get; private set; }

		public void Play()
		{
			timesPlayed++;
		}

		// Play On Awake (on by default, and no scene turns it off).
		internal override void OnEngineActivated()
		{
			if (enabled && !(clip is null))
			{
				Play();
			}
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
