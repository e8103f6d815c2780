using UnityEngine;

[RequireComponent(typeof (Canvas))]
public class MainCameraAssigner : MonoBehaviour
{
    public Camera camera;

    void OnEnable ()
    {
        CheckCamera();
    }

    /// <summary>
    /// OnLevelWasLoaded runs on a scene load, which may change Camera.main.
    /// </summary>
    void OnLevelWasLoaded (int level)
    {
        CheckCamera();
    }

    private void CheckCamera ()
    {
        Canvas canvas = GetComponent<Canvas>();

        // A camera set in the inspector wins; otherwise Camera.main is used at that moment.
        if (camera != null)
            canvas.worldCamera = camera;
        else
            // Can't store Camera.main; it is a property and not originally a variable
            canvas.worldCamera = Camera.main;
    }
}
