/*
 * Keeps this object trailing its previous sibling at the fixed SnakeControl.offset distance, along
 * the line between them.
 */
using UnityEngine;

public class FollowParent : MonoBehaviour
{

    public Transform leader;

    void Start()
    {
        leader = transform.parent.GetChild(transform.GetSiblingIndex() - 1);
    }

    void Update()
    {
        Vector3 temp = transform.position - leader.position;
        transform.position = leader.position + temp.normalized * SnakeControl.offset;
    }
}
