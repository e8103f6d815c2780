/*
 * Shows this object's child count in a label, rewriting the text only when the count changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChildCounter : MonoBehaviour 
{
    public Text display;
    public int lastCount;
   
    void Start ()
    {
    }

    void Update ()
    {
        // lastCount starts at 0, so a childless object leaves the label untouched until a child
        // appears.
        if (display != null && lastCount != transform.childCount) {
            lastCount = transform.childCount;
            display.text = "Children: " + lastCount;
        }
    }
}
