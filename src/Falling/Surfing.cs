/*
 * Moves a player character downward through the map and scores how far it has fallen. Each frame,
 * Update sets the fall speed from a base value, the character's speed stat, a weight raised by
 * phase-change triggers and a short start ramp; gyro tilt steers the character sideways. Each time
 * it passes a whole unit of depth, the score updates and the map is asked for a new block. Trigger
 * contacts either blow up obstacles while unbeatable, kill the character on upward-facing
 * surfaces, or stun it. Death and stun run coroutines that drive the camera and reset rotation;
 * Awake loads assets once, and Init starts each run.
 */
using UnityEngine;
using System.Collections;
using System;
using Polo;
using Exploder;
using Vatio.Filters;
using Camera = Polo.Camera;

namespace Falling
{
	public class Surfing : PoloBehaviour
	{

		public CharKey myType;

		/// <summary>
		/// Set at the top of every Update, before the character moves, so OnTriggerEnter can cast a
		/// ray from here to the current position.
		/// </summary>
		protected Vector3 lastPos = Vector3.zero;

		protected const float INCREASE_SPEED = 0.1f;
		protected const float BASIC_SPEED = 22.9f;

		/// <summary>
		/// Grows by INCREASE_SPEED on each PhaseChange trigger and is reset to 1 by Init.
		/// </summary>
		protected float speedWeight = 1f;
		private Vector3 offset = Vector3.zero;

		public bool bRotate = true;
		public bool IsControl = true;

		public UnityEngine.UI.Text txtScore;
		public UnityEngine.UI.Text txtDogDrip;

		public GameObject effSturn;

		public ExploderObject Exploder;

		public bool IsOn;
		public bool IsDeath;
		public bool IsUnbeatable;
		public int lastIdx;

		protected GameObject ballons;
		protected GameObject effCrash;

		protected GameDataEditor.GDECharData charInfo;
		protected LowPassFilter<float> lpfX;
		protected LowPassFilter<float> lpfZ;

		protected AudioClip clipCrashSmall;
		protected AudioClip clipCrashBig;
		protected AudioClip clipItem;
		protected AudioClip clipItem2;

		protected int curScore;
		protected int curItemCount;

		protected float unbeatableTime;
		/// <summary>
		/// Ramps from 0.5 to 1 in about half a second of play, because Update adds deltaTime each
		/// frame and caps the value at 1.
		/// </summary>
		protected float startSpeed;
		protected float playTime;
		/// <summary>
		/// Throttles PlayCrashBigSound to one clip per 0.8 seconds.
		/// </summary>
		float lastCrashSoundTime;

		bool isCrash = false;
		bool isStopRotate = false;
		/// <summary>
		/// Bumped by every OnCrash so an older _OnCrash coroutine can see that a newer stun has
		/// replaced it.
		/// </summary>
		int currentCrashID = 0;

		/// <summary>
		/// Resets the character to the start of a run: frozen physics at the origin, zero score,
		/// control on. The final SetUnbeatableMode(false) only acts if the previous run ended while
		/// unbeatable, and then restores the normal shader.
		/// </summary>
		public void Init()
		{
			lastIdx = 0;
			curScore = 0;
			curItemCount = 0;
			boxCollider.enabled = true;
			rigidbody.useGravity = false;
			rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			rigidbody.velocity = Vector3.zero;
			transform.position = Vector3.zero;
			transform.eulerAngles = Vector3.zero;

			PlayRandomSurfingMotion();

			txtDogDrip.text = Singleton<GameData>.Instance.GetRandomDrip();

			charInfo = Singleton<GameData>.Instance.GetCharInfo( myType );

			// Balloons left attached after a previous death are detached and parked far above the
			// play area.
			if( ballons != null) {
				ballons.transform.parent = null;
				ballons.transform.position = new Vector3(0f, 500f, 0f);
			}

			IsOn = true;
			IsControl = true;
			IsDeath = false;

			speedWeight = 1f;
			startSpeed = 0.5f;

			playTime = Time.time;

			Exploder.transform.position = Vector3.zero;

			// Fresh filters starting at 0 keep the previous run's tilt from carrying into the
			// first frames.
			lpfX = new LowPassFilter<float>(0.05f, 0f);
			lpfZ = new LowPassFilter<float>(0.05f, 0f);

			SetUnbeatableMode(false);
		}

