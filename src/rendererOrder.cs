/*
 * Applies the inspector renderOrder to this renderer's sortingOrder once, at Start.
 */
using UnityEngine;

public class rendererOrder : MonoBehaviour
{
    public int renderOrder;

    void Start()
    {
        GetComponent<Renderer>().sortingOrder = renderOrder;
    }

}
