/*
 * Keeps targetWidth pixels across the view. A 1080×1920 screen gives height 1138 and size 5.69.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScaleWidthCamera : MonoBehaviour
{
    public int targetWidth = 640;
    public float pixelsToUnits = 100;

    void Update()
    {
        int height = Mathf.RoundToInt(targetWidth / (float)Screen.width * Screen.height);
        GetComponent<Camera>().orthographicSize = height / pixelsToUnits / 2;
    }
}
