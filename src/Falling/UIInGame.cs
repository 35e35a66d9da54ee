/*
 * Controls the in-game overlay. Showing activates it, enables a text element on GameMain and plays
 * the show clip; hiding turns that text off, plays the hide clip and deactivates the object once
 * no animation is playing.
 */
using UnityEngine;
using System.Collections;
using Polo;
using UnityEngine.UI;

namespace Falling
{
	public class UIInGame : PoloBehaviour
	{
		public AnimationClip aniShow;
		public AnimationClip aniHide;
		public Slider		sldDash;

		protected bool isShow = false;

		public bool IsShow
		{
			get
			{
				return isShow;
			}

			set
			{
				isShow = value;
			}
		}

		public void ShowUI()
		{
			if(isShow) return;
			// A hide still waiting for its animation must not switch the overlay off again.
			StopAllCoroutines();
			gameObject.SetActive(true);
			Singleton<GameMain>.Instance.txtDogDrip.enabled = true;

			isShow = true;
			// The dash slider is hidden both on show and on hide.
			sldDash.gameObject.SetActive(false);

			if(animation.GetClip(aniShow.name) == null)
			{
				animation.AddClip(aniShow, aniShow.name);
			}
			animation.Play(aniShow.name);
		}

		public void HideUI()
		{
			if(!isShow) return;

			isShow = false;
			Singleton<GameMain>.Instance.txtDogDrip.enabled = false;
			sldDash.gameObject.SetActive(false);

			if(animation.GetClip(aniHide.name) == null)
			{
				animation.AddClip(aniHide, aniHide.name);
			}
			animation.Play(aniHide.name);

			StartCoroutine(_HideUI());
		}

		IEnumerator _HideUI()
		{
			// Waits for any clip to stop, not just the hide clip.
			while(animation.isPlaying)
			{
				yield return 0;
			}
			gameObject.SetActive(false);
		}

		// Update is called once per frame
		void Update ()
		{
			if(!IsShow) return;

			// Escape opens the native exit popup while the overlay is shown.
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				Singleton<NativeMgr>.Instance.ShowExitPopup();
			}
		}
	}
}
