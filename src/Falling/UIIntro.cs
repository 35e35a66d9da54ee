/*
 * Plays the intro animation and, in non-debug builds, keeps only error logging on. LoadGame
 * creates the GooglePlayManager singleton, waits for the animation, loads the GameMain scene
 * asynchronously and keeps the loading indicator up, with itself as caller, for the length of the
 * load.
 */
using UnityEngine;
using System.Collections;
using DisableLogging;
using Polo;

namespace Falling
{
	public class UIIntro : PoloBehaviour
	{
		public AnimationClip aniShow;

		public UILoading uiLoading;

		// Use this for initialization
		void Start ()
		{
			if(animation.GetClip(aniShow.name) == null)
			{
				animation.AddClip(aniShow, aniShow.name);
			}

			animation.Play(aniShow.name);

			if(!Debug.isDebugBuild) {
				Logger.enableLogError = true;
				Logger.enableLogInfo = false;
				Logger.enableLogWarning = false;
			}
		}

		public void LoadGame()
		{
			Singleton<GooglePlayManager>.Create();
			StartCoroutine(_LoadGame());
		}

		IEnumerator _LoadGame()
		{
			while(animation.isPlaying)
			{
				yield return 0;
			}

			AsyncOperation async = Application.LoadLevelAsync("GameMain");
			uiLoading.ShowLoading(this);
			yield return async;
			uiLoading.HideLoading(this);
		}
	}
}
