using UnityEngine;

public class ObstacleScript : MonoBehaviour {

    private Transform bgTransform;
    private float rotationSpeed;

    // Use this for initialization
    private void Start () {
        bgTransform = this.transform.GetChild(0);
        rotationSpeed = 50f;
    }
	
	// Update is called once per frame
	private void Update () {
        // Spins only the first child, at 50 degrees per second regardless of frame rate; the root
        // itself never rotates.
        bgTransform.Rotate(Vector3.forward, rotationSpeed * Time.deltaTime);
    }
}
