/*
 * Fires the wiggle animation trigger every 8 seconds, the first time after 8 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Wiggler : MonoBehaviour {
    public Animator wiggleAnimator;

    void Start(){
		InvokeRepeating("WiggleButton", 8f, 8f);
	}

    void WiggleButton(){
		wiggleAnimator.SetTrigger("wiggleTrigger");	
	}
}