		void Awake()
		{
			effCrash = Singleton<Resource>.Instance.LoadInstance<GameObject>("Effect/ToonCrash");
			Singleton<Effect>.Instance.HideEffect(effCrash);

			clipCrashSmall = Singleton<Resource>.Instance.Load<AudioClip>("SFX/crash01");
			clipCrashBig = Singleton<Resource>.Instance.Load<AudioClip>("SFX/crash02");
			clipItem = Singleton<Resource>.Instance.Load<AudioClip>("SFX/get_item");
			clipItem2 = Singleton<Resource>.Instance.Load<AudioClip>("SFX/item");

			// Sets scene-wide gravity, which takes effect on this character only once OnDeath
			// enables useGravity.
			Physics.gravity = new Vector3(0f, -1f, 0f);
			IsOn = false;
		}

		void Start()
		{
			effSturn = Util.FindChild(transform, "EffSturn").gameObject;
			Singleton<Effect>.Instance.HideEffect(effSturn);
		}

		void Update()
		{
			lastPos = transform.position;

			if (IsUnbeatable)
			{
				UpdateUnbeatableShader();

				if (unbeatableTime < Time.time)
				{
					SetUnbeatableMode(false);

					Singleton<SoundBGM>.Instance.RestoreFeverBGM();
				}
			}

			if (IsOn)
			{
				if (charInfo == null)
				{
					charInfo = Singleton<GameData>.Instance.GetCharInfo(myType);
				}

				// 떨어지는 속도 결정
				float realSpeed = (BASIC_SPEED + (charInfo.speed * 0.5f)) * speedWeight * startSpeed;
				// Example: speed stat 10, two phase changes (speedWeight 1.2), startSpeed 1 gives
				// (22.9 + 5) * 1.2 = 33.48; unbeatable makes it 43.52, and any result is capped at
				// 50.
				if (IsUnbeatable) realSpeed *= 1.3f;
				if (realSpeed > 50f) realSpeed = 50f;

				// The ramp is advanced after realSpeed is computed, so the first frame of a run
				// falls at half speed.
				startSpeed = Mathf.Min(1f, startSpeed + Time.deltaTime);

				Vector3 addPosition = new Vector3(0f, -Time.deltaTime * realSpeed, 0f);

				if( IsControl) {
					Vector3 diff = Singleton<Gyro>.Instance.DiffAngle * 60f;

					// Uses whichever of the negated z and the y angle is larger in magnitude.
					// Example: y = 5, z = -10 gives roll = 10.
					float roll = Mathf.Abs(diff.z) > Mathf.Abs(diff.y) ? -diff.z : diff.y;

					// After the ±24 clamp and the 0.8 factor, sideways speed tops out at 19.2
					// units per second before edge damping.
					diff.x = Mathf.Clamp(diff.x, -24f, 24f);
					diff.z = Mathf.Clamp(roll, -24f, 24f);

					addPosition.x = diff.x * Time.deltaTime * 0.8f;
					addPosition.z = diff.z * Time.deltaTime * 0.8f;

					Vector3 pt = Singleton<Camera>.Instance.Main.WorldToViewportPoint(transform.position);

					// t is the distance from the viewport centre, scaled so an edge is 1 and
					// clamped to 0.2..1. The weight cos(1.5t) runs from about 0.955 near the
					// centre to about 0.071 at an edge, whichever way the tilt points.
					float t = Mathf.Abs((pt.x - 0.5f) / 0.5f);
					t = Mathf.Clamp(t, 0.2f, 1.0f);

					float weight = Mathf.Cos(t * 1.5f);
					addPosition.x *= weight;

					t = Mathf.Abs((pt.y - 0.5f) / 0.5f);
					t = Mathf.Clamp(t, 0.2f, 1.0f);

					weight = Mathf.Cos(t * 1.5f);
					addPosition.z *= weight;
				}

				// While dead, the character sinks at a fixed 8.5 units per second and adds a block
				// only when it reaches a new, deeper whole unit; the score stays frozen.
				if (IsDeath)
				{
					transform.position += new Vector3(0f, -Time.deltaTime * 8.5f, 0f);

					if ((int)transform.position.y < lastIdx)
					{
						lastIdx = (int)transform.position.y;
						Singleton<MapEngine>.Instance.AddBlock(transform.position);
					}
				}

				else
				{



					// Rotation is rebuilt from identity each frame as smoothed roll and pitch from
					// the sideways step. It is skipped during a stun so the tumble and
					// UpdateRotationReset keep control.
					if (isStopRotate == false && bRotate)
					{
						transform.rotation = Quaternion.identity;

						lpfX.Append(-addPosition.x * 240);
						lpfZ.Append(addPosition.z * 240);

						transform.Rotate(Vector3.forward, lpfX.Get());
						transform.Rotate(Vector3.right, lpfZ.Get());
					}

					// At 100 fps or slower, deltaTime * 100 is at least 1 and Lerp clamps, so the
					// whole step is applied. At 200 fps only half of it is.
					transform.position = Vector3.Lerp(transform.position, transform.position + addPosition, Time.deltaTime * 100f);

					// The int cast truncates toward zero, so lastIdx goes 0, -1, -2 as the
					// character falls. This fires on any change of whole unit, including moving
					// back up after a crash push.
					if ((int)(transform.position.y) != lastIdx)
					{
						lastIdx = (int)(transform.position.y);
						curScore = Mathf.Abs(lastIdx);

						txtScore.text = "Score " + curScore;

						Singleton<MapEngine>.Instance.AddBlock(transform.position);

						// The modulo checks hold for negative depths too, since -100 % 100 is 0.
						// Motion changes are skipped while unbeatable so the Phoenix animation
						// stays.
						if (lastIdx % 100 == 0 && IsUnbeatable == false)
						{
							PlayRandomSurfingMotion();
						}

						if (lastIdx % 200 == 0)
						{
							Singleton<MapEngine>.Instance.ReservePhaseBlock();
						}

						if( lastIdx % 60 == 0) {
							txtDogDrip.text = Singleton<GameData>.Instance.GetRandomDrip();
						}

						if (curScore == 5)
						{
							Singleton<GameMain>.Instance.OnButtonCalibaration();
						}
					}

				}
			}

			// Maps viewport coordinates onto a 1024 by 768 canvas centred on the origin, then
			// offsets 120 right and 50 up. A character at the viewport centre puts the text at
			// (120, 50).
			Vector3 pt2 = Singleton<Camera>.Instance.Main.WorldToViewportPoint(transform.position);
			txtDogDrip.rectTransform.localPosition = new Vector3( 1024f * pt2.x - 512f + 120, 768f * pt2.y - 384f + 50, 0f);
		}

