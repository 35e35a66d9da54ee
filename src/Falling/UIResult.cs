using UnityEngine;
using System.Collections;
using Polo;
using UnityEngine.UI;

namespace Falling
{
	/// <summary>
	/// Opening and result panel: the best score, the last run's score, and a gift button while
	/// the movie gift can be received.
	/// </summary>
	public class UIResult : PoloBehaviour
	{
		public AnimationClip aniShow;
		public AnimationClip aniHide;
		public Text txtScore;
		public Text txtBestScore;
		public Button btGift;

		protected bool isShow = false;

		/// <summary>
		/// First showing: no last score yet.
		/// </summary>
		public void ShowOpenning()
		{
			txtScore.text = "";
			txtBestScore.text = Singleton<GameMain>.Instance.BestScore.ToString();
			ShowUI();
		}

		/// <summary>
		/// Keeps the texts the caller has set.
		/// </summary>
		public void ShowUI()
		{
			// A hide still waiting for its animation must not switch the panel off again.
			StopAllCoroutines();
			UpdateGiftButton();

			if(isShow) return;
			isShow = true;
			gameObject.SetActive(true);

			if(animation.GetClip(aniShow.name) == null)
			{
				animation.AddClip(aniShow, aniShow.name);
			}
			animation.Play(aniShow.name);
		}

		public void HideUI()
		{
			// GameMain starts the dummy's demo run behind the opening right after showing it; that
			// first restart, before the dummy has started falling, leaves the opening up.
			Surfing cur = Singleton<GameMain>.Instance.CurSurfing;
			if(!isShow || (cur.myType == CharKey.DummyChar && !cur.IsOn)) return;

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
			while(animation.isPlaying)
			{
				yield return 0;
			}
			gameObject.SetActive(false);
		}

		public void UpdateGiftButton()
		{
			btGift.gameObject.SetActive(Singleton<GameData>.Instance.CanRecvMovieGift());
		}
	}
}
