using UnityEngine;

/// <summary>
/// Empty behaviour: Start and Update do nothing, so attaching it to an object has no effect.
/// </summary>
public class DemoDemo : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
