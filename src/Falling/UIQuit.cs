/*
 * Drives a quit confirmation dialog. ShowUI activates it and plays the show clip; Yes quits the
 * application, and No plays the hide clip and deactivates the object once that clip stops.
 */
using UnityEngine;
using System.Collections;
using Polo;

namespace Falling
{
	public class UIQuit : PoloBehaviour
	{
		public AnimationClip aniShow;
		public AnimationClip aniHide;

		protected bool isShow = false;
		
		public void OnButtonQuitYes()
		{
			Application.Quit();
		}
		
		public void OnButtonQuitNo()
		{
			HideUI();
		}
		
		public void ShowUI()
		{
			if(isShow) return;
			isShow = true;
			// A hide still waiting for its animation must not switch the dialog off again.
			StopAllCoroutines();
			gameObject.SetActive(true);
			
			if(animation.GetClip(aniShow.name) == null)
			{
				animation.AddClip(aniShow, aniShow.name);
			}
			animation.Play(aniShow.name);
		}

		public void HideUI()
		{
			// Ignored while any animation plays, so No has no effect until the show clip ends.
			if(!isShow || animation.isPlaying) return;
			
			isShow = false;
			
			if(animation.GetClip(aniHide.name) == null)
			{
				animation.AddClip(aniHide, aniHide.name);
			}
			animation.Play(aniHide.name);
			
			StartCoroutine(_HideUI());
		}

		IEnumerator _HideUI()
		{
			// Waits on the hide clip by name, not on any animation.
			while(animation.IsPlaying(aniHide.name))
			{
				yield return 0;
			}
			gameObject.SetActive(false);
		}
	}
}
