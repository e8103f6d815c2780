using UnityEngine;

namespace Lanretor.Util
{
	/// <summary>
	/// One instance of T is kept. Instance finds the one in the scene, or creates one when there is
	/// none and T can be created. SingleAwake runs once, for the surviving instance only; a later
	/// copy removes itself.
	/// </summary>
	public class SingletonBehaviour<T> : BaseBehaviour where T : SingletonBehaviour<T>
	{
		private static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = (T)FindObjectOfType(typeof(T));
					if (_instance == null && !typeof(T).IsAbstract)
					{
						_instance = new GameObject(typeof(T).Name).AddComponent<T>();
					}
				}
				return _instance;
			}
		}

		void Awake()
		{
			if (_instance == null)
			{
				_instance = (T)this;
			}
			if (_instance != this)
			{
				Destroy(this);
				return;
			}
			SingleAwake();
		}

		protected virtual void SingleAwake()
		{
		}
	}
}
