using UnityEngine;

namespace Polo
{
	/// <summary>
	/// Base of the project's behaviours, with cached access to its own object's components.
	/// </summary>
	public class PoloBehaviour : MonoBehaviour
	{
		protected Animation _animation;
		protected Rigidbody _rigidbody;
		protected BoxCollider _boxCollider;

		public Animation animation
		{
			get
			{
				if(_animation == null)
					_animation = GetComponent<Animation>();
				return _animation;
			}
		}

		public Rigidbody rigidbody
		{
			get
			{
				if(_rigidbody == null)
					_rigidbody = GetComponent<Rigidbody>();
				return _rigidbody;
			}
		}

		public BoxCollider boxCollider
		{
			get
			{
				if(_boxCollider == null)
					_boxCollider = GetComponent<BoxCollider>();
				return _boxCollider;
			}
		}
	}
}
