using UnityEngine;
using UnityEngine.UI;

public class Switch : MonoBehaviour {

    public Slider slider;
    public GameObject offText;
    public Image handleImage;
    public Sprite handleOff;
    public Sprite handleOn;

    /// <summary>
    /// An on value shows the on handle sprite for anything non-zero; offText is shown only for
    /// exactly 0.
    /// </summary>
    public void Toggle(float value) {
        slider.value = value;
        offText.SetActive(value == 0);
        handleImage.sprite = value != 0 ? handleOn : handleOff;
        handleImage.SetNativeSize();
    }

    public void OnHandleClick() {
        // Flips 0 to 1 and 1 to 0.
        var value = Mathf.Abs(slider.value - 1);
        
        Toggle(value);
    }
}