		protected void PlayRandomSurfingMotion()
		{
			// The integer overload excludes 3, so each of the three dives is equally likely.
			switch (UnityEngine.Random.Range(0, 3))
			{
			case 0: CrossFade("Diving1"); break;
			case 1: CrossFade("Diving2"); break;
			case 2: CrossFade("Diving3"); break;
			}
		}

		protected void CrossFade(string aniName)
		{
			// A missing clip leaves the current animation playing instead of failing.
			if (animation.GetClip(aniName) == null)
			{
				return;
			}

			animation.CrossFade(aniName);
		}

		protected void PlayCrashBigSound()
		{
			if( Time.time > lastCrashSoundTime + 0.8f)
			{
				Singleton<Sound>.Instance.PlayOnce(clipCrashBig, 1f);
				lastCrashSoundTime = Time.time;
			}
		}

		/// <summary>
		/// The three tag checks are separate ifs, so each matching branch runs for a collider. For
		/// obstacles, a ray from the pre-move position finds the entry point and surface normal. A
		/// normal within 30 degrees of up counts as landing on top, which kills; any other angle
		/// stuns.
		/// </summary>
		private void OnTriggerEnter(Collider col)
		{
			if (col.tag == Tags.Exploder.ToString())
			{
				Ray ray = new Ray();
				ray.origin = lastPos ;
				ray.direction = (transform.position - lastPos).normalized;

				RaycastHit hit;
				float rayLength = Vector3.Distance(lastPos, transform.position) + 1f;
				Debug.DrawRay(lastPos, ray.direction * rayLength, Color.green, 10f);

				if (!col.Raycast(ray, out hit, rayLength))
				{
					hit = new RaycastHit();
					// Fallback when the ray misses: the nearest bounds point, with a normal
					// pointing from it toward the character.
					hit.point = col.ClosestPointOnBounds( transform.position );
					hit.normal = (transform.position - hit.point).normalized;
				}

				effCrash.transform.position = hit.point;
				Singleton<Effect>.Instance.ShowEffect(effCrash);

				if (IsUnbeatable)
				{
					Exploder.transform.position = transform.position;
					Exploder.Explode();

					PlayCrashBigSound();
				}
				else if( Vector3.Angle( hit.normal, Vector3.up) < 30f) {
					OnDeath(hit.normal);
				}
				else
				{
					OnCrash(hit.normal);
				}
			}

			if (col.tag == Tags.PhaseChange.ToString())
			{
				Singleton<MapColorMgr>.Instance.IncreaseColorLevel();

				speedWeight += INCREASE_SPEED;
				// Disabling the collider lets each phase trigger raise speed only once.
				col.enabled = false;

			}

			if (col.tag == Tags.Item.ToString())
			{
				SetUnbeatableMode(true);

				Singleton<SoundBGM>.Instance.OverlapFeverBGM();

				col.gameObject.SetActive(false);

				Singleton<Sound>.Instance.PlayOnce(clipItem, 1f);
			}
		}

