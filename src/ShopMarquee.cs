/*
 * Component whose only content is an Animator field set in the inspector.
 */
using UnityEngine;

public class ShopMarquee : MonoBehaviour {
    public Animator anim;

    void Awake(){
    }

    void Update() {
    }
}
