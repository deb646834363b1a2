/*
 * Pooled bullet that climbs 0.8 world units per frame while the shooter game runs, and deactivates
 * itself on touching the collider named Edge.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour
{
    Vector3 speed;

    private void OnEnable()
    {
        speed = new Vector3(0f, 0.8f, 0f);
    }

   
    void Update()
    {
        if (SpaceShooterScript.gameOn)
        {
            transform.position += speed;
        }
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.name == "Edge")
        {
            gameObject.SetActive(false);
        }
    }
}
