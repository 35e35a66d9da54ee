/*
 * Shows a row of objects side by side along the x axis and lets the user scroll through them with
 * horizontal drags, seen by a camera whose culling mask draws only one layer. Create lays the
 * elements out at i * elemWidth and builds that camera. Update then finds which slot the camera is
 * over, eases it to that slot's centre, enlarges the centred element and pulls it forward, and
 * moves the camera from drag input or from a decaying fling speed. OnGUI draws an icon over each
 * flagged element, and Release destroys the elements and the camera.
 */
using UnityEngine;

namespace Polo
{
	public class GameObjectScroller : PoloBehaviour
	{
		protected GameObject[] elems;
		protected AudioClip auSfx;
		protected Texture2D imgIcon;
		protected Camera curCamera;
		protected Vector3 iconAdjust = Vector3.zero;

		protected float elemWidth = 1.0f;
		/// <summary>
		/// Upper bound on the fling speed set when a drag is released, in world units per second,
		/// since coasting multiplies it by Time.deltaTime.
		/// </summary>
		protected float sldSpeed = 10;
		protected float curSlideSpeed = 0;	// 남은 슬라이드 속도.
		/// <summary>
		/// Scales both the camera movement during a drag and the fling speed on release.
		/// </summary>
		protected float sldDistWeight = 0.35f;
		/// <summary>
		/// Time.time of the last scroll sound; a new one plays only once more than 0.075 seconds
		/// have passed, so fast flings over many slots do not stack sounds.
		/// </summary>
		protected float soundTime = 0.0f;
		protected bool[] icons;
		protected bool[] rotates;
		protected int curIdx = 0;
		protected bool isShow = false;
		protected bool isKeyHold = false;
		/// <summary>
		/// Starts as UP, which neither coasting branch handles, so the camera does not coast until
		/// a horizontal drag has been seen.
		/// </summary>
		protected InputState.DRAG_DIRECTION lastSlideDir = InputState.DRAG_DIRECTION.UP;

		/// <summary>
		/// The four screen factors are computed on first read and then cached; a negative value
		/// marks one as not yet computed, so later resolution changes are not picked up.
		/// </summary>
		private float screenWeight = -1.0f;
		private float screenWeightW = -1.0f;
		private float invScreenWeight = -1.0f;
		private float invScreenWeightW = -1.0f;

		/// <summary>
		/// Invoked from Update each time the camera crosses into a different slot; Release clears
		/// it.
		/// </summary>
		public System.Action charChangedCallback;


		public int CurrentIdx
		{
			get { return curIdx; }
			// Setting the index snaps the camera to that slot at once, while Update writes curIdx
			// directly so that the camera keeps easing instead.
			set 
			{
				curIdx = value;
				SetCameraPos();
			}
		}

		public bool IsShow
		{
			get { return isShow; }
			// Also turns the camera on or off; Update and OnGUI do nothing while this is false.
			set 
			{ 
				isShow = value; 

				if (curCamera != null)
					curCamera.enabled = isShow;
			}
		}

		public bool IsKeyHold
		{
			get { return isKeyHold; }
			set { isKeyHold = value; }
		}

		protected float ScreenWeight
		{
			get
			{
				if (screenWeight < 0)
				{
					// For example a 1536 x 2048 screen gives 1536 / 768 = 2, and InvScreenWeight
					// is then 0.5.
					screenWeight = Mathf.Min(Screen.width, Screen.height) / 768f;
				}

				return screenWeight;
			}
		}

		protected float ScreenWeightW
		{
			get
			{
				if (screenWeightW < 0)
				{
					screenWeightW = Mathf.Max(Screen.width, Screen.height) / 1024f;
				}

				return screenWeightW;
			}
		}

		protected float InvScreenWeight
		{
			get
			{
				if (invScreenWeight < 0)
				{
					invScreenWeight = 768f / Mathf.Min(Screen.width, Screen.height);
				}

				return invScreenWeight;
			}
		}

