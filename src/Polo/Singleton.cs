using UnityEngine;

namespace Polo
{
	/// <summary>
	/// Base of the managers. The first instance to wake up is the registered one; Instance finds
	/// or creates it on first use.
	/// </summary>
	public class Singleton<T> : PoloBehaviour where T : Singleton<T>
	{
		protected static T instance_;

		public static T Instance
		{
			get { return instance_ != null ? instance_ : Create(); }
		}

		/// <summary>
		/// Registers the instance here rather than in Awake, since a subclass may hide Awake.
		/// </summary>
		public static T Create()
		{
			if(instance_ == null)
				instance_ = FindObjectOfType<T>();
			if(instance_ == null)
				instance_ = new GameObject(typeof(T).Name).AddComponent<T>();
			return instance_;
		}

		protected virtual void Awake()
		{
			if(instance_ == null)
				instance_ = (T)this;
		}

		public virtual void ReleaseInstance()
		{
		}

		protected void OnApplicationQuit()
		{
			if(instance_ == this)
				ReleaseInstance();
		}
	}
}
