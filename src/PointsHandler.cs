/*
 * Creates a points label at the screen position of a world point and places it on the given
 * canvas.
 */
using UnityEngine;

public class PointsHandler : MonoBehaviour {
    public Canvas parentCanvas;
    public GameObject pointsPrefab;
	// Use this for initialization
	void Start () {
		
	}
    public void ShowPointsAt(Vector3 pos, int points)
    {
        // Camera.main must exist; SetParent then keeps this screen-derived value as the label's
        // world position.
        Vector3 viewPos = Camera.main.WorldToScreenPoint(pos);
        GameObject instance = Instantiate(pointsPrefab);
        instance.transform.position = viewPos;
        instance.transform.SetParent(parentCanvas.transform);
        Point point = instance.GetComponent<Point>();
        point.SetPoint(points);
    }
	// Update is called once per frame
	void Update () {
		
	}
}