		/// <summary>
		/// Turning on only swaps animation and shader on the first activation. Repeated pickups
		/// only count and restart the timer. Turning off does nothing unless the mode is active.
		/// </summary>
		private void SetUnbeatableMode(bool sel)
		{
			if (sel)
			{
				if (!IsUnbeatable)
				{
					CrossFade("Phoenix");

					Renderer rd = GetComponentInChildren<SkinnedMeshRenderer>();
					if (rd == null)
					{
						rd = GetComponentInChildren<Renderer>();
					}

					rd.material.shader = Singleton<GameMain>.Instance.charFever;
				}

				curItemCount++;

				IsUnbeatable = true;
				// The timer restarts from now instead of adding time: with dashTime 5 and 1 second
				// left, the new remainder is 5, not 6.
				unbeatableTime = Time.time + charInfo.dashTime;

				Singleton<GameMain>.Instance.uiInGame.sldDash.gameObject.SetActive(true);
				Singleton<GameMain>.Instance.uiInGame.sldDash.value = 1f;

			}
			else
			{
				if (IsUnbeatable == true)
				{
					IsUnbeatable = false;

					PlayRandomSurfingMotion();

					Singleton<GameMain>.Instance.uiInGame.sldDash.gameObject.SetActive(false);

					Renderer rd = GetComponentInChildren<SkinnedMeshRenderer>();
					if (rd == null)
					{
						rd = GetComponentInChildren<Renderer>();
					}

					rd.material.shader = Singleton<GameMain>.Instance.charNormal;
				}
			}
		}

		private void UpdateUnbeatableShader()
		{
			if (IsUnbeatable == false)
			{
				return;
			}

			Renderer rd = GetComponentInChildren<SkinnedMeshRenderer>();
			if (rd == null)
			{
				rd = GetComponentInChildren<Renderer>();
			}

			// In the last 2 seconds, PingPong(time, 0.25) * 4 sweeps green and blue between 0 and
			// 1, so the colours flash between red and white twice a second.
			if (unbeatableTime - Time.time < 2f)
			{
				rd.material.SetColor("_OutlineColor", new Color(1f, Mathf.PingPong(Time.time, 0.25f) * 4f, Mathf.PingPong(Time.time, 0.25f) * 4f, 1f));
				rd.material.SetColor("_HColor", new Color(1f, Mathf.PingPong(Time.time, 0.25f) * 4f, Mathf.PingPong(Time.time, 0.25f) * 4f, 1f));
				rd.material.SetColor("_SColor", new Color(1f, Mathf.PingPong(Time.time, 0.25f) * 4f, Mathf.PingPong(Time.time, 0.25f) * 4f, 1f));
			}
			else
			{
				rd.material.SetColor("_OutlineColor", Color.white);
				rd.material.SetColor("_HColor", Color.white);
				rd.material.SetColor("_SColor", Color.white);
			}

			Singleton<GameMain>.Instance.uiInGame.sldDash.value = (unbeatableTime - Time.time) / charInfo.dashTime;
		}

