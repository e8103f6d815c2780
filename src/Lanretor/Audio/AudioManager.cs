/*
 * A component whose public Awake method has an empty body.
 */
using UnityEngine;

namespace Lanretor.Audio
{
	public class AudioManager : MonoBehaviour
	{
		public void Awake()
		{
			
		}
	}
}
