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
			// Drain per second is Sqr times 0.36, about 0.29 a frame at 60 fps; the object is
			// destroyed once intensity reaches zero.
			light.intensity -= ((Time.deltaTime * Sqr) * 0.36f);
			if (light.intensity <= 0) {
				Destroy(this.gameObject);
			}
		}
	}
}