		/// <summary>
		/// Unfreezes the body and throws it from the hit surface with a random upward-biased push
		/// and ten times that as torque. Disabling the box collider stops further triggers. The
		/// result is reported, then _OnDeath takes over the camera.
		/// </summary>
		private void OnDeath(Vector3 crashDir)
		{
			// Only the first fatal hit counts, and Init clears IsDeath for the next run.
			if (IsOn == false || IsDeath)
				return;

			Vector3 force = (crashDir + new Vector3(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 2f), UnityEngine.Random.Range(0f, 1f))) * UnityEngine.Random.Range(150f, 250f);

			rigidbody.constraints = RigidbodyConstraints.None;
			rigidbody.AddForce(force);
			rigidbody.AddTorque(force * 10f);
			rigidbody.useGravity = true;

			IsControl = false;
			IsDeath = true;
			boxCollider.enabled = false;

			Singleton<Camera>.Instance.Shake(0.8f, 0.01f, 0.1f);
			Singleton<MapEngine>.Instance.FadeOutBlocks();

			Singleton<Sound>.Instance.PlayOnce(clipCrashBig, 1f);
			Singleton<SoundBGM>.Instance.Play(SoundBGM.BGMList.OUTGAME);

			Singleton<Effect>.Instance.HideEffect(effSturn);

			Exploder.transform.position = transform.position;
			Exploder.Explode();

			Singleton<UnityAnalyticsMgr>.Instance.GameResult(curScore, Time.time - playTime, curItemCount);

			StartCoroutine(_OnDeath());

		}

		/// <summary>
		/// Runs the death sequence: follow the player for 2 seconds, attach balloons and turn off
		/// gravity, and follow until the camera is within 0.5 units of the player's height. It then
		/// records the best score, straightens the player for 2 seconds, and shows the result
		/// screen. It keeps following until IsDeath is cleared, which Init does.
		/// </summary>
		private IEnumerator _OnDeath()
		{
			Singleton<Camera>.Instance.SmoothMoveOff();

			float t = Time.time;
			while (Time.time < t + 2f)
			{
				Vector3 newPos = Singleton<GameMain>.Instance.CurPlayer.transform.position + new Vector3(0f, 0f, 7f);

				Singleton<Camera>.Instance.Main.transform.position = Util.Increase(Singleton<Camera>.Instance.Main.transform.position, newPos, Time.deltaTime * 10f);
				Singleton<Camera>.Instance.Main.transform.LookAt(Singleton<GameMain>.Instance.CurPlayer.transform);

				yield return 0;
			}

			CrossFade("Balloon");

			if (bRotate)
			{
				// Balloons are loaded once and reused by later deaths; Init detaches them at the
				// next run.
				if (ballons == null)
				{
					ballons = Singleton<Resource>.Instance.LoadInstance<GameObject>("Char/balloons");
				}

				ballons.transform.parent = Util.FindChild(Singleton<GameMain>.Instance.CurPlayer.transform, "DummyBallons");
				ballons.transform.localPosition = Vector3.zero;
				ballons.transform.localRotation = Quaternion.identity;
			}

			rigidbody.useGravity = false;

			while (Mathf.Abs(Singleton<GameMain>.Instance.CurPlayer.transform.position.y - Singleton<Camera>.Instance.Main.transform.position.y) > 0.5f)
			{
				Vector3 newPos = Singleton<GameMain>.Instance.CurPlayer.transform.position + new Vector3(0f, 0f, 7f);

				Singleton<Camera>.Instance.Main.transform.position = Util.Increase(Singleton<Camera>.Instance.Main.transform.position, newPos, Time.deltaTime * 20f);
				Singleton<Camera>.Instance.Main.transform.LookAt(Singleton<GameMain>.Instance.CurPlayer.transform);

				yield return 0;
			}

			if( Singleton<GameMain>.Instance.BestScore < curScore) {
				Singleton<GameMain>.Instance.BestScore = curScore;
			}

			t = Time.time;
			while (Time.time < t + 2f)
			{
				Vector3 newPos = Singleton<GameMain>.Instance.CurPlayer.transform.position + new Vector3(0f, 0f, 7f);

				Singleton<Camera>.Instance.Main.transform.position = Util.Increase(Singleton<Camera>.Instance.Main.transform.position, newPos, Time.deltaTime * 20f);
				Singleton<Camera>.Instance.Main.transform.LookAt(Singleton<GameMain>.Instance.CurPlayer.transform);

				UpdateRotationReset();

				yield return 0;
			}

			Singleton<GameMain>.Instance.uiResult.txtScore.text = "" + curScore;
			Singleton<GameMain>.Instance.uiResult.txtBestScore.text = "" + Singleton<GameMain>.Instance.BestScore;
			Singleton<GameMain>.Instance.uiResult.ShowUI();
			Singleton<GameMain>.Instance.uiInGame.HideUI();


			while (IsDeath)
			{
				Vector3 newPos = Singleton<GameMain>.Instance.CurPlayer.transform.position + new Vector3(0f, 0f, 7f);

				Singleton<Camera>.Instance.Main.transform.position = Util.Increase(Singleton<Camera>.Instance.Main.transform.position, newPos, Time.deltaTime * 20f);
				Singleton<Camera>.Instance.Main.transform.LookAt(Singleton<GameMain>.Instance.CurPlayer.transform);

				UpdateRotationReset();

				yield return 0;
			}
		}