		protected float InvScreenWeightW
		{
			get
			{
				if (invScreenWeightW < 0)
				{
					invScreenWeightW = 1024f / Mathf.Max(Screen.width, Screen.height);
				}

				return invScreenWeightW;
			}
		}


		/// <summary>
		/// Update indexes bRotate for every element and OnGUI indexes elements for every bIcons
		/// entry, so bRotate needs at least as many entries as elements and bIcons at most as many.
		/// </summary>
		public void Create(GameObject[] elements, float elementWidth, float slideSpeed, float slideDistWeight, 
		                   string sfxPath, string cameraLayer, Color bgColor,
		                   string iconPath ,bool[] bIcons, Vector3 iconAdjustWorldPoint, bool[] bRotate, 
		                   float cameraDistance, float camFov,  int camDepth = 0)
		{
			elems = elements;
			auSfx = Singleton<Resource>.Instance.Load<AudioClip>(sfxPath);
			elemWidth = elementWidth;

			rotates = bRotate;

			sldSpeed = slideSpeed;
			sldDistWeight = slideDistWeight;
			iconAdjust = iconAdjustWorldPoint;

			// On a first call curCamera does not exist yet and SetCameraPos does nothing;
			// CreateCamera then places the camera at slot 0 itself.
			CurrentIdx = 0;
			
			// Create Camera.
			CreateCamera(camFov, cameraDistance, camDepth, cameraLayer, bgColor);

			// Create Icons.
			SetIcon(iconPath, bIcons);

			// Set Transform
			for (int i = 0; i < elems.Length; i++)
			{
				// Slot i is centred at x = i * elemWidth, the same x that SetCameraPos and Update
				// use for the camera.
				elems[i].transform.position = new Vector3(i * elemWidth, 0, 0);

				// Passes the layer index of cameraLayer for each element, matching the camera's
				// culling mask built from the same name.
				Util.SetLayerChild(elems[i].transform, LayerMask.NameToLayer(cameraLayer));
			}

			Singleton<Touch>.Instance.CurTouchMode = Touch.TouchMode.CLASSIC;
		}

		public void UpdateInfo(bool[] bIcons, bool[] bRotate)
		{
			// Swaps the flag arrays only; the icon texture stays the one SetIcon loaded.
			icons = bIcons;

			rotates = bRotate;
		}

		public void Release()
		{
			// Release Elements.
			for (int i = 0; i < elems.Length; i++)
			{
				Destroy(elems[i]);
				elems[i] = null;
			}

			elems = null;

			// Release Camera.
			ReleaseCamera();

			charChangedCallback = null;
		}

		public void SetIcon(string iconPath, bool[] bIcons)
		{
			imgIcon = Singleton<Resource>.Instance.Load<Texture2D>(iconPath);
			icons = bIcons;
		}

		protected void CreateCamera(float fov, float camDist, int camDepth, string layerName, Color bgColor)
		{
			// Time.time is appended so cameras made at different times get distinct names.
			GameObject camObj = new GameObject("Scroller_Camera_" + Time.time);
			curCamera = camObj.AddComponent<Camera> ();
			curCamera.fieldOfView = fov;
			// The camera sits camDist in front of the row looking along +z with no rotation, so
			// its local x equals world x and Translate in Update moves it along the row.
			curCamera.transform.position = new Vector3(0, 0, -camDist);
			curCamera.transform.eulerAngles = new Vector3(0, 0, 0);

			curCamera.clearFlags = CameraClearFlags.Color;
			curCamera.backgroundColor = bgColor;
			curCamera.depth = camDepth;
			curCamera.nearClipPlane = 0.1f;
			// The far plane scales with the distance, e.g. camDist 5 gives 50.
			curCamera.farClipPlane = camDist * 10.0f;
			curCamera.cullingMask = LayerMask.GetMask (layerName);

			SetCameraPos();
		}

		protected void ReleaseCamera()
		{
			Destroy(curCamera.gameObject);
			curCamera = null;
		}

