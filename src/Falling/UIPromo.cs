/*
 * Shows a promotion popup with one of two sprites and a matching store link, opened through the
 * public Show methods. The free-play button opens that link and records in the option data which
 * promotion was taken. It then closes the popup the way cancel does, which returns to the result
 * screen.
 */
using UnityEngine;
using System.Collections;
using Polo;
using UnityEngine.UI;

namespace Falling
{
	public class UIPromo : PoloBehaviour
	{
		public AnimationClip aniShow;
		public AnimationClip aniHide;
		public Image		imgPromo;
		public Sprite		spPromoCheesy;
		public Sprite		spPromoJumpu;

		protected bool isShow = false;
		protected string	linkUrl;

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

		public void ShowCheesy()
		{
			// Each variant sets its sprite and link before calling ShowUI, so the link matches the
			// image on show.
			imgPromo.sprite = spPromoCheesy;
			linkUrl = "https://play.google.com/store/apps/details?id=com.Evteto.CheesyStreet.First";
			ShowUI();
		}

		public void ShowJumpu()
		{
			imgPromo.sprite = spPromoJumpu;
			linkUrl = "https://play.google.com/store/apps/details?id=com.evteto.jumpoop.ios";
			ShowUI();
		}
		
		protected void ShowUI()
		{
			if(isShow) return;
			// A hide still waiting for its animation must not switch the popup off again.
			StopAllCoroutines();
			gameObject.SetActive(true);
			isShow = true;
			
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
			
			if(animation.GetClip(aniHide.name) == null)
			{
				animation.AddClip(aniHide, aniHide.name);
			}
			animation.Play(aniHide.name);
			
			StartCoroutine(_HideUI());
		}
		
		IEnumerator _HideUI()
		{
			// Waits for any clip to stop before deactivating.
			while(animation.isPlaying)
			{
				yield return 0;
			}
			gameObject.SetActive(false);
		}

		public void OnButtonCancel()
		{
			// Ignored while an animation plays, which also holds back Escape and free play during
			// the show clip.
			if(animation.isPlaying) return;
			
			HideUI();
			
			switch(GameMain.PrevGameMenu) {
			case GameMenu.Result:
				Singleton<GameMain>.Instance.uiResult.ShowOpenning();
				break;
				
			default:
				Singleton<GameMain>.Instance.uiResult.ShowUI();
				break;
			}
		}

		public void OnButtonFreePlay()
		{
			if(animation.isPlaying) return;

			Application.OpenURL(linkUrl);

			// The current sprite decides which flag is set: spPromoCheesy sets its own flag, and
			// any other sprite sets isCrossPromoJumpu.
			if(imgPromo.sprite == spPromoCheesy) {
				Singleton<GameData>.Instance.optionData.isCrossPromoCheesy = true;
			}
			else {
				Singleton<GameData>.Instance.optionData.isCrossPromoJumpu = true;
			}

			OnButtonCancel();
		}

		// Update is called once per frame
		void Update ()
		{
			// Escape acts like the cancel button while the popup is shown.
			if(!IsShow) return;
			
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				OnButtonCancel();
			}
		}
	}
}
