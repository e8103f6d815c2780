/*
 * A component whose Start and Update methods both have empty bodies.
 */
using UnityEngine;

namespace Lanretor.Analytics
{
	public class AnalyticsManager : MonoBehaviour
	{
		#region MonoBehaviour
		void Start ()
		{
		}
		
		void Update () 
		{
		}
		#endregion
	}
}