		protected void SetCameraPos()
		{
			if(curCamera)
			{
				Vector3 pos = curCamera.transform.position;
				// Only x changes; y and z keep the values CreateCamera gave.
				pos.x = CurrentIdx * elemWidth;
				curCamera.transform.position = pos;
			}
		}

		void Update()
		{
			// IsKeyHold freezes scrolling, rotation and scaling without hiding the camera.
			if (!IsShow || IsKeyHold)
				return;

			InputState curState = Singleton<Touch>.Instance.CurrentState;
		
			// Proc on StepChanged
			for (int i = 0; i < elems.Length; i++)
			{
				// Rotate.
				if(rotates != null && rotates[i])
				{
					// Turns at 60 degrees per second about the element's own up axis.
					elems[i].transform.Rotate(Vector3.up, Time.deltaTime * 60.0f);
				}

				float add = 1.0f;
				// Slot i spans half an element width either side of its centre; e.g. with
				// elemWidth 2, slot 1 covers x from 1 to 3.
				float minPos = -((elemWidth * 0.5f)) + (i * elemWidth);
				float maxPos = (elemWidth * 0.5f) + (i * elemWidth);
				// Stays 0 for elements the camera is not over, so they keep scale 1 and z 0.
				float depth = 0.0f;

				// Proc if Center.
				if (minPos <= curCamera.transform.position.x && curCamera.transform.position.x <= maxPos)
				{
					// Current Object Changed?
					if (CurrentIdx != i)
					{
						// Crossing into a new slot only changes the index; the camera keeps sliding
						// and eases toward the centre below.
						curIdx = i;
	
						// Pass one frame.
						if (soundTime + 0.075f < Time.time)
						{

                            // Play SFX.
							Singleton<Sound>.Instance.PlayOnce(auSfx);
						
							// Start sound time.
							soundTime = Time.time;
						}

						// Fire Character Change Event
						if (charChangedCallback != null)
							charChangedCallback();
					}

					// While the finger is dragging, or while a fling still has speed, the camera
					// is left alone; otherwise each frame it closes a fraction deltaTime * 2 of
					// the gap to the centre of the slot it is over.
					if(curState.state != InputState.STATE.DRAG_LEFT)
					{
						if(curSlideSpeed <= 0)
						{
							float moveDest = (i * elemWidth);
							curCamera.transform.position = new Vector3(Mathf.Lerp(curCamera.transform.position.x, moveDest, Time.deltaTime * 2.0f), curCamera.transform.position.y, curCamera.transform.position.z);
						}
					}

					// depth is elemWidth / 2 at the slot centre and 0 at its edge; e.g. with
					// elemWidth 1 and the camera 0.25 from centre, depth is 0.25, scale 1.01 and z
					// -0.5, while dead centre gives scale 1.02 and z -1.
					depth = (elemWidth * 0.5f) - Mathf.Abs(curCamera.transform.position.x - (i * elemWidth));
					add *= (1 + ((depth) * 0.04f));
				}
				
				// Change Size of Elem.
				elems[i].transform.localScale = new Vector3(add, add, add);
				elems[i].transform.position = new Vector3(elems[i].transform.position.x, elems[i].transform.position.y, -(depth * 2.0f));
			}

			// Proc Mouse Input Event.
            if(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null)
				return;

			// Input is skipped while a UI object is selected in the EventSystem, though the
			// element updates above still run. Both drag branches apply the same formula, so the
			// sign of dragDistanceX decides which way the camera moves, and it is clamped between
			// the first and last slot.
			if (curState.state == InputState.STATE.DRAG_LEFT)
			{
				// E.g. dragDistanceX -2, sldDistWeight 0.35 and InvScreenWeight 1 give 2 * 0.35 *
				// 0.35 = 0.245 units this frame.
				float moveDist = -1 * curState.dragDistanceX * 0.35f * sldDistWeight * InvScreenWeight;
				if(curState.dragDir == InputState.DRAG_DIRECTION.LEFT)
				{
					curCamera.transform.Translate(new Vector3(moveDist, 0, 0));
					if (curCamera.transform.position.x > (elems.Length - 1) * elemWidth)
					{
						curCamera.transform.position = new Vector3((elems.Length - 1) * elemWidth, curCamera.transform.position.y, curCamera.transform.position.z);
					}

					// Reversing direction mid-drag cancels any fling still coasting.
					if(lastSlideDir == InputState.DRAG_DIRECTION.RIGHT)
					{
						curSlideSpeed = 0;
					}

					lastSlideDir = curState.dragDir;
				}
				else if(curState.dragDir == InputState.DRAG_DIRECTION.RIGHT)
				{
					curCamera.transform.Translate(new Vector3(moveDist, 0, 0));
					if (curCamera.transform.position.x < 0)
					{
						curCamera.transform.position = new Vector3(0, curCamera.transform.position.y, curCamera.transform.position.z);
                    }

					if(lastSlideDir == InputState.DRAG_DIRECTION.LEFT)
					{
						curSlideSpeed = 0;
					}

					lastSlideDir = curState.dragDir;
				}
			}
			else if(curState.state == InputState.STATE.DRAG_RELEASE_LEFT)
			{
				// Calc Slide Distance.				
				float slideDist = 10 * sldDistWeight;

				// Speed.
				float moveDist = curState.dragDistanceX * slideDist * InvScreenWeight;

				// Calc Slide Speed.
				curSlideSpeed = Mathf.Min(Mathf.Abs(moveDist), sldSpeed);
			}
			else
			{
				// On release the fling speed is abs(dragDistanceX * 10 * sldDistWeight *
				// InvScreenWeight), capped at sldSpeed, and here it decays by 50 per second; e.g.
				// dragDistanceX 2, sldDistWeight 0.35 and InvScreenWeight 1 give 7, which reaches
				// 0 after 0.14 seconds.
				curSlideSpeed = Mathf.Max(curSlideSpeed - Time.deltaTime * 50.0f, 0.0f);

				// Coasting follows the last drag direction: LEFT moves the camera toward higher x,
				// RIGHT toward lower x, each clamped to the row.
				if(lastSlideDir == InputState.DRAG_DIRECTION.LEFT)
				{
					curCamera.transform.Translate(new Vector3(Time.deltaTime * curSlideSpeed, 0, 0));
					if (curCamera.transform.position.x > (elems.Length - 1) * elemWidth)
					{
						curCamera.transform.position = new Vector3((elems.Length - 1) * elemWidth, curCamera.transform.position.y, curCamera.transform.position.z);
					}
				}
				else if(lastSlideDir == InputState.DRAG_DIRECTION.RIGHT)
				{
					curCamera.transform.Translate(new Vector3(Time.deltaTime * -curSlideSpeed, 0, 0));
					if (curCamera.transform.position.x < 0)
					{
						curCamera.transform.position = new Vector3(0, curCamera.transform.position.y, curCamera.transform.position.z);
					}
				}
			}
		}

		public void OnGUI()
		{
			if (!IsShow || icons == null)
				return;

			for (int i = 0; i < icons.Length; i++)
			{
				if (icons[i])
				{
					// Icons grow with their element, so the centred one is drawn up to 2% larger.
					float s = elems[i].transform.localScale.x;
					float iconW = imgIcon.width * ScreenWeight * 0.5f * s;
					float iconH = imgIcon.height * ScreenWeight * 0.5f * s;

					// Each icon is centred on the screen point of its element's position plus
					// iconAdjust.
					Vector3 iconPos = curCamera.WorldToScreenPoint(elems[i].transform.position + iconAdjust);
					GUI.DrawTexture(new Rect(iconPos.x - (iconW * 0.5f), iconPos.y - (iconH * 0.5f), iconW, iconH), imgIcon);
				}
			}
		}
	}
}
