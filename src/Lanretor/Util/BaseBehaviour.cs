using UnityEngine;

namespace Lanretor.Util
{
	/// <summary>
	/// Base of the framework's behaviours; Print logs a message under the behaviour's type name.
	/// </summary>
	public class BaseBehaviour : MonoBehaviour
	{
		protected void Print(string message)
		{
			Debug.Log(GetType() + ": " + message);
		}
	}
}
