// Stand-in for the Unity engine's API (UnityEngine): audio clips and sources. Not the engine; no sound is made.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; }

		internal AudioClip()
		{
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool mute;
		bool playing;
		float end;

		public bool isPlaying
		{
			get { return playing && (loop || Time.time < end); }
		}

		public void Play()
		{
			playing = clip != null;
			if (playing)
			{
				end = Time.time + clip.length;
			}
		}

		public void Stop()
		{
			playing = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
		}
	}
}
