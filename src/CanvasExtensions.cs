/*
 * Converts a world position into canvas coordinates measured from the canvas centre, using the
 * given camera or the main camera.
 */
using UnityEngine;

public static class CanvasExtensions
{
    public static Vector2 WorldToCanvas (this Canvas canvas, Vector3 world_position, Camera camera = null)
    {
        if (camera == null) {
            camera = Camera.main;
        }

        var viewport_position = camera.WorldToViewportPoint (world_position);
        var rect_transform = canvas.GetComponent<RectTransform> ();

        // Viewport values run 0 to 1, so on an 800-wide canvas x 0.5 gives 400 - 400 = 0 (centre)
        // and x 0 gives -400 (left edge).
        return new Vector2 (
            (viewport_position.x * rect_transform.sizeDelta.x) - (rect_transform.sizeDelta.x * 0.5f),
            (viewport_position.y * rect_transform.sizeDelta.y) - (rect_transform.sizeDelta.y * 0.5f));
    }
}
