// Stand-in for the Unity engine's API (UnityEngine): legacy animation clips, timed only. Nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length = 1f;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		string playing;
		float end;

		public bool isPlaying { get { return playing != null; } }

		public void AddClip(AnimationClip clip, string newName)
		{
			clips[newName] = clip;
		}

		public AnimationClip GetClip(string name)
		{
			AnimationClip c;
			return clips.TryGetValue(name, out c) ? c : null;
		}

		public bool Play(string animation)
		{
			AnimationClip c = GetClip(animation);
			if (c == null)
				return false;
			playing = animation;
			end = Time.time + c.length;
			return true;
		}

		/// <summary>
		/// Switches at once; Unity's CrossFade blends from the old clip over 0.3 seconds by
		/// default.
		/// </summary>
		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public bool IsPlaying(string name)
		{
			return playing == name;
		}

		internal override void OnCloned()
		{
			clips = new Dictionary<string, AnimationClip>(clips);
		}

		internal static void UpdateAll()
		{
			foreach (Animation a in FindObjectsOfType<Animation>())
				if (a.playing != null && Time.time > a.end)
					a.playing = null;
		}
	}
}
