/*
 * Each frame, edit mode included, sets orthographic size to half the screen height in units. For
 * example, 1920 / 100 / 2 = 9.6.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PixelDensityCamera : MonoBehaviour
{
    public float pixelsToUnits = 100;

    void Update()
    {
        GetComponent<Camera>().orthographicSize = Screen.height / pixelsToUnits / 2; 
	}
}
