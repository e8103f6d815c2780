using UnityEngine;

public class LightScript : MonoBehaviour {
	bool Impact;
	public float Sqr;
	public Light light;

	/// <summary>
	/// Starts the flash at intensity 7; Sqr is the signed square, 49.
	/// </summary>
	void Start () {
		Impact = true;
		light.intensity = 7.0f;
		Sqr = light.intensity * light.intensity * ((light.intensity >= 0) ? 1 : -1);
	}
	
	void Update () {
		if (Impact == true) {
			// Drain per frame is frame rate times Sqr times 0.0001, about 0.29 at 60 fps; the
			// object is destroyed once intensity reaches zero.
			light.intensity -= (((1 / Time.deltaTime) * Sqr) * 0.0001f);
			if (light.intensity <= 0) {
				Destroy(this.gameObject);
			}
		}
	}
}
