/*
 * Plays the flip animation on a fixed repeat, first after flipTime seconds and then every flipTime
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class FacebookButton : MonoBehaviour {
    public Animator flipAnimator;
    public GameObject sideA;
    public GameObject sideB;
    public Text connect;
    public float flipTime = 3f;
    public Localizer localizer;

    void Start(){
		// InvokeRepeating finds FlipButton by its name string, so renaming that method stops the
		// flipping.
		InvokeRepeating("FlipButton", flipTime, flipTime);
	}

    void FlipButton(){
		flipAnimator.SetTrigger("flipTrigger");	
	}
}