		/// <summary>
		/// Starts a stun: control and filtered rotation stop, a smaller random push and torque
		/// tumble the body, and _OnCrash schedules recovery.
		/// </summary>
		private void OnCrash(Vector3 crashDir)
		{
			isCrash = true;

			IsControl = false;
			isStopRotate = true;
			currentCrashID++;

			Vector3 force = (crashDir + new Vector3(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f))) * UnityEngine.Random.Range(30f, 50f);

			rigidbody.constraints = RigidbodyConstraints.None;
			rigidbody.AddForce(force);
			rigidbody.AddTorque(force * 5f);

			Singleton<Camera>.Instance.Shake(0.4f, 0.01f, 0.1f);
			Singleton<Sound>.Instance.PlayOnce(clipCrashSmall, 1f);

			Singleton<Effect>.Instance.ShowEffect(effSturn);

			StartCoroutine(_OnCrash());
		}

		/// <summary>
		/// After 1.2 seconds it gives back control, then straightens the body each frame until it
		/// is within 1 degree of upright, then resumes a dive motion. Death or a newer crash ends
		/// it early, and only the newest stun clears the shared flags.
		/// </summary>
		private IEnumerator _OnCrash()
		{
			int saveCrashID = currentCrashID;

			yield return new WaitForSeconds(1.2f);
			if (IsDeath == true || saveCrashID != currentCrashID)
			{
				// An older stun leaves the flags to the crash that replaced it.
				if (saveCrashID == currentCrashID)
				{
					isStopRotate = false;
					isCrash = false;
				}

				yield break;
			}

			IsControl = true;
			isCrash = false;

			Singleton<Effect>.Instance.HideEffect(effSturn);

			while (true)
			{
				yield return 0;

				if (IsDeath == true || saveCrashID != currentCrashID)
				{
					if (saveCrashID == currentCrashID)
					{
						isStopRotate = false;
						isCrash = false;
					}

					yield break;
				}

				if (UpdateRotationReset())
				{
					break;
				}
			}

			if (isCrash == false && saveCrashID == currentCrashID)
			{
				PlayRandomSurfingMotion();
			}

			isStopRotate = false;
		}

		/// <summary>
		/// Freezes physics and eases rotation toward upright by a deltaTime * 2 fraction per frame,
		/// so the approach slows as it nears. Returns true once within 1 degree.
		/// </summary>
		protected bool UpdateRotationReset()
		{
			rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			rigidbody.useGravity = false;

			Quaternion t = transform.rotation;
			t = Quaternion.Lerp(t, Quaternion.identity, Time.deltaTime * 2f);
			transform.rotation = t;

			if (Quaternion.Angle(t, Quaternion.identity) <= 1f)
			{
				return true;
			}

			return false;
		}
	}
}
