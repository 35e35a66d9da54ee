/*
 * Runs the gift box reveal. Showing switches from the main camera to a UI camera, turns fog off
 * and plays the box clip; it then picks a random gift character, spawns its model under charDummy,
 * grants it through GameData and shows the continue button a second later. Three flags sequence
 * these states: isShowing covers the show until the button appears, isShow stays set while the box
 * is open, and isHiding covers the hide clip. Hiding restores the camera and fog, destroys the
 * model and returns to the result screen.
 */
using UnityEngine;
using System.Collections;
using Polo;
using UnityEngine.UI;
using GameDataEditor;
using DisableLogging;
using System.Collections.Generic;

namespace Falling
{
	public class UIRandomBox : PoloBehaviour
	{
		public AnimationClip	aniShow;
		public AnimationClip	aniHide;
		public Button			btContinue;
		public Image			effSmall;
		public Image			eff;
		public Image			boxOn;
		public Image			boxOff;
		public Transform		charDummy;

		public UnityEngine.Camera	uiCamera;

		protected AudioClip		clipChoice;
		protected GameObject	newChar;
		protected bool			isShowing = false;
		protected bool			isShow = false;
		/// <summary>
		/// ShowUI and HideUI refuse to start while another transition is running, which keeps their
		/// coroutines from overlapping.
		/// </summary>
		protected bool			isHiding = false;

		// Use this for initialization
		void Start ()
		{
			clipChoice = Singleton<Resource>.Instance.Load<AudioClip>("SFX/gift");
		}
		
		// Update is called once per frame
		void Update ()
		{
			if(!isShow) return;
			// Both rotations run every frame while the box is open. The coroutine sets newChar in
			// the same step that sets isShow, with no yield between, so newChar exists here.
			eff.rectTransform.RotateAround(Vector3.forward, Time.deltaTime * 2.0f);
			newChar.transform.RotateAround(Vector3.up, Time.deltaTime * 1.0f);

			if(Input.GetKeyDown(KeyCode.Escape))
			{
				Singleton<NativeMgr>.Instance.ShowExitPopup();
			}
		}

		public void ShowUI()
		{
			if(isShowing || isShow || isHiding) return;
			gameObject.SetActive(true);
			RenderSettings.fog = false;

			// A model left from an earlier reveal is destroyed before a new one is spawned.
			if(newChar != null) {
				GameObject.Destroy(newChar);
				newChar = null;
			}

			isShowing = true;
			// isShow stays false until the show clip ends, so Update does nothing during it.
			isShow = false;

			boxOn.enabled = false;
			boxOff.enabled = true;
			effSmall.enabled = false;
			eff.enabled = false;
			btContinue.gameObject.SetActive(false);

			uiCamera.enabled = true;
			// The main camera is disabled and the UI camera enabled until _HideUI swaps them back.
			Singleton<Polo.Camera>.Instance.Main.enabled = false;

			if(animation.GetClip(aniShow.name) == null)
			{
				animation.AddClip(aniShow, aniShow.name);
			}
			animation.Play(aniShow.name);

			StartCoroutine(_ShowUI());
		}

		IEnumerator _ShowUI()
		{
			while(animation.isPlaying) {
				yield return 0;
			}

			boxOff.enabled = false;
			boxOn.enabled = true;
			isShow = true;
			effSmall.enabled = true;
			this.eff.enabled = true;

			CharKey rndCharKey = GetRandomKey();
			GameObject go = Singleton<Resource>.Instance.LoadInstance<GameObject>("Char/" + rndCharKey);
			// A missing asset is logged and an empty object stands in for the model.
			if(go == null)
			{
				Logger.LogError("Char Object not found : " + rndCharKey);
				go = new GameObject("Char/" + rndCharKey);
			}
			go.transform.parent = charDummy;
			// The model is placed at charDummy's origin with unit scale, so charDummy decides
			// where it appears and how large it is.
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			Surfing sf = go.GetComponent<Surfing>();
			// Surfing and the EffSturn child are removed so the model only displays.
			GameObject.Destroy(sf);
			if(Util.FindChild(go.transform, "EffSturn") == null)
			{
				Logger.LogError("eff not found=" + go.name);
			}
			else
			{
				GameObject eff = Util.FindChild(go.transform, "EffSturn").gameObject;
				GameObject.Destroy(eff);
			}
			Util.SetLayerChild(go.transform, LayerMask.NameToLayer(Tags.CharacterSelect.ToString()));

			newChar = go;
			// The character is granted through OnPurchased before the player presses continue.
			Singleton<GameData>.Instance.OnPurchased(rndCharKey.ToString());
			Singleton<Sound>.Instance.PlayOnce(clipChoice, 1.0f);

			// isShowing clears only after this delay, so HideUI is ignored until the button
			// appears.
			yield return new WaitForSeconds(1.0f);
			btContinue.gameObject.SetActive(true);
			isShowing = false;
		}
		
		public void HideUI()
		{
			if(isShowing || !isShow || isHiding) return;

			isHiding = true;

			if(animation.GetClip(aniHide.name) == null)
			{
				animation.AddClip(aniHide, aniHide.name);
			}
			animation.Play(aniHide.name);

			StartCoroutine(_HideUI());
		}

		IEnumerator _HideUI()
		{
			while(animation.isPlaying) {
				yield return 0;
			}

			// The flags reset only after the hide clip, so a new ShowUI is refused until then.
			isShow = false;
			isHiding = false;

			uiCamera.enabled = false;
			Singleton<Polo.Camera>.Instance.Main.enabled = true;

			if(newChar != null) {
				GameObject.Destroy(newChar);
				newChar = null;
			}
			gameObject.SetActive(false);

			// Fog is switched back on here, since ShowUI turned it off.
			RenderSettings.fog = true;

			switch(GameMain.PrevGameMenu) {
			case GameMenu.Result:
				Singleton<GameMain>.Instance.uiResult.ShowOpenning();
				break;
				
			default:
				Singleton<GameMain>.Instance.uiResult.ShowUI();
				break;
			}
		}

		protected CharKey GetRandomKey()
		{
			GDECharData[] charInfo = Singleton<GameData>.Instance.GetCharInfo();
			List<CharKey> keys = new List<CharKey>();
			List<float>	probs = new List<float>();
			// Only characters whose route contains GIFT enter the draw. Those whose route also
			// contains PAY get weight 70 and the rest 100, so GIFT, GIFT+PAY, GIFT gives weights
			// [100, 70, 100].
			for(int i = 0; i < charInfo.Length; i++)
			{
				if(charInfo[i].route.Contains("GIFT"))
				{
					keys.Add(Util.ToEnum<CharKey>(charInfo[i].key));
					if(charInfo[i].route.Contains("PAY")) {
						probs.Add(70.0f);
					}
					else {
						probs.Add(100.0f);
					}
				}
			}
			float[] prob = probs.ToArray();
			// Util.RandomSwitch returns an index into these weights, which line up with keys.
			int idx = Util.RandomSwitch(prob);
			// A DummyChar draw is discarded and the whole draw is repeated.
			if(keys[idx] == CharKey.DummyChar) {
				return GetRandomKey();
			}
			return keys[idx];
		}

		public void OnButtonContinue()
		{
			HideUI();
		}
	}
}
