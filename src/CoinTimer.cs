/*
 * Shows or hides the countdown panel beside the coin icon and writes the remaining time with at
 * least two digits.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinTimer : MonoBehaviour 
{
    public Image coinImage;
    public RectTransform coinRect;
    public GameObject timerPanel;
    public Text timerText;
    public Localizer localizer;
    
    /// <summary>
    /// These two x positions are not used.
    /// </summary>
    private float coinImageXPos = 40.3f;
    private float coinImageXPosWithTimer = 13f;

    private void OnEnable ()
    {}

    public void ShowTimer (bool enabled)
    {
        timerPanel.SetActive(enabled);
    }

    public void SetTimeRemaining (int timeRemaining)
    {
        // Format "00" pads to two digits: 5 becomes "05", while 125 stays "125".
        timerText.text = timeRemaining.ToString("00");
    }
}
