/*
 * Plays one looping background track at a time through Polo.Sound, tracked by the key that
 * PlayLoop returns, and can temporarily replace it with the fever track. OverlapFeverBGM and
 * RestoreFeverBGM work as a pair: the first saves curBGM and stops the current loop, and the
 * second stops the fever loop and restarts the saved track under loopKey.
 */
using UnityEngine;

namespace Falling
{
	public class SoundBGM : Polo.Singleton<SoundBGM>
	{
		public enum BGMList
		{
			NONE,
			NORMAL,
			FEVER,
			OUTGAME,
			BGM_MAX,
		}

		protected BGMList curBGM = BGMList.NONE;

		/* Member For Field */
		protected AudioClip clipNormal;
		protected AudioClip clipOutGame;
		protected AudioClip clipFever;
		protected AudioClip clipWind;

		protected string loopKey;
		protected string windKey;

		public void Start()
		{
			this.clipNormal = Polo.Singleton<Polo.Resource>.Instance.Load<AudioClip> ("BGM/play_01");
			this.clipOutGame = Polo.Singleton<Polo.Resource>.Instance.Load<AudioClip> ("BGM/result");
			this.clipFever = Polo.Singleton<Polo.Resource>.Instance.Load<AudioClip> ("BGM/play_02");
		}

		public AudioClip GetClip(BGMList sel)
		{
			switch (sel)
			{
			case BGMList.NORMAL: return this.clipNormal;
			case BGMList.OUTGAME: return clipOutGame;
			case BGMList.FEVER: return this.clipFever;
			default: return null;
			}
		}

		public void Play(BGMList sel)
		{
			// Repeated requests for the current track are ignored; the fever overlap leaves curBGM
			// unchanged, so Play of the saved track returns here while the overlap lasts.
			if (this.curBGM == sel)
				return;

			this.Stop();

			this.curBGM = sel;
			this.loopKey = Polo.Singleton<Polo.Sound>.Instance.PlayLoop(this.GetClip(sel), 1f, 0f);
		}
		
		public void Stop()
		{
			Polo.Singleton<Polo.Sound>.Instance.StopLoop(this.loopKey, 0f);
			this.curBGM = BGMList.NONE;
		}

		private bool isOverlapFever = false;
		private string overlapLoopKey = string.Empty;
		private AudioClip overlapClip = null;
		private BGMList originBGM = BGMList.NONE;

		public void OverlapFeverBGM()
		{
			// Repeated calls are ignored until RestoreFeverBGM clears the flag.
			if (this.isOverlapFever)
				return;
			this.isOverlapFever = true;

			this.overlapClip = this.clipFever;
			this.originBGM = this.curBGM;
			Polo.Singleton<Polo.Sound>.Instance.StopLoop (this.loopKey, 1f);
			this.overlapLoopKey = Polo.Singleton<Polo.Sound>.Instance.PlayLoop (this.clipFever, 1f, 0.01f);
		}
		public void RestoreFeverBGM()
		{
			if (!this.isOverlapFever)
				return;
			this.isOverlapFever = false;

			Polo.Singleton<Polo.Sound>.Instance.StopLoop (this.overlapLoopKey, 1f);
			this.loopKey = Polo.Singleton<Polo.Sound>.Instance.PlayLoop (this.GetClip (this.originBGM), 1f, 0.01f);
		}
	}

}
