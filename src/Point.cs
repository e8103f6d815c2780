/*
 * Shows a signed point value: the "+0;-0" format turns 5 into "+5", -3 into "-3" and 0 into "+0".
 */
using UnityEngine;
using UnityEngine.UI;

public class Point : MonoBehaviour {
    public Text pointText;
    public void SetPoint(int point)
    {
        pointText.text = point.ToString("+0;-0");
    }
}
