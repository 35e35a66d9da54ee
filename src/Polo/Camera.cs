using UnityEngine;

namespace Polo
{
	/// <summary>
	/// Controller of the UnityEngine.Camera on its own object: follows a target at a fixed offset
	/// and shakes on demand. The pass-through members let GameObjectScroller set up its own view.
	/// </summary>
	[RequireComponent(typeof(UnityEngine.Camera))]
	public class Camera : Singleton<Camera>
	{
		protected UnityEngine.Camera main;
		protected Transform target;
		protected Vector3 offset;
		protected float speed;
		protected bool isLookAt = false;
		protected float shakeAmount = 0f;
		protected float shakeMin = 0f;
		protected float shakeDamping = 0f;
		protected Vector3 shakeOffset = Vector3.zero;

		/// <summary>
		/// Cached, so it stays reachable while it is disabled.
		/// </summary>
		public UnityEngine.Camera Main
		{
			get
			{
				if(main == null)
					main = GetComponent<UnityEngine.Camera>();
				return main;
			}
		}

		public float fieldOfView { get { return Main.fieldOfView; } set { Main.fieldOfView = value; } }
		public CameraClearFlags clearFlags { get { return Main.clearFlags; } set { Main.clearFlags = value; } }
		public Color backgroundColor { get { return Main.backgroundColor; } set { Main.backgroundColor = value; } }
		public float depth { get { return Main.depth; } set { Main.depth = value; } }
		public float nearClipPlane { get { return Main.nearClipPlane; } set { Main.nearClipPlane = value; } }
		public float farClipPlane { get { return Main.farClipPlane; } set { Main.farClipPlane = value; } }
		public int cullingMask { get { return Main.cullingMask; } set { Main.cullingMask = value; } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return Main.WorldToScreenPoint(position);
		}

		/// <summary>
		/// Follows target at the offset it has now; speed 3 closes half the gap each frame at 60
		/// fps.
		/// </summary>
		public void SmoothMove(Transform target, float speed)
		{
			this.target = target;
			this.speed = speed;
			offset = transform.position - target.position;
		}

		public void SmoothMoveOff()
		{
			target = null;
		}

		public void SmoothLookAtOff(bool off)
		{
			isLookAt = !off;
		}

		/// <summary>
		/// Shakes by up to amount on each axis, shrinking by damping each frame until it is no
		/// more than minAmount.
		/// </summary>
		public void Shake(float amount, float minAmount, float damping)
		{
			shakeAmount = amount;
			shakeMin = minAmount;
			shakeDamping = damping;
		}

		void LateUpdate()
		{
			// Last frame's shake comes off first, so shaking never moves the base position.
			transform.position -= shakeOffset;
			shakeOffset = Vector3.zero;

			if(target != null)
			{
				transform.position = Vector3.Lerp(transform.position, target.position + offset, Mathf.Clamp01(Time.deltaTime * speed * 10f));
			}

			if(shakeAmount > shakeMin)
			{
				shakeOffset = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * shakeAmount;
				shakeAmount *= 1f - shakeDamping;
				transform.position += shakeOffset;
			}
		}
	}
}
