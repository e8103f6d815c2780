/*
 * Keeps the attached GameObject from being destroyed when a new scene loads.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {

	void Awake () {
		DontDestroyOnLoad (transform.gameObject);
	}

	void Start () {
	}

	void Update () {
	}

}
