/*
 * Scrolls an object at speed times direction per second, can drag the main camera along with it,
 * and can recycle its rendered children into an endless strip. Start collects only the children
 * that have a Renderer and sorts them left to right by x, so the first entry in the list is the
 * leftmost part. When that part is left of the camera and no longer visible, Update moves it past
 * the last part and rotates it to the end of the list, which keeps the list sorted.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class animBack : MonoBehaviour
{
    public Vector2 speed = new Vector2(10, 10);
    public Vector2 direction = new Vector2(-1, 0);
    public bool isLinkedToCamera = false;
    public bool isLooping = false;
    List<Transform> backgroundPart;
    void Start()
    {
        if (isLooping)
        {
            backgroundPart = new List<Transform>();
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                if (child.GetComponent<Renderer>() != null)
                {
                    backgroundPart.Add(child);
                }
            }
            backgroundPart = backgroundPart.OrderBy(
              t => t.position.x
            ).ToList();
        }
    }
    void Update()
    {
        Vector3 movement = new Vector3(
          speed.x * direction.x,
          speed.y * direction.y,
          0);
        movement *= Time.deltaTime;
        transform.Translate(movement);
        if (isLinkedToCamera)
        {
            Camera.main.transform.Translate(movement);
        }

        if (isLooping)
        {
            Transform firstChild = backgroundPart.FirstOrDefault();
            if (firstChild != null)
            {
                if (firstChild.position.x < Camera.main.transform.position.x)
                {
                    if (firstChild.GetComponent<Renderer>().IsVisibleFrom(Camera.main) == false)
                    {
                        Transform lastChild = backgroundPart.LastOrDefault();
                        Vector3 lastPosition = lastChild.transform.position;
                        // The step is the last part's bounds width. For example, a last part at x
                        // 20 that is 10 units wide places the recycled part at x 30.
                        Vector3 lastSize = (lastChild.GetComponent<Renderer>().bounds.max - lastChild.GetComponent<Renderer>().bounds.min);
                        firstChild.position = new Vector3(lastPosition.x + lastSize.x, firstChild.position.y, firstChild.position.z);
                        backgroundPart.Remove(firstChild);
                        backgroundPart.Add(firstChild);
                    }
                }
            }
        }
    }
}
