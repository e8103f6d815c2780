/*
 * Coroutine helpers, run with StartCoroutine, that move or wait on Unity components over a set
 * duration and then call an optional completion handler. Each advances t by Time.deltaTime / time
 * per frame and clamps it to 1, so the last frame lands exactly on the target before the handler
 * runs. For example, time 0.5 at 60 fps gives rate 2 and about 30 frames.
 */
using UnityEngine;
using System.Collections;

namespace Lanretor.Util {
	public static class Actions {
		/// <summary>
		/// Both start positions are captured once, so the objects trade places linearly even if
		/// something else moves them during the swap.
		/// </summary>
		public static IEnumerator SwapObjects<T1, T2>(T1 objectA, T2 objectB, float time, System.Action<T1, T2> completionHandler = null) 
			where T1 : Component 
			where T2 : Component {
			var pointA = objectA.transform.position;
			var pointB = objectB.transform.position;
	 
			float t = 0.0f;
			// A time of 0 makes rate infinite, so the first frame with nonzero deltaTime jumps
			// straight to t = 1.
			float rate = 1.0f / time;
			while (t < 1.0) {
				t += Time.deltaTime * rate;
				t = Mathf.Min(t, 1f);
				objectA.transform.position = Vector3.Lerp(pointA, pointB, t);
				objectB.transform.position = Vector3.Lerp(pointB, pointA, t);

				yield return null;
			}
			
			if (completionHandler != null) {
				completionHandler(objectA, objectB);
			}
		}

		/// <summary>
		/// SmoothStep eases in and out, so halfway through the time, t of 0.25 maps to a position
		/// fraction of 0.15625.
		/// </summary>
		public static IEnumerator SmoothSwapObjects<T1, T2>(T1 objectA, T2 objectB, float time, System.Action<T1, T2> completionHandler = null) 
			where T1 : Component 
			where T2 : Component {
			var pointA = objectA.transform.position;
			var pointB = objectB.transform.position;
			
			float t = 0.0f;
			float rate = 1.0f / time;
			while (t < 1.0) {
				t += Time.deltaTime * rate;
				t = Mathf.Min(t, 1f);
				float newT = Mathf.SmoothStep(0f, 1f, t);
				objectA.transform.position = Vector3.Lerp(pointA, pointB, newT);
				objectB.transform.position = Vector3.Lerp(pointB, pointA, newT);

				yield return null;
			}
			
			if (completionHandler != null) {
				completionHandler(objectA, objectB);
			}
		}

		/// <summary>
		/// Starts from startPos rather than the current position, so the object snaps there on the
		/// first frame.
		/// </summary>
		public static IEnumerator MoveObject<T>(T anObject, Vector3 startPos, Vector3 endPos, float time, System.Action<T> completionHandler = null) 
			where T : Component {
			float t = 0.0f;
			float rate = 1.0f / time;
			while (t < 1.0) {
				t += Time.deltaTime * rate;
				t = Mathf.Min(t, 1f);
				anObject.transform.position = Vector3.Lerp(startPos, endPos, t);
				yield return null;
			}
			
			if (completionHandler != null) {
				completionHandler(anObject);
			}
		}

		public static IEnumerator SmoothMoveObject<T>(T anObject, Vector3 startPos, Vector3 endPos, float time, System.Action<T> completionHandler = null)
			where T : Component {
			float t = 0.0f;
			float rate = 1.0f / time;
			while (t < 1.0) {
				t += Time.deltaTime * rate;
				t = Mathf.Min(t, 1f);
				anObject.transform.position = Vector3.Lerp(startPos, endPos, Mathf.SmoothStep(0f, 1f, t));
				yield return null;
			}
			
			if (completionHandler != null) {
				completionHandler(anObject);
			}
		}

		/// <summary>
		/// Only waits out the duration without moving anObject, which is just passed to the
		/// handler.
		/// </summary>
		public static IEnumerator WaitObject<T>(T anObject, float time, System.Action<T> completionHandler = null) 
			where T : Component {
			float t = 0.0f;
			float rate = 1.0f / time;
			while (t < 1.0) {
				t += Time.deltaTime * rate;
				t = Mathf.Min(t, 1f);
				yield return null;
			}
		
			if (completionHandler != null) {
				completionHandler(anObject);
			}
		}
	}
}
