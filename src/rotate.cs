/*
 * Spins the object around z at speed degrees per second, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class rotate : MonoBehaviour
{
    public float speed;
    void Update()
    {
        transform.Rotate(Vector3.forward, speed * Time.deltaTime);
    }
}
