using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Polo
{
	/// <summary>
	/// Plays sounds through AudioSources on its own object: one for one-shots, one per loop.
	/// Each loop is known by the key PlayLoop returns, and fades in and out over the given time.
	/// </summary>
	public class Sound : Singleton<Sound>
	{
		protected bool mute = false;
		protected int loopCount = 0;
		protected AudioSource once;
		protected Dictionary<string, AudioSource> loops = new Dictionary<string, AudioSource>();

		public bool Mute
		{
			get { return mute; }
			set
			{
				mute = value;
				foreach(AudioSource src in gameObject.GetComponentsInChildren<AudioSource>())
				{
					src.mute = value;
				}
			}
		}

		public void PlayOnce(AudioClip clip, float volume = 1f)
		{
			if(once == null)
				once = AddSource();
			once.PlayOneShot(clip, volume);
		}

		/// <summary>
		/// A null clip still gets a key, which then stops nothing.
		/// </summary>
		public string PlayLoop(AudioClip clip, float volume, float fadeIn)
		{
			string key = "loop" + (++loopCount);
			if(clip == null)
				return key;

			AudioSource src = AddSource();
			src.clip = clip;
			src.loop = true;
			src.volume = 0f;
			src.Play();
			loops[key] = src;
			StartCoroutine(Fade(src, volume, fadeIn, false));
			return key;
		}

		public void StopLoop(string key, float fadeOut)
		{
			AudioSource src;
			if(key == null || !loops.TryGetValue(key, out src))
				return;

			loops.Remove(key);
			StartCoroutine(Fade(src, 0f, fadeOut, true));
		}

		protected AudioSource AddSource()
		{
			AudioSource src = gameObject.AddComponent<AudioSource>();
			src.mute = mute;
			return src;
		}

		IEnumerator Fade(AudioSource src, float to, float time, bool stop)
		{
			float from = src.volume;
			for(float t = 0f; t < time; t += Time.deltaTime)
			{
				src.volume = Mathf.Lerp(from, to, t / time);
				yield return null;
			}
			src.volume = to;

			if(stop)
			{
				src.Stop();
				Destroy(src);
			}
		}
	}
}
